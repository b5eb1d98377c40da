/*
 * Pairs the drive's position demand and position actual objects with two edit view models for live
 * display by the base class. GetValues yields the demand pair first and the actual pair second. It
 * reads DtmAxisProxy.DcsCanOpenDrive only when enumerated, so the proxy must be set before the
 * base walks the sequence.
 */
using System.Collections.Generic;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    /// <summary>
    /// Shows the live position demand and actual values of the position profile.
    /// </summary>
    internal class PositionProfileInfoViewModel : ProfileValuesViewModelBase
    {
        private readonly ParameterEditViewModel _profileDemandValueViewModel = new ParameterEditViewModel();
        private readonly ParameterEditViewModel _profileActualValueViewModel = new ParameterEditViewModel();

        public PositionProfileInfoViewModel(UiElementViewModel parent)
            : base(parent, "PositionInfoViewModel")
        {
        }

        public ParameterEditViewModel ProfileDemandValueViewModel
        {
            get { return _profileDemandValueViewModel; }
        }

        public ParameterEditViewModel ProfileActualValueViewModel
        {
            get { return _profileActualValueViewModel; }
        }

        protected override IEnumerable<KeyValuePair<CANopenObject, ParameterEditViewModel>> GetValues()
        {
            // Read again on each enumeration, so a proxy set after construction is picked up; with
            // a null proxy this line throws.
            DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;
            yield return new KeyValuePair<CANopenObject, ParameterEditViewModel>(dcs.PositionDemandValue, ProfileDemandValueViewModel);
            yield return new KeyValuePair<CANopenObject, ParameterEditViewModel>(dcs.PositionActualValue, ProfileActualValueViewModel);
        }
    }
}
