using System.Collections.Generic;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    /// <summary>
    /// ViewModel for the details of the current profile: the width of the current pulse.
    /// </summary>
    internal class CurrentProfileDetailsViewModel : ProfileValuesViewModelBase
    {
        private readonly ParameterEditViewModel _pulseWidthViewModel = new ParameterEditViewModel();

        public CurrentProfileDetailsViewModel(UiElementViewModel parent)
            : base(parent, "CurrentDetailsViewModel")
        {
        }

        /// <summary>
        /// ViewModel for the pulse width parameter
        /// </summary>
        public ParameterEditViewModel PulseWidthViewModel
        {
            get { return _pulseWidthViewModel; }
        }

        /// <summary>
        /// Pulse width; 0 while the parameter is not connected or the read fails.
        /// </summary>
        public long PulseWidth
        {
            get
            {
                long val = 0;
                string unit = string.Empty;
                if (PulseWidthViewModel.Model != null)
                {
                    PulseWidthViewModel.Model.GetValue(ref val, ref unit);
                }
                return val;
            }
        }

        protected override IEnumerable<KeyValuePair<CANopenObject, ParameterEditViewModel>> GetValues()
        {
            yield return new KeyValuePair<CANopenObject, ParameterEditViewModel>(DtmAxisProxy.DcsElvetraDrive.TorquePulsePulseWidth1, PulseWidthViewModel);
        }
    }
}
