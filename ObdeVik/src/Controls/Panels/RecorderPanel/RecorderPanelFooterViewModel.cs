/*
 * Footer view model for the recorder panel that exposes Start, Stop, Force trigger and Settings
 * commands along with flags saying which buttons are enabled. Two sources set those flags: the
 * button handlers, after the recorder panel reports success, and the data recorder's state events.
 * Show subscribes to the axis proxy's communication and recorder state events and Hide
 * unsubscribes, so updates arrive only between those calls. FooterSupported is true only while
 * communication is Online.
 */
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.ManagedProxy.DataRecorderManager.Events;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.RecorderPanel.Settings;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Panels.RecorderPanel
{
    public class RecorderPanelFooterViewModel : UiElementViewModel
    {
        #region Members
        private ICommand _buttonStartClickedCommand;
        private ICommand _buttonStopClickedCommand;
        private ICommand _buttonForceTriggerClickedCommand;
        private ICommand _buttonSettingsClickedCommand;

        private bool _footerSupported;
        /// <summary>
        /// Initial state enables only Start, the same flags the Stopped state sets.
        /// </summary>
        private bool _startSupported = true;
        private bool _stopSupported;
        private bool _forceTriggerSupported;
        /// <summary>
        /// May be null; Show and Hide then skip all event wiring and the status update.
        /// </summary>
        private readonly DtmAxisProxy _dtmAxis;


        #endregion

        public SettingsViewModel SettingsViewModel{get;set;}

        public RecorderPanelViewModel RecorderPanelViewModel { get; private set; }

        #region Properties

        /// <summary>
        /// Each setter raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool FooterSupported
        {
            get { return _footerSupported; }
            set
            {
                _footerSupported = value;
                OnPropertyChanged("FooterSupported");
            }
        }

        public bool StartSupported
        {
            get { return _startSupported; }
            set
            {
                _startSupported = value;
                OnPropertyChanged("StartSupported");
            }
        }

        public bool StopSupported
        {
            get { return _stopSupported; }
            set
            {
                _stopSupported = value;
                OnPropertyChanged("StopSupported");
            }
        }

        public bool ForceTriggerSupported
        {
            get { return _forceTriggerSupported; }
            set
            {
                _forceTriggerSupported = value;
                OnPropertyChanged("ForceTriggerSupported");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Commands are created on first read and can always execute; which buttons are usable is
        /// expressed by the Supported flags.
        /// </summary>
        public ICommand ButtonStartClickedCommand
        {
            get
            {
                return _buttonStartClickedCommand ??
                       (_buttonStartClickedCommand = new DelegateCommand(OnButtonStartClicked, () => true));
            }
        }

        public ICommand ButtonStopClickedCommand
        {
            get
            {
                return _buttonStopClickedCommand ??
                       (_buttonStopClickedCommand = new DelegateCommand(OnButtonStopClicked, () => true));
            }
        }

        public ICommand ButtonForceTriggerClickedCommand
        {
            get
            {
                return _buttonForceTriggerClickedCommand ??
                       (_buttonForceTriggerClickedCommand =
                        new DelegateCommand(OnButtonForceTriggerClicked, () => true));
            }
        }

        public ICommand ButtonSettingsClickedCommand
        {
            get
            {
                return _buttonSettingsClickedCommand ??
                       (_buttonSettingsClickedCommand = new DelegateCommand(OnButtonSettingsClicked, () => true));
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Passes "RecorderPanelFooter" and false to the base; no events are wired until Show runs.
        /// </summary>
        public RecorderPanelFooterViewModel(RecorderPanelViewModel recorderPanelViewModel, DtmAxisProxy dtmAxis, SettingsViewModel settingsViewModel)
            :base(recorderPanelViewModel, "RecorderPanelFooter", false)
        {
            _dtmAxis = dtmAxis;

            
            RecorderPanelViewModel = recorderPanelViewModel;
            SettingsViewModel = settingsViewModel;
        }

        #endregion



        #region On Data Recorder State Change

        /// <summary>
        /// Running enables Stop and Force trigger and disables Start; Stopped and Triggered restore
        /// the Start-only state. Any other state leaves the flags unchanged.
        /// </summary>
        private void OnDataRecorderManagerStateChange(object sender,
                                              DataRecorderStateChangedEventArgs args)
        {
            switch (args.NewState)
            {
                case DataRecorderManagerProxy.DataRecorderManagerState.Running:
                    StartSupported = false;
                    ForceTriggerSupported = true;
                    StopSupported = true;
                    break;
                case DataRecorderManagerProxy.DataRecorderManagerState.Stopped:
                case DataRecorderManagerProxy.DataRecorderManagerState.Triggered:
                    StartSupported = true;
                    ForceTriggerSupported = false;
                    StopSupported = false;
                    break;

            }
        }
        #endregion
        #region On Communication State Changed

        private void OnCommunicationStateChanged(object sender,
                                                 CommunicationStatusChangedEventArgs args)
        {
            UpdateCommunicationStatus(args.NewStatus);
        }

        #endregion

        #region Show and Hide

        /// <summary>
        /// Sets the footer from the current status before subscribing, so it is correct without
        /// waiting for an event. Each Show adds its handlers again, so two Shows without a Hide
        /// between them attach each handler twice.
        /// </summary>
        public override bool Show()
        {
            bool success = base.Show();

            if (_dtmAxis != null)
            {
                UpdateCommunicationStatus(_dtmAxis.CommunicationStatus);
                _dtmAxis.CommunicationStateChanged += OnCommunicationStateChanged;
                _dtmAxis.DataRecorderManager.StateChange += OnDataRecorderManagerStateChange;
            }

            return success;
        }

        private void UpdateCommunicationStatus(CommunicationStatus status)
        {
            switch (status)
            {
                // Only Online enables the footer. Every other status disables it.
                case CommunicationStatus.Online:
                    FooterSupported = true;
                    break;
                default:
                    FooterSupported = false;
                    break;
            }
        }

        /// <summary>
        /// Removes the handlers added by Show so the footer stops reacting while hidden.
        /// </summary>
        public override bool Hide()
        {
            bool success = base.Hide();

            if (_dtmAxis != null)
            {
                _dtmAxis.CommunicationStateChanged -= OnCommunicationStateChanged;
                _dtmAxis.DataRecorderManager.StateChange -= OnDataRecorderManagerStateChange;
            }

            return success;
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Flags change only when Start reports success; on failure the buttons stay as they were.
        /// </summary>
        private void OnButtonStartClicked()
        {
            if (RecorderPanelViewModel.Start())
            {
                StartSupported = false;
                StopSupported = true;
                ForceTriggerSupported = true;

            }
        }

        private void OnButtonStopClicked()
        {
            if (RecorderPanelViewModel.Stop())
            {
                StartSupported = true;
                StopSupported = false;
                ForceTriggerSupported = false;
            }
        }

        /// <summary>
        /// A successful force trigger disables only Force trigger; Stop stays enabled until Stop is
        /// clicked or a state event arrives.
        /// </summary>
        private void OnButtonForceTriggerClicked()
        {
            if (RecorderPanelViewModel.ForceTrigger())
            {
                ForceTriggerSupported = false;
            }
        }

        private void OnButtonSettingsClicked()
        {
        }


        #endregion
    }
}
