using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using Definitions = ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.OverviewPanel.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;


namespace ObdeVik.Controls.Panels.OverviewPanel
{
    internal class OverviewPanelViewModel : PanelViewModelBase
    {
        #region Local variables
        //======================== Local variables
        //=================================================================================================
        private DtmControllerProxy _dtmControllerProxy;
        private ICommand _buttonStopClickedCommand;
        private ICommand _learnMoreClickedCommand;
        private string _userLevel ;
        private string _softwareVersion;
        private string _hardwareVersion;
        private string _applicationNumber;
        private string _applicationVersion;
        private string _stationId;
        private string _positionAddress;
        private ObservableCollection<AxisItemViewModel> _axisItemViewModels;
        private bool _isStopAllButtonActive;
        private string _controllerPicture;
        #endregion

        #region Constructors
        //======================== Constructors
        ///<summary>
        /// Initializes a new instance of the <see cref="OverviewPanelViewModel"/> class.
        ///</summary>
        ///<param name="dashboardPanelManager">Contains all open dashboard panels</param>
        ///<param name="parent">The parent ViewModel</param>
        ///<param name="priority">The priority in container's hierarchy.</param>
        ///<param name="label">This particular view unique name.</param>
        public OverviewPanelViewModel(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, int priority, string label)
            : base(dashboardPanelManager, parent, "ControlPanel", priority)
        {
            // The label is set after the base constructor has run with the fixed name
            // "ControlPanel".
            Label = label;
            // Help id parts 32, 14, 0, 0 are stored here. OnLearnMoreClicked builds its id from
            // 32, 4, 0, 0.
            SetHelpId(32, 14, 0, 0);
        }

        #endregion

        #region Properties
        //======================== Properties
        //=================================================================================================
        /// <summary>
        /// this property works as backend for the property DtmController
        /// </summary>
        public DtmControllerProxy DtmController
        {
            // This setter raises no change notification. The controller must be assigned before
            // Show for ReadControllerInfo and the handlers to use it.
            get { return _dtmControllerProxy; }
            set { _dtmControllerProxy = value; }
        }

        /// <summary>
        /// this property works as backend for the property UserLevel
        /// </summary>
        public string UserLevel
        {
            get { return _userLevel; }
            set
            {
                // Every setter below stores the value and then raises PropertyChanged with its own
                // property name, even when the value has not changed.
                _userLevel = value;
                OnPropertyChanged("UserLevel");
            }
        }

