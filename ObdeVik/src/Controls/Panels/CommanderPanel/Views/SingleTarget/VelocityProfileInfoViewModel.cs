/*
 * Pairs the drive's actual velocity object with one edit view model so the base class can show it
 * live. GetValues is an iterator and touches DtmAxisProxy only when it is enumerated.
 */
using System.Collections.Generic;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    /// <summary>
    /// Shows the live actual velocity of the velocity profile.
    /// </summary>
    internal class VelocityProfileInfoViewModel : ProfileValuesViewModelBase
    {
        private readonly ParameterEditViewModel _profileActualValueViewModel = new ParameterEditViewModel();

        public VelocityProfileInfoViewModel(UiElementViewModel parent)
            : base(parent, "VelocityInfoViewModel")
        {
        }

        public ParameterEditViewModel ProfileActualValueViewModel
        {
            get { return _profileActualValueViewModel; }
        }

        protected override IEnumerable<KeyValuePair<CANopenObject, ParameterEditViewModel>> GetValues()
        {
            // The proxy must be set by then; a null DtmAxisProxy throws a NullReferenceException
            // here.
            DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;
            yield return new KeyValuePair<CANopenObject, ParameterEditViewModel>(dcs.VelocityActualValue, ProfileActualValueViewModel);
        }
    }
}
