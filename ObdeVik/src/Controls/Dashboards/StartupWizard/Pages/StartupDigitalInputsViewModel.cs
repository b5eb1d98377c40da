/*
 * Builds the startup wizard's digital inputs page. Initialize wraps each digital input proxy of
 * the session's inputs and outputs in a selection item owned by this page, publishes the list and
 * selects its first entry. Release frees every item and empties the page again.
 */
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Wizard page listing the drive's digital inputs; the selected input shows the settings of
    /// its functionality (polarity or touch-probe notice).
    /// </summary>
    public class StartupDigitalInputsViewModel : StartupWizardPageViewModelBase
    {
        #region fields

        /// <summary>
        /// Starts as an empty list rather than null, so a Release before any Initialize loops over
        /// nothing instead of failing.
        /// </summary>
        private List<DigitalInputSelectionItem> _inputs = new List<DigitalInputSelectionItem>();
        private DigitalInputSelectionItem _selectedInput;

        #endregion

        #region ctor

        public StartupDigitalInputsViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelDigitalInputsKey]);
            // Help id bytes are the wizards chapter 48, the startup wizard 1, page 8 and the end
            // byte 0.
            SetHelpId(48, 1, 8, 0);
        }

        #endregion

        #region properties

        public List<DigitalInputSelectionItem> Inputs
        {
            get { return _inputs; }
            private set
            {
                _inputs = value;
                OnPropertyChanged("Inputs");
            }
        }

        public DigitalInputSelectionItem SelectedInput
        {
            get { return _selectedInput; }
            set
            {
                _selectedInput = value;
                OnPropertyChanged("SelectedInput");
            }
        }

        #endregion

        #region public overrides

        /// <summary>
        /// One item per digital input of the session's inputs and inputs; the first is selected.
        /// </summary>
        public override bool Initialize()
        {
            var inputs = new List<DigitalInputSelectionItem>();

            // With no session or no inputs and outputs, the list stays empty and no input is
            // selected.
            if (PageViewModel != null && PageViewModel.InputsOutputs != null)
            {
                foreach (DigitalInputProxy input in PageViewModel.InputsOutputs.DigitalInputItems)
                {
                    inputs.Add(new DigitalInputSelectionItem(this, input));
                }
            }

            Inputs = inputs;
            // Set after Inputs, so the selection is already an item of the published list; three
            // inputs select the first, none selects null.
            SelectedInput = inputs.Count > 0 ? inputs[0] : null;

            return base.Initialize();
        }

        public override bool Release()
        {
            // Each item is released before the list is replaced, because the old items are
            // unreachable afterwards.
            foreach (var input in Inputs)
            {
                input.Release();
            }

            Inputs = new List<DigitalInputSelectionItem>();
            SelectedInput = null;

            return base.Release();
        }

        #endregion
    }
}
