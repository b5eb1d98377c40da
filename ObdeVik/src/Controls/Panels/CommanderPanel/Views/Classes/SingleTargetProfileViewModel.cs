/*
 * View model for a single-target profile panel that drives one enable/disable/quick-stop button
 * from the axis proxy's Cia402 status and the target sequence manager's state. Initialize in
 * Minimized mode subscribes to both proxies' events and resets the sequence; Release in Minimized
 * mode unsubscribes, and Release in any mode resets the sequence when the proxy exists. Both event
 * handlers end in UpdateDeviceState, which sets the button label and then DeviceState. The button
 * handler either enables the drive after picking an operation mode from the runtime type of this,
 * or quick-stops or disables it. Failures show an info message box whose text comes from the
 * assembly's Generic.xaml resources.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using CommonNetLib.Controls.MessageBoxCtrl;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Common;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;
using ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.TargetSequenceManager.Events;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Classes
{
    class SingleTargetProfileViewModel : SingleTargetProfileViewModelBase
    {
        /// <summary>
        /// Created lazily by the TargetViewModel getter; the constructor's first access creates it.
        /// </summary>
        private TargetEditViewModel _targetViewModel = null;
        private ICommand _buttonSetTargetClickedCommand;
        private ICommand _buttonEnableClickedCommand;
        /// <summary>
        /// Starts true and later follows the sequence manager, where the Stopped state counts as
        /// reached.
        /// </summary>
        private bool _targetReached = true;
        private string _deviceStateButtonLabel;
        private Cia402Status _deviceState;

        /// <summary>
        /// Loaded per instance from the executing assembly's own Generic.xaml. For an assembly
        /// named X, the URI is "/X;component/Themes/Generic.xaml".
        /// </summary>
        protected readonly ResourceDictionary ResourceDictionary = new ResourceDictionary() { Source = new Uri(string.Format("/{0};component/Themes/Generic.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute) };

        /// <summary>
        /// The base receives a priority one higher than the parent's. Touching TargetViewModel here
        /// creates the target editor before the label is hidden.
        /// </summary>
        public SingleTargetProfileViewModel(UiElementViewModel parent, string uniqueId)
            : base(parent, uniqueId, parent.Priority + 1)
        {
            TargetViewModel.ShowLabel = false;
            // The field is already true, so assigning through the property only raises a change
            // notification for bindings.
            TargetReached = true;
        }

        public bool TargetReached
        {
            get { return _targetReached; }
            set
            {
                _targetReached = value;
                OnPropertyChanged("TargetReached");
            }
        }

        public string DeviceStateButtonLabel
        {
            get { return _deviceStateButtonLabel; }
            set
            {
                _deviceStateButtonLabel = value;
                OnPropertyChanged("DeviceStateButtonLabel");
            }
        }

        public Cia402Status DeviceState
        {
            get { return _deviceState; }
            set
            {
                _deviceState = value;
                OnPropertyChanged("DeviceState");
            }
        }

        /// <summary>
        /// Each label getter returns null when its key is missing from the dictionary. A null label
        /// then reaches the message box or the button text unchanged.
        /// </summary>
        protected string LabelFailedEnablingDevice
        {
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelFailedEnablingDeviceKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelFailedEnablingDeviceKey];
                }
                return null;
            }
        }

        protected string LabelFailedDisablingDevice
        {
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelFailedDisablingDeviceKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelFailedDisablingDeviceKey];
                }
                return null;
            }
        }

        protected string LabelFailedQuickStop
        {
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelFailedQuickStopKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelFailedQuickStopKey];
                }
                return null;
            }
        }

        protected string LabelEnable
        {
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelEnableKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelEnableKey];
                }
                return null;
            }
        }

        protected string LabelDisable
        {
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelDisableKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelDisableKey];
                }
                return null;
            }
        }

        protected string LabelQuickStop
        {
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelQuickStopKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelQuickStopKey];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets ButtonSetTargetClickedCommand Command
        /// </summary>
        public ICommand ButtonSetTargetClickedCommand
        {
            get
            {
                // Created on first access and always executable; it forwards to the virtual
                // OnButtonSetTargetClicked.
                return _buttonSetTargetClickedCommand ?? (_buttonSetTargetClickedCommand = new DelegateCommand(delegate { OnButtonSetTargetClicked(); }, () => true));
            }
        }

        /// <summary>
        /// Gets ButtonEnableClickedCommand Command
        /// </summary>
        public ICommand ButtonEnableClickedCommand
        {
            get
            {
                // The same command serves enable, disable and quick stop;
                // OnButtonEnableAndQuickStopClicked decides which from DeviceState and
                // TargetReached.
                return _buttonEnableClickedCommand ?? (_buttonEnableClickedCommand = new DelegateCommand(OnButtonEnableAndQuickStopClicked, () => true));
            }
        }

        public TargetEditViewModel TargetViewModel
        {
            get { return _targetViewModel ?? (_targetViewModel = new TargetEditViewModel()); }
        }

        /// <summary>
        /// Does nothing here; derived profiles override it to act on the set-target button.
        /// </summary>
        protected virtual void OnButtonSetTargetClicked()
        {
        }
        
        /// <summary>
        /// Only the Disabled and Enabled states do anything; a click in any other state returns
        /// without action.
        /// </summary>
        private void OnButtonEnableAndQuickStopClicked()
        {
            if (DeviceState == Cia402Status.Disabled)
            {
                bool operationModeResult = false;

                // The operation mode is chosen by the concrete type of this. If no listed type
                // matches, operationModeResult stays false, so the drive is not enabled and no
                // message is shown.
                if(this is CurrentProfileViewModel)
                {
                    operationModeResult = DtmAxisProxy.SetOperationMode(Cia402OperationMode.CurrentPulseMode);
                }
                else if (this is ObdeVik.Controls.CommanderPanel.Views.SingleTarget.PositionProfileViewModel)
                {
                    operationModeResult = DtmAxisProxy.SetOperationMode(Cia402OperationMode.ProfilePositionMode);
                }
                else if (this is VelocityProfileViewModel)
                {
                    operationModeResult = DtmAxisProxy.SetOperationMode(Cia402OperationMode.ProfileVelocityMode);
                }

                // A failed SetOperationMode skips enabling silently; only a failed SetDeviceState
                // shows the message.
                if (operationModeResult)
                {
                    var enablingResult = DtmAxisProxy.SetDeviceState(Cia402DeviceState.Enabled);
                    if (!enablingResult)
                    {
                        DaltelixMessageBox.Show(MessageType.Info, LabelFailedEnablingDevice, "");
                        return;
                    }
                }
            }
            else if (DeviceState == Cia402Status.Enabled)
            {
                // While a sequence is still running, the click stops it instead of disabling.
                // Example: Enabled with TargetReached false gives the QuickStop label, and
                // clicking calls StopSequence. Once Stopped is reported, the label becomes Disable
                // and the next click disables.
                if (!TargetReached)
                {
                    var quickStopResult = QuickStopCommandHandler();
                    if (!quickStopResult)
                    {
                        DaltelixMessageBox.Show(MessageType.Info, LabelFailedQuickStop, "");
                        return;
                    }
                }
                else
                {
                    var disablingResult = DtmAxisProxy.SetDeviceState(Cia402DeviceState.Disabled);
                    if (!disablingResult)
                    {
                        DaltelixMessageBox.Show(MessageType.Info, LabelFailedDisablingDevice, "");
                    }
                }
            }
        }

        private void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e)
        {
            UpdateDeviceState(e.NewStatus);
        }

        /// <summary>
        /// Raised by the target sequence manager. Only the Stopped state counts as target reached.
        /// </summary>
        private void OnSequenceManagerStateChange(object sender, StateChangedEventArgs arg)
        {
            bool targetReached = arg.State == TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped;
            // TargetReached is assigned only on a real change, so an unchanged value raises no
            // notification.
            if (targetReached != _targetReached)
            {
                TargetReached = targetReached;
            }
            // The device status is re-read because the Enabled label depends on TargetReached,
            // which may have just changed.
            if (DtmAxisProxy != null)
            {
                UpdateDeviceState(DtmAxisProxy.Cia402Status);
            }
        }
        
        #region IDisposable

        /// <summary>
        /// Always returns true and releases nothing.
        /// </summary>
        public bool ReleaseParameterConnections()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Subscriptions are made only in Minimized mode. Removing each handler before adding it
        /// keeps a repeated Initialize from attaching it twice. A null proxy leaves result false in
        /// Minimized mode; any other mode succeeds here. base.Initialize runs only after success.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            bool result = false;
            if (mode == UiElementInitializeMode.Minimized)
            {
                if (DtmAxisProxy != null)
                {
                    DtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
                    DtmAxisProxy.Cia402StateChanged += OnCia402StateChanged;
                    // Syncs the label and DeviceState with the current status before any change
                    // event arrives.
                    UpdateDeviceState(DtmAxisProxy.Cia402Status);

                    result = InitTargetSequenceManager(DtmAxisProxy);
                }
            }
            else
            {
                result = true;
            }

            if (result)
            {
                result = base.Initialize(mode);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when both the proxy and its sequence manager exist. The result of
        /// ResetSequence is ignored here, unlike in Release.
        /// </summary>
        private bool InitTargetSequenceManager(DtmAxisProxy dtmAxisProxy)
        {
            bool result = false;

            if (dtmAxisProxy != null)
            {
                TargetSequenceManagerProxy targetSequenceManager = dtmAxisProxy.TargetSequenceManager;
                if (targetSequenceManager != null)
                {
                    targetSequenceManager.StateChange -= OnSequenceManagerStateChange;
                    targetSequenceManager.StateChange += OnSequenceManagerStateChange;
                    // Resets the sequence identified by the base class's
                    // TargetSequenceManagerGuid.
                    targetSequenceManager.ResetSequence(TargetSequenceManagerGuid);
                    result = true;
                }
            }

            return result;
        }

        public override bool Show()
        {
            return base.Show();
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        /// <summary>
        /// Event handlers are removed only in Minimized mode, matching Initialize. The sequence is
        /// reset in every mode when the proxy exists. With a null proxy or a failed reset, the
        /// method returns false and base.Release is not called.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            bool result = false;

            if (DtmAxisProxy != null)
            {
                if (mode == UiElementInitializeMode.Minimized)
                {
                    DtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
                    TargetSequenceManagerProxy targetSequenceManager = DtmAxisProxy.TargetSequenceManager;
                    if (targetSequenceManager != null)
                    {
                        targetSequenceManager.StateChange -= OnSequenceManagerStateChange;
                    }
                }
                result = ResetSequence();
            }

            if (result)
            {
                result = base.Release(mode);
            }

            return result;
        }

        /// <summary>
        /// Returns the sequence manager's reset result, or false when the proxy or the manager is
        /// missing.
        /// </summary>
        private bool ResetSequence()
        {
            bool result = false;

            if (DtmAxisProxy != null)
            {
                TargetSequenceManagerProxy targetSequenceManager = DtmAxisProxy.TargetSequenceManager;
                if (targetSequenceManager != null)
                {
                    result = targetSequenceManager.ResetSequence(TargetSequenceManagerGuid);
                }
            }

            return result;
        }

        /// <summary>
        /// Virtual hook used by UpdateEnableButtonLabel; the default returns the stored flag that
        /// the sequence manager events maintain.
        /// </summary>
        protected virtual bool IsTargetReached()
        {
            return _targetReached;
        }

        /// <summary>
        /// A quick stop here means stopping this panel's sequence through the sequence manager. It
        /// returns false when the proxy or manager is missing, which makes the caller show the
        /// quick-stop failure message.
        /// </summary>
        protected virtual bool QuickStopCommandHandler()
        {
            bool result = false;

            if (DtmAxisProxy != null)
            {
                TargetSequenceManagerProxy targetSequenceManager = DtmAxisProxy.TargetSequenceManager;
                if (targetSequenceManager != null)
                {
                    result = targetSequenceManager.StopSequence(TargetSequenceManagerGuid);
                }
            }

            return result;
        }

        /// <summary>
        /// The label is updated before DeviceState, so the label is already current when the
        /// DeviceState change is raised.
        /// </summary>
        protected virtual void UpdateDeviceState(Cia402Status status)
        {
            UpdateEnableButtonLabel(status);
            DeviceState = status;
        }

        /// <summary>
        /// For Enabled, TargetReached is re-read through the virtual IsTargetReached so overrides
        /// take effect; the label is Disable when reached and QuickStop otherwise. Disabled gives
        /// Enable, and every other status gives Disable.
        /// </summary>
        private void UpdateEnableButtonLabel(Cia402Status status)
        {
            switch (status)
            {
                case Cia402Status.Enabled:
                    bool isTargetReached = IsTargetReached();
                    TargetReached = isTargetReached;
                    DeviceStateButtonLabel = isTargetReached ? LabelDisable : LabelQuickStop;
                    break;
                case Cia402Status.Disabled:
                    DeviceStateButtonLabel = LabelEnable;
                    break;
                default:
                    DeviceStateButtonLabel = LabelDisable;
                    break;
            }
        }
    }
}
