using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.ViewModels;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    /// <summary>
    /// View model for a digital input or output without a predefined functionality: only its
    /// polarity combo, bound to the IO's polarity parameter and loaded on creation.
    /// </summary>
    public class MaskPolarityViewModel : ViewModelBase
    {
        #region Private fields --------------------------------------------------

        readonly IParameterModel _polarityParameter;

        ParameterComboViewModel _polarityViewModel;

        #endregion private fields

        #region Konstruktoren ---------------------------------------------------

        public MaskPolarityViewModel(DigitalOutputSelectionItem digitalOutputItem)
            : this(digitalOutputItem.DigitalOutput != null ? digitalOutputItem.DigitalOutput.PolarityParameter : null)
        {
        }

        public MaskPolarityViewModel(DigitalInputSelectionItem digitalInputItem)
            : this(digitalInputItem.DigitalInput != null ? digitalInputItem.DigitalInput.PolarityParameter : null)
        {
        }

        MaskPolarityViewModel(IParameterModel polarityParameter)
        {
            _polarityParameter = polarityParameter;

            // An IO without a polarity parameter keeps an empty combo.
            if (_polarityParameter != null)
            {
                PolarityViewModel.InitModel(_polarityParameter);
                PolarityViewModel.InitModelData();
            }
        }

        #endregion konstruktoren

        #region Properties --------------------------------------------------

        /// <summary>
        /// Created on first read; after Release the next read creates a new, unbound combo.
        /// </summary>
        public ParameterComboViewModel PolarityViewModel
        {
            get
            {
                if (_polarityViewModel == null)
                {
                    PolarityViewModel = new ParameterComboViewModel { ShowLabel = false };
                }

                return _polarityViewModel;
            }
            private set
            {
                if (_polarityViewModel != value)
                {
                    _polarityViewModel = value;
                    OnPropertyChanged("PolarityViewModel");
                }
            }
        }

        #endregion Properties

        #region Methoden --------------------------------------------------------

        /// <summary>
        /// Detaches the combo from the polarity parameter and drops it.
        /// </summary>
        public void Release()
        {
            if (_polarityViewModel != null)
            {
                _polarityViewModel.ReleaseModel(_polarityParameter);
                _polarityViewModel = null;
            }
        }

        #endregion Methoden
    }
}
