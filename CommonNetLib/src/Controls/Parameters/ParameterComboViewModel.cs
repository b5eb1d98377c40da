using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using EDataFormat = CommonNetLib.Controls.TextBoxCtrl.DaltelixTextBox.EDataFormat;

namespace CommonNetLib.Controls.Parameters
{
    /// <summary>
    /// Parameter editor as a selection list: the entries are the model's enumeration range
    /// (StringValueRange), the selection is StringValue. The view runs SelectionChangedCommand once
    /// the user has chosen an entry, which writes it to the model.
    /// </summary>
    public class ParameterComboViewModel : ParameterViewModelBase
    {
        #region properties

        private ICommand _selectionChangedCommand;

        public ICommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand ?? (_selectionChangedCommand = new DelegateCommand(WriteModelData, () => true)); }
        }

        #endregion // properties

        #region methods

        /// <summary>
        /// Loads label, access and the enumeration range and value of the model. Without a model
        /// it returns false and changes nothing.
        /// </summary>
        public override bool InitModelData()
        {
            var ret = false;
            if (ParameterModel != null)
            {
                Label = ParameterModel.Label;
                Format = EDataFormat.DF_TEXT;

                InitReadOnly();
                InitStringValues();
                ret = true;
            }
            return ret;
        }

        #endregion // methods
    }
}
