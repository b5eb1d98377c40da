/*
 * Pairs the drive's actual current object with one edit view model so the base class can show it
 * live. GetValues is an iterator, so it reads DtmAxisProxy.DcsCanOpenDrive only when it is
 * enumerated, not when it is called.
 */
using System.Collections.Generic;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    /// <summary>
    /// Shows the live actual current of the current profile.
    /// </summary>
    internal class CurrentProfileInfoViewModel : ProfileValuesViewModelBase
    {
        private readonly ParameterEditViewModel _profileActualValueViewModel = new ParameterEditViewModel();

        public CurrentProfileInfoViewModel(UiElementViewModel parent)
            : base(parent, "CurrentInfoViewModel")
        {
        }

        public ParameterEditViewModel ProfileActualValueViewModel
        {
            get { return _profileActualValueViewModel; }
        }

        protected override IEnumerable<KeyValuePair<CANopenObject, ParameterEditViewModel>> GetValues()
        {
            // DtmAxisProxy must be set before enumeration, or this line throws a
            // NullReferenceException.
            DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;
            yield return new KeyValuePair<CANopenObject, ParameterEditViewModel>(dcs.CurrentActualValue, ProfileActualValueViewModel);
        }
    }
}
