using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.SpinCtrl;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Classes
{
    /// <summary>
    /// Editor of a profile's target value. The spinner steps either by a percentage of the value or
    /// by the steps the parameter model describes.
    /// </summary>
    internal class TargetEditViewModel : ParameterEditViewModel
    {
        private const double PercentSpinFactor = 0.01;
        private bool _usePercentSpinDelta;

        /// <summary>
        /// True steps by one percent of the value; false goes back to the model's spinner steps.
        /// </summary>
        public bool UsePercentSpinDelta
        {
            get { return _usePercentSpinDelta; }
            set
            {
                _usePercentSpinDelta = value;
                if (value)
                {
                    InitSpinnerMode(SpinMode.Factor, SpinnerDelta, SpinnerMinDelta, PercentSpinFactor);
                }
                else if (!InitSpinnerMode(Model))
                {
                    InitSpinnerMode(SpinMode.DeltaDecimalWhenPressed, 1, 1, PercentSpinFactor);
                }
                OnPropertyChanged("UsePercentSpinDelta");
            }
        }
    }
}
