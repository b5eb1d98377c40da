/*
 * Builds the startup wizard's digital outputs page. Initialize wraps each digital output proxy of
 * the session's inputs and outputs in a selection item owned by this page and selects the first.
 * Show has every item refresh its view before the base page is shown. Release frees every item and
 * leaves an empty list with no selection. The list is never null, so Show or Release before
 * Initialize loops over nothing.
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
    /// Wizard page listing the drive's digital outputs; the selected output shows the settings of
    /// its functionality.
    /// </summary>
    public class StartupDigitalOutputsViewModel : StartupWizardPageViewModelBase
    {
        #region fields

        private List<DigitalOutputSelectionItem> _outputs = new List<DigitalOutputSelectionItem>();
        private DigitalOutputSelectionItem _selectedOutput;

        #endregion

        #region ctor

        public StartupDigitalOutputsViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelDigitalOutputsKey]);
            // Help id bytes are the wizards chapter 48, the startup wizard 1, page 9 and the end
            // byte 0; the inputs page uses 8.
            SetHelpId(48, 1, 9, 0);
        }

        #endregion

        #region properties

        public List<DigitalOutputSelectionItem> Outputs
        {
            get { return _outputs; }
            private set
            {
                _outputs = value;
                OnPropertyChanged("Outputs");
            }
        }

        public DigitalOutputSelectionItem SelectedOutput
        {
            get { return _selectedOutput; }
            set
            {
                _selectedOutput = value;
                OnPropertyChanged("SelectedOutput");
            }
        }

        #endregion

        #region public overrides

        /// <summary>
        /// One item per digital output of the session's inputs and outputs; the first is selected.
        /// </summary>
        public override bool Initialize()
        {
            var outputs = new List<DigitalOutputSelectionItem>();

            // Without a session or its inputs and outputs, the page gets an empty list and
            // SelectedOutput becomes null.
            if (PageViewModel != null && PageViewModel.InputsOutputs != null)
            {
                foreach (DigitalOutputProxy output in PageViewModel.InputsOutputs.DigitalOutputItems)
                {
                    outputs.Add(new DigitalOutputSelectionItem(this, output));
                }
            }

            Outputs = outputs;
            // Assigned after Outputs, so the selection is an item of the list already announced to
            // the view.
            SelectedOutput = outputs.Count > 0 ? outputs[0] : null;

            return base.Initialize();
        }

        /// <summary>
        /// Repairs out-of-range selections and reloads the shown values of every output.
        /// </summary>
        public override bool Show()
        {
            foreach (var output in Outputs)
            {
                // Every item refreshes on each Show, not only the first, and all of them do so
                // before base.Show runs.
                output.RefreshView();
            }

            return base.Show();
        }

        public override bool Release()
        {
            foreach (var output in Outputs)
            {
                // Items are released while they are still reachable through Outputs, before the
                // new empty list replaces them.
                output.Release();
            }

            Outputs = new List<DigitalOutputSelectionItem>();
            SelectedOutput = null;

            return base.Release();
        }

        #endregion
    }
}
