using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.MvvmFramework.ViewModels;

namespace CommonNetLib.Controls.Parameters
{
    /// <summary>
    /// A group of parameter editors, one per model: a slider for a percent value, a combo box for
    /// an enum or bitset, an edit box for anything else.
    /// </summary>
    public class ParameterGroupViewModel : ViewModelBase
    {
        private readonly ObservableCollection<ParameterViewModelBase> _parameterViewModels = new ObservableCollection<ParameterViewModelBase>();
        private bool _showLabel = true;

        /// <summary>
        /// Whether the editors made by InitModels show their labels.
        /// </summary>
        public bool ShowLabel
        {
            get { return _showLabel; }
            set
            {
                _showLabel = value;
                OnPropertyChanged("ShowLabel");
            }
        }

        public ObservableCollection<ParameterViewModelBase> ParameterViewModels
        {
            get { return _parameterViewModels; }
        }

        /// <summary>
        /// True if the group holds at least one editor.
        /// </summary>
        public bool Any()
        {
            return _parameterViewModels.Count > 0;
        }

        /// <summary>
        /// Adds one editor bound to each model; null models are skipped.
        /// </summary>
        public void InitModels(IEnumerable<IParameterModel> models)
        {
            foreach (IParameterModel model in models)
            {
                if (model != null)
                {
                    ParameterViewModelBase viewModel = CreateViewModel(model);
                    viewModel.ShowLabel = ShowLabel;
                    viewModel.InitModel(model);
                    _parameterViewModels.Add(viewModel);
                }
            }
        }

        /// <summary>
        /// Detaches every editor from its model and empties the group.
        /// </summary>
        public void RemoveAllModels()
        {
            foreach (ParameterViewModelBase viewModel in _parameterViewModels)
            {
                viewModel.ReleaseModel(viewModel.Model);
            }
            _parameterViewModels.Clear();
        }

        private static ParameterViewModelBase CreateViewModel(IParameterModel model)
        {
            double defaultValue = 0;
            string unit = string.Empty;
            model.GetDefaultValue<double>(ref defaultValue, ref unit);

            ParameterViewModelBase viewModel;
            if (unit == "%")
            {
                viewModel = new ParameterSliderViewModel();
            }
            else if (model.DataType == DataType.Enum || model.DataType == DataType.Bitset)
            {
                viewModel = new ParameterComboViewModel();
            }
            else
            {
                viewModel = new ParameterEditViewModel();
            }
            return viewModel;
        }
    }
}
