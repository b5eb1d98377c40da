/*
 * Connects the axis dashboard footer's buttons to the dashboard panel manager and tracks the axis
 * proxy's communication status for display. Each button command is created lazily on first read,
 * can always execute, and sends one DashboardFunctions value to the panel manager through
 * OnFunctionSelected. The caller sets DtmAxisProxy and calls InitPanelContainer before Initialize
 * runs and before any button is clicked. Initialize then subscribes to the proxy's communication
 * events, copies the current status, and decides once whether the diagnostics button is shown.
 */
using System.Windows.Input;

using CommonNetLib.Common;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;

using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
    internal class AxisDashboardFooterViewModel
        : UiElementViewModel
    {
        #region members
        /// <summary>
        /// Set only by InitPanelContainer. While it is null, or holds a manager that is not an
        /// AxisDashboardPanelManager, every button click is silently dropped.
        /// </summary>
        private IDashboardPanelManager _dashboardPanelManager;

        /// <summary>
        /// Defaults to false, so the diagnostics button stays hidden unless
        /// CheckDiagnosticsAvailability finds a diagnostics manager that reports availability.
        /// </summary>
        private bool _buttonDiagnosticsVisible;

        /// <summary>
        /// Backing fields for the lazily built commands. Each is created on the first read of its
        /// property and returned on every later read, so bindings always get the same instance.
        /// </summary>
        private ICommand _buttonStartupClickedCommand;
        private ICommand _buttonRegulationClickedCommand;
        private ICommand _buttonDiagnosticsClickedCommand;
        private ICommand _buttonUploadClickedCommand;
        private ICommand _buttonDownloadClickedCommand;
        private ICommand _buttonStoreClickedCommand;
        private ICommand _buttonRestoreClickedCommand;
        private ICommand _buttonWiringClickedCommand;

        /// <summary>
        /// Must be assigned before Initialize. When it is null, Initialize skips the event
        /// subscription, the status copy and the diagnostics check.
        /// </summary>
        private DtmAxisProxy _dtmAxisProxy;
        private CommunicationStatus _communicationStatus;
        #endregion

        #region ctor

        public AxisDashboardFooterViewModel(UiElementViewModel parent)
            : base(parent, "AxisDashboardFooter", false)
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Raises no change notification, so its value only matters when Initialize or
        /// CheckDiagnosticsAvailability reads it.
        /// </summary>
        public DtmAxisProxy DtmAxisProxy
        {
            get { return _dtmAxisProxy; } 
            set { _dtmAxisProxy = value; }
        }

        /// <summary>
        /// Raises a change notification on every set, so the view can show or hide the diagnostics
        /// button while it is open.
        /// </summary>
        public bool ButtonDiagnosticsVisible
        {
            get { return _buttonDiagnosticsVisible; }
            set { 
                _buttonDiagnosticsVisible = value; 
                OnPropertyChanged("ButtonDiagnosticsVisible");
            }
        }

        #region commands
        public ICommand ButtonStartupClickedCommand
        {
            get
            {
                // The can-execute delegate always returns true, so the command never disables the
                // button. Whether a click has any effect depends only on the panel manager stored
                // by InitPanelContainer.
                return _buttonStartupClickedCommand ?? (_buttonStartupClickedCommand = new DelegateCommand(
                                                                                           OnButtonStartupClicked,
                                                                                           () => true));
            }
        }

        public ICommand ButtonRegulationClickedCommand
        {
            get
            {
                return _buttonRegulationClickedCommand ?? (_buttonRegulationClickedCommand = new DelegateCommand(
                                                                                                 OnButtonRegulationClicked,
                                                                                                 () => true));
            }
        }

        public ICommand ButtonDiagnosticsClickedCommand
        {
            get
            {
                return _buttonDiagnosticsClickedCommand ?? (_buttonDiagnosticsClickedCommand = new DelegateCommand(
                                                                                                   OnButtonDiagnosticsClicked,
                                                                                                   () => true));
            }
        }

        public ICommand ButtonUploadClickedCommand
        {
            get
            {
                return _buttonUploadClickedCommand ?? (_buttonUploadClickedCommand = new DelegateCommand(
                                                                                         OnButtonUploadClicked,
                                                                                         () => true));
            }
        }

        public ICommand ButtonDownloadClickedCommand
        {
            get
            {
                return _buttonDownloadClickedCommand ?? (_buttonDownloadClickedCommand = new DelegateCommand(
                                                                                             OnButtonDownloadClicked,
                                                                                             () => true));
            }
        }

        public ICommand ButtonStoreClickedCommand
        {
            get
            {
                return _buttonStoreClickedCommand ?? (_buttonStoreClickedCommand = new DelegateCommand(OnButtonStoreClicked,
                                                                                                       () => true));
            }
        }

        public ICommand ButtonRestoreClickedCommand
        {
            get
            {
                return _buttonRestoreClickedCommand ?? (_buttonRestoreClickedCommand = new DelegateCommand(
                                                                                           OnButtonRestoreClicked,
                                                                                           () => true));
            }
        }

        public ICommand ButtonWiringClickedCommand
        {
            get
            {
                return _buttonWiringClickedCommand ?? (_buttonWiringClickedCommand = new DelegateCommand(
                                                                                         OnButtonWiringClicked,
                                                                                         () => true));
            }
        }
        #endregion
        #endregion

        #region public methods
        /// <summary>
        /// Only stores the reference and attaches no handlers. Calling it again replaces the target
        /// of later clicks.
        /// </summary>
        public void InitPanelContainer(IDashboardPanelManager dashboardPanelManager)
        {
            _dashboardPanelManager = dashboardPanelManager;
        }

        /// <summary>
        /// Reads the proxy's current status first, so the view starts from the real state instead
        /// of the default enum value, and then follows changes through the event. The diagnostics
        /// visibility is decided once here, not on later status changes. The base Initialize runs
        /// whether or not a proxy is set.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            if (DtmAxisProxy != null)
            {
                DtmAxisProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                CommunicationStatus = DtmAxisProxy.CommunicationStatus;
                CheckDiagnosticsAvailability();
            }
            return base.Initialize(mode);
        }
        #endregion

        /// <summary>
        /// Written by Initialize and by the communication event handler. It notifies on every set,
        /// even when the value is unchanged.
        /// </summary>
        public CommunicationStatus CommunicationStatus
        {
            get { return _communicationStatus; }
            set
            {
                _communicationStatus = value;
                OnPropertyChanged("CommunicationStatus");
            }
        }


        #region private methods

        /// <summary>
        /// Each click handler maps its button to exactly one DashboardFunctions member and leaves
        /// the dispatch to OnFunctionSelected.
        /// </summary>
        private void OnButtonStartupClicked()
        {
            OnFunctionSelected(DashboardFunctions.StartupWizard);
        }

        private void OnButtonRegulationClicked()
        {
            OnFunctionSelected(DashboardFunctions.RegulationTuning);
        }

        private void OnButtonDiagnosticsClicked()
        {
            OnFunctionSelected(DashboardFunctions.Diagnostics);
        }

        private void OnButtonUploadClicked()
        {
            OnFunctionSelected(DashboardFunctions.Upload);
        }

        private void OnButtonDownloadClicked()
        {
            OnFunctionSelected(DashboardFunctions.Download);
        }

        private void OnButtonStoreClicked()
        {
            OnFunctionSelected(DashboardFunctions.Store);
        }

        private void OnButtonRestoreClicked()
        {
            OnFunctionSelected(DashboardFunctions.Restore);
        }

        private void OnButtonWiringClicked()
        {
            OnFunctionSelected(DashboardFunctions.Wiring);
        }

        private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs e)
        {
            // Ignores events whose sender is not a DtmAxisProxy. The new status comes from the
            // event arguments, not from the sender.
            var proxy = sender as DtmAxisProxy;
            if (proxy != null)
            {
                CommunicationStatus = e.NewStatus;
            }
        }

        /// <summary>
        /// Calls the function <see cref="AxisDashboardPanelManager.OnDashboardFunctionSelected"/> with the desired dashboard function
        /// </summary>
        /// <param name="function">desired dashboard function</param>
        private void OnFunctionSelected(DashboardFunctions function)
        {
            // Casts to the concrete manager because that is the type that exposes
            // OnDashboardFunctionSelected. A null manager or any other implementation makes the
            // click a no-op, and each accepted click wraps the function in a new GenericEventArgs.
            var manager = _dashboardPanelManager as AxisDashboardPanelManager;
            if (manager != null)
            {
                manager.OnDashboardFunctionSelected(new GenericEventArgs<DashboardFunctions>(function));
            }
        }

        private void CheckDiagnosticsAvailability()
        {
            // If the proxy or its diagnostics manager is missing, the current
            // ButtonDiagnosticsVisible value is left as it is, which is false unless it was set
            // earlier.
            if (DtmAxisProxy != null && DtmAxisProxy.DiagnosticsManager != null)
            {
                ButtonDiagnosticsVisible = DtmAxisProxy.DiagnosticsManager.IsDiagnosticsAvailable();
            }
        }
        #endregion
    }
}
