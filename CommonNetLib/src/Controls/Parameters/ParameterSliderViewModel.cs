using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;

namespace CommonNetLib.Controls.Parameters
{
    /// <summary>
    /// Parameter editor as a slider between the model's minimum and maximum (IntValueMin..Max or
    /// DoubleValueMin..Max by Format). The view runs ValueChangedCommand once the user has moved the
    /// slider, which writes the value to the model.
    /// </summary>
    public class ParameterSliderViewModel : ParameterViewModelBase
    {
        #region properties

        private ICommand _valueChangedCommand;

        public ICommand ValueChangedCommand
        {
            get { return _valueChangedCommand ?? (_valueChangedCommand = new DelegateCommand(WriteModelData, () => true)); }
        }

        #endregion // properties

        #region methods

        /// <summary>
        /// Loads label, format, access, range and value of the model. Without a model it returns
        /// false and changes nothing.
        /// </summary>
        public override bool InitModelData()
        {
            var ret = false;
            if (ParameterModel != null)
            {
                Label = ParameterModel.Label;
                Format = ConvertFormat(ParameterModel.DefaultValueFormat, ParameterModel.DecimalPlaces, ParameterModel.SizeInBytes, ParameterModel.DataType, ParameterModel.AccessType);
                DecimalPlaces = ParameterModel.DecimalPlaces;

                InitReadOnly();
                InitIntValues();
                InitDoubleValues();
                ret = true;
            }
            return ret;
        }

        #endregion // methods
    }
}