        /// <summary>
        /// this property works as backend for the property SoftwareVersion
        /// </summary>
        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                _softwareVersion = value;
                OnPropertyChanged("SoftwareVersion");
            }
        }

        /// <summary>
        /// this property works as backend for the property HardwareVersion
        /// </summary>
        public string HardwareVersion
        {
            get { return _hardwareVersion; }
            set
            {
                _hardwareVersion = value;
                OnPropertyChanged("HardwareVersion");
            }
        }

        /// <summary>
        /// this property works as backend for the property ApplicationVersion
        /// </summary>
        public string ApplicationVersion
        {
            get { return _applicationVersion; }
            set
            {
                _applicationVersion = value;
                OnPropertyChanged("ApplicationVersion");
            }
        }

        /// <summary>
        /// this property works as backend for the property ApplicationNumber
        /// </summary>
        public string ApplicationNumber
        {
            get { return _applicationNumber; }
            set
            {
                _applicationNumber = value;
                OnPropertyChanged("ApplicationNumber");
            }
        }

        /// <summary>
        /// this property works as backend for the property StationId
        /// </summary>
        public string StationId
        {
            get { return _stationId; }
            set
            {
                _stationId = value;
                OnPropertyChanged("StationId");
            }
        }

        /// <summary>
        /// this property works as backend for the property PositionAddress
        /// </summary>
        public string PositionAddress
        {
            get { return _positionAddress; }
            set
            {
                _positionAddress = value;
                OnPropertyChanged("PositionAddress");
            }
        }

        /// <summary>
        /// this property works as backend for the property AxisList
        /// contains all axis item which are available in dashboard page
        /// </summary>
        public ObservableCollection<AxisItemViewModel> AxisList
        {
            // Created on first access, so a binding never sees null. The same instance is kept
            // afterwards, which is why it is cleared rather than replaced.
            get { return _axisItemViewModels ?? (_axisItemViewModels = new ObservableCollection<AxisItemViewModel>()); }
        }

        /// <summary>
        /// this property works as backend for the property IsStopAllButtonActive
        /// </summary>
        public bool IsStopAllButtonActive
        {
            get { return _isStopAllButtonActive; }
            set
            {
                _isStopAllButtonActive = value;
                OnPropertyChanged("IsStopAllButtonActive");
            }
        }

        /// <summary>
        /// this property works as backend for the property ControllerPicture
        /// </summary>
        public string ControllerPicture
        {
            get { return _controllerPicture; }
            set
            {
                _controllerPicture = value;
                OnPropertyChanged("ControllerPicture");
            }
        }

        /// <summary>
        /// Get the instance of button stop  ICommand
        /// </summary>
        public ICommand ButtonStopClickedCommand
        {
            get
            {
                // Created once and then reused. The predicate always returns true, so the button's
                // enabled state depends on IsStopAllButtonActive rather than on CanExecute.
                return _buttonStopClickedCommand ??
                       (_buttonStopClickedCommand = new DelegateCommand(OnButtonStopClicked, () => true));
            }
        }

        /// <summary>
        /// Get the instance of LearnMore ICommand
        /// </summary>
        public ICommand LearnMoreClickedCommand
        {
            // Created once and always executable. Clicking it does nothing when no controller is
            // set.
            get { return _learnMoreClickedCommand ?? (_learnMoreClickedCommand = new DelegateCommand(OnLearnMoreClicked,()=>true));}
        }


        #endregion

        #region Methods
        //======================== Methods
        //=================================================================================================

        #region Public methods


        #region Operating logic

        /// <summary>
        /// Main View will call Show method before attaching to Dockmanager.
        /// </summary>
        public override bool Show()
        {
            // ReadControllerInfo runs before base.Show, so all displayed values are filled in
            // before the view is attached. The log lines surround this step.
            LoggingOpeningView("ControlPanel-Show Before");
            ReadControllerInfo();
            LoggingOpeningView("ControlPanel-Show End");
            return base.Show();
        }

        /// <summary>
        /// Do any general UI operations during hide... In normal cases no need to treat any component - DashboardPanelBaseView will remove the View from Dockmanager
        /// </summary>
        public override bool Hide()
        {
            LoggingOpeningView("ControlPanel-Hide Before");
            // The base call's result is kept so that the closing log line can still be written
            // before returning it.
            bool result = base.Hide();
            LoggingOpeningView("ControlPanel-Hide End");
            return result;
        }

        /// <summary>
        /// Do any general UI operations during close... It is called for example when DashboardPanelManager removing local panels.
        /// </summary>
        /// <remarks>
        /// This will be also called when DashboardPanelManager removing this panel from itself.
        /// </remarks>
        public override bool Release(UiElementInitializeMode mode)
        {
            LoggingOpeningView("ControlPanel-Close Before");
            UnsubscribeControllerEvents();
            // As with Hide, the base result is passed on unchanged and the log lines surround it.
            bool result = base.Release(mode);
            LoggingOpeningView("ControlPanel-Close End");
            return result;
        }

        #region Implementation of ICommand


        /// <summary>
        /// Sends Stopped only to axes whose device state could be read and is Enabled. If an axis's
        /// state cannot be read, that axis is skipped and no error is raised. If there is no
        /// controller, nothing happens.
        /// </summary>
        private void OnButtonStopClicked()
        {
            if (DtmController != null)
            {
                foreach (DtmAxisProxy axisProxy in DtmController.DtmAxes)
                {
                    // Starts as Unknown, so a failed read can never match Enabled by accident.
                    Definitions.Cia402DeviceState devicestate = Definitions.Cia402DeviceState.Unknown;

                    if (axisProxy.GetDeviceState(ref devicestate) && devicestate == Definitions.Cia402DeviceState.Enabled)
                    {
                        axisProxy.SetDeviceState(Definitions.Cia402DeviceState.Stopped);
                    }
                }
            }
        }

        /// <summary>
        /// Show More info document Page.
        /// </summary>
        private void OnLearnMoreClicked()
        {
            // No controller means no help page is shown and no error is raised.
            if(DtmController != null)
            {
                // The help page id is built here from the fixed parts 32, 4, 0, 0, which gives
                // 0x20040000. The constructor calls SetHelpId with 32, 14, 0, 0.
                DtmController.ShowHelp(GetControlHelpId(32, 4, 0, 0));
            }
            
        }

        #endregion

        #endregion

        #endregion

        #region Eventhandler

        /// <summary>
        /// Is called when the CiA402State of an axis changed.
        /// </summary>
        private void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e)
        {
           
            if (e.NewStatus == CommonNetLib.ManagedProxy.StatusManager.Definitions.Cia402Status.Enabled )
            {
               
                if (sender is DtmAxisProxy)
                {
                    var axis = sender as DtmAxisProxy;
                    var condition = true;
                    if (axis!=null && (axis.GetMovementState(ref condition) && condition == false  ))
                    {
                        IsStopAllButtonActive = true;
                    }
                }
                IsStopAllButtonActive = true;
            }
            else
            {
                // Clear the flag first so that it is set again only when an axis of the controller
                // is still Enabled.
                IsStopAllButtonActive = false;
                foreach (DtmAxisProxy axis in _dtmControllerProxy.DtmAxes)
                {
                    if (axis.Cia402Status == CommonNetLib.ManagedProxy.StatusManager.Definitions.Cia402Status.Enabled)
                    {
                        bool condition = true;
                        if (axis.GetMovementState(ref condition) == true && condition == false)
                        {
                            IsStopAllButtonActive = true;
                        }
                        IsStopAllButtonActive = true;
                    }

                }
            }
        }
        /// <summary>
        /// this function handle version changed event
        /// </summary>
        /// <param name="sender">who triger the event</param>
        private void OnVersionChanged(object sender, VersionChangedEventArgs e)
        {
            // Each value is shown as uppercase hex, padded to at least four digits. For example,
            // 26 becomes "0x001A". The same format is used in ReadControllerInfo, so refreshed
            // values look the same as the first read.
            SoftwareVersion = string.Format("0x{0}", Convert.ToString(e.SwVersion, 16).ToUpper().PadLeft(4, '0'));
            HardwareVersion = string.Format("0x{0}", Convert.ToString(e.HwVersion, 16).ToUpper().PadLeft(4, '0'));
            ApplicationNumber = string.Format("0x{0}", Convert.ToString(e.AppNumber, 16).ToUpper().PadLeft(4, '0'));
            ApplicationVersion = string.Format("0x{0}", Convert.ToString(e.AppVersion, 16).ToUpper().PadLeft(4, '0'));
        }

        /// <summary>
        /// this function handle position address changed event
        /// </summary>
        /// <param name="sender">who triger the event</param>
        private void OnPositionAddrChanged(object sender, EventArgs eventArgs)
        {
            // The property is updated only when the read succeeds. After a failed read, the last
            // value shown stays in place.
            UInt16 value = 0;
            if (_dtmControllerProxy != null && _dtmControllerProxy.GetPositionAddr(ref value))
            {
                // Same "0x" plus four-digit uppercase hex format as at the first read. For
                // example, 255 becomes "0x00FF". Since the value is a UInt16, it never needs more
                // than four digits.
                PositionAddress = String.Format("0x{0}", Convert.ToString(value, 16).ToUpper().PadLeft(4, '0'));
            }
        }

        /// <summary>
        /// this function handle user level changed event
        /// </summary>
        /// <param name="sender">who triger the event</param>
        private void OnUserLevelChanged(object sender, EventArgs eventArgs)
        {
            // The user level is updated only when GetUserLevel succeeds. Otherwise the previous
            // text stays.
            string value = String.Empty;
            if (_dtmControllerProxy.GetUserLevel(ref value))
            {
                UserLevel = value;
            }
        }

        /// <summary>
        /// this function handle station id changed event
        /// </summary>
        /// <param name="sender">who triger the event</param>
        private void OnStationIdChanged(object sender, EventArgs eventArgs)
        {
            UInt16 value = 0;
            if (_dtmControllerProxy != null && _dtmControllerProxy.GetStationId(ref value))
            {
                // "D4" zero-pads the id to four digits. For example, 7 becomes "0007". A UInt16
                // can have up to five digits, so 65535 stays "65535".
                StationId = value.ToString("D4");
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// this function read controller information from controller and show it in dashboard page
        /// </summary>
        private void ReadControllerInfo()
        {
            if (_dtmControllerProxy != null)
            {
                UnsubscribeControllerEvents();
                #region Controller Picture

                // The picture is copied as it is, with no conversion.
                ControllerPicture = _dtmControllerProxy.ControllerPicture;

                #endregion
                
                #region StationId

                // Stays 0 unless GetStationId succeeds. The property is only assigned on success.
                UInt16 retVal = 0;
                // get and show station id of controller
                if (_dtmControllerProxy.GetStationId(ref retVal))
                {
                    StationId = retVal.ToString();
                }
                //register station id event 
                _dtmControllerProxy.StationIdChanged += (OnStationIdChanged);

                #endregion

                #region UserLevel

                string retUserLevel = String.Empty;
                //get and show user level
                if (_dtmControllerProxy.GetUserLevel(ref retUserLevel))
                {
                    UserLevel = retUserLevel;
                }
                //register user level event
                _dtmControllerProxy.UserLevelChanged += (OnUserLevelChanged);
                #endregion

                #region Version
                // retrieve versions and show it in dashboard page
                UInt16 hardWareVersion = 0, softWareVersion = 0, applicationNumber = 0, applicationVersion = 0;
                // The four versions are only shown if all of them are read together in one
                // successful call.
                if (_dtmControllerProxy.GetVersion(ref hardWareVersion, ref softWareVersion, ref applicationNumber, ref applicationVersion))
                {
                    
                    SoftwareVersion = string.Format("0x{0}", Convert.ToString(softWareVersion, 16).ToUpper().PadLeft(4, '0'));
                    HardwareVersion = string.Format("0x{0}", Convert.ToString(hardWareVersion, 16).ToUpper().PadLeft(4, '0'));
                    ApplicationNumber = string.Format("0x{0}", Convert.ToString(applicationNumber, 16).ToUpper().PadLeft(4, '0'));
                    ApplicationVersion = string.Format("0x{0}", Convert.ToString(applicationVersion, 16).ToUpper().PadLeft(4, '0'));
                   
                }
                _dtmControllerProxy.VersionChanged += (OnVersionChanged);

                #endregion
                #region PositionAddress

                // retrieve and show position address of contoller
                UInt16 positionAddress = 0;
                if (_dtmControllerProxy.GetPositionAddr(ref positionAddress))
                {
                    PositionAddress = String.Format("0x{0}", Convert.ToString(positionAddress, 16).ToUpper().PadLeft(4, '0'));
                }
                //register position address changed event
                _dtmControllerProxy.PositionAddrChanged += (OnPositionAddrChanged);

                #endregion

                #region Axes

                //Check cia402 State of each axis and activate Stop All Button if needed
                IsStopAllButtonActive = false;
                // Empties the list before rebuilding it, so the axes come only from the
                // controller's current DtmAxes collection.
                AxisList.Clear();
                // refresh all axis item of dashboard panel with recently available axis
                foreach (DtmAxisProxy axisProxy in _dtmControllerProxy.DtmAxes)
                {
                   AxisList.Add(new AxisItemViewModel
                    {
                        DtmAxisProxy = axisProxy,
                        AxisLabel = axisProxy.Label
                    });
                   // Subscribing to each axis lets the stop button follow status changes after
                   // this first check.
                   axisProxy.Cia402StateChanged += OnCia402StateChanged;
                    // Only the Enabled status turns the stop button on. Any other status leaves it
                    // as it is.
                    if (axisProxy.Cia402Status == CommonNetLib.ManagedProxy.StatusManager.Definitions.Cia402Status.Enabled)
                    {
                        IsStopAllButtonActive = true;
                    }
                }
               

                #endregion
            }
        }

        /// <summary>
        /// Removes the handlers registered on the controller and its axes.
        /// </summary>
        private void UnsubscribeControllerEvents()
        {
            if (_dtmControllerProxy == null)
            {
                return;
            }
            _dtmControllerProxy.StationIdChanged -= (OnStationIdChanged);
            _dtmControllerProxy.UserLevelChanged -= (OnUserLevelChanged);
            _dtmControllerProxy.VersionChanged -= (OnVersionChanged);
            _dtmControllerProxy.PositionAddrChanged -= (OnPositionAddrChanged);
            foreach (DtmAxisProxy axisProxy in _dtmControllerProxy.DtmAxes)
            {
                axisProxy.Cia402StateChanged -= OnCia402StateChanged;
            }
        }

        /// <summary>
        ///  Gets the SourceItemID of the GuiItem to which the different SWL Values should be sent
        /// </summary>
        protected override string GetSourceItemId()
        {
            // The returned id is a fixed string, so it is the same for every instance.
            const string sourceItemId = "Controller";

            return sourceItemId;
        }

        /// <summary>
        /// Packs the four parts into one help id, one byte each, with type in the top byte. For
        /// example, (32, 4, 0, 0) gives 32&lt;&lt;24 + 4&lt;&lt;16 = 536870912 + 262144 =
        /// 537133056, which is 0x20040000. A type of 128 or more makes the int negative, but the
        /// unchecked cast back to uint keeps the same bit pattern. The parts never overlap because
        /// each one is a byte shifted by a multiple of 8.
        /// </summary>
        private uint GetControlHelpId(byte type, byte target = 0, byte subTarget = 0, byte subSubTarget = 0)
        {
            int result = (type << 24)
                         + (target << 16)
                         + (subTarget << 8)
                         + subSubTarget;
            return (uint)result;
        }
        #endregion
        #endregion

    }
}
