/*
 * Drives the position-control step of a regulation tuning wizard for one drive axis. It binds
 * lazily created parameter editors to drive and CANopen objects in ConnectParameters, and builds
 * two chart descriptions: actual with demand, and position error. From there it either runs an
 * auto-verify tuning, homing the axis first, or a manual test signal through the axis's regulation
 * tuning manager. The two target positions are seeded in InitInitialValues and saved back by
 * StoreParameterValues. ConnectParameters uses those two values as starting values. Edits to the
 * test-signal inputs are resent to the manager only while a tuning run is active.
 */
using System;
using System.Windows;
using CommonNetLib.Controls.ChartCtrl.SequenceRecorderDataAcquisition;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;


namespace ObdeVik.Controls.Dashboards.RegulationTuning.Pages
{
    public class DesignPositionControlPageViewModel : PageViewModelBase
    {

        #region Constants

        /// <summary>
        /// Scales the drive's main sensor resolution into the default second target position, so a
        /// resolution of 4096 gives a position two of 40960.
        /// </summary>
        private const double _mainSensorResolutionMultiplier = 10.0;
        private const double _positionOneValueDefault = 0;
        /// <summary>
        /// Position two keeps this value when the main sensor resolution parameter cannot be found
        /// in the parameter dictionary.
        /// </summary>
        private const double _positionTwoValueDefault = 1000;

        #endregion

        #region Members

        /// <summary>
        /// Starts at the default and is replaced by the scaled sensor resolution or by the value
        /// the editor last held.
        /// </summary>
        private double _positionTwoValue = _positionTwoValueDefault;

        #endregion

        #region Constructors

        public DesignPositionControlPageViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            SetHelpId(48, 2, 0, 0);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Each editor getter creates its view model on first access and returns that same instance
        /// afterwards. InitControls, ConnectParameters and InitTestSignal all rely on reaching one
        /// shared instance per parameter.
        /// </summary>
        public ParameterEditViewModel Inertia
        {
            get { return _inertia ?? (_inertia = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel Friction
        {
            get { return _friction ?? (_friction = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel Bandwith
        {
            get { return _bandwith ?? (_bandwith = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel Damping
        {
            get { return _damping ?? (_damping = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel ResetTime
        {
            get { return _resetTime ?? (_resetTime = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel PositionActual
        {
            get { return _positionActual ?? (_positionActual = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel PositionOne
        {
            get { return _positionOne ?? (_positionOne = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel PositionTwo
        {
            get { return _positionTwo ?? (_positionTwo = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel Velocity
        {
            get { return _velocity ?? (_velocity = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel Acceleration
        {
            get { return _acceleration ?? (_acceleration = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel Deceleration
        {
            get { return _deceleration ?? (_deceleration = new ParameterEditViewModel()); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The command can always execute and calls OnHomeCommand on the calling thread, so it
        /// returns only after the homing polls finish.
        /// </summary>
        public System.Windows.Input.ICommand HomeCommand
        {
            get { return _homeCommand ?? (_homeCommand = new DelegateCommand(OnHomeCommand, () => true)); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the page title from the resource dictionary through the base Init, then builds the
        /// charts and editor event handlers.
        /// </summary>
        public override void InitialInit()
        {
            base.Init(ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelDesignPositionControl] as string);
            InitControls();
        }

        protected override void InitInitialValues()
        {
            // Runs its body at most once, and only when both the axis and the parameter dictionary
            // exist. If either is null, InitialValuesInit stays false and a later call can try
            // again.
            if (!InitialValuesInit && DtmAxis != null && ParameterDictionary != null)
            {
                // Resets both targets to their defaults before the drive lookup, so a missing
                // resolution parameter still leaves known values.
                _positionOneValue = _positionOneValueDefault;
                _positionTwoValue = _positionTwoValueDefault;

                DcsElvetraDrive dcsElvetraDrive = DtmAxis.DcsElvetraDrive;
                ParameterEntryProxy parameterEntryProxy = ParameterDictionary.SearchParameter(dcsElvetraDrive.MainSensorResolution.Index, dcsElvetraDrive.MainSensorResolution.SubIndex);

                if (parameterEntryProxy != null)
                {
                    // Reads the resolution from the drive online before GetValue, so the value
                    // comes from the device rather than only from the dictionary.
                    DtmAxis.ReadParameter(parameterEntryProxy, ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Online);
                    double mainSensorResolution = 0;
                    string unit = string.Empty;
                    parameterEntryProxy.GetValue(ref mainSensorResolution, ref unit);
                    _positionTwoValue = mainSensorResolution * _mainSensorResolutionMultiplier;
                }

                InitialValuesInit = true;
            }
        }


        /// <summary>
        /// Y-axis trace settings for the demanded position, in milliseconds against increments,
        /// with no scaling and no decimals.
        /// </summary>
        readonly SequenceRecorderDataAcquisition.SAxisSettings _axisSettingsDemand = new SequenceRecorderDataAcquisition.SAxisSettings
        {
            _name = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPositionDemand] as string,
            _decimalPlacesXAxis = 0,
            _decimalPlacesYAxis = 0,
            _multiplierXAxis = 1,
            _multiplierYAxis = 1,
            _unitXAxis = "ms",
            _unitYAxis = "inc"
        };

        /// <summary>
        /// Same layout as the demand settings, for the measured position trace.
        /// </summary>
        readonly SequenceRecorderDataAcquisition.SAxisSettings _axisSettingsActual = new SequenceRecorderDataAcquisition.SAxisSettings
        {
            _name = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPositionActual] as string,
            _decimalPlacesXAxis = 0,
            _decimalPlacesYAxis = 0,
            _multiplierXAxis = 1,
            _multiplierYAxis = 1,
            _unitXAxis = "ms",
            _unitYAxis = "inc"
        };

        /// <summary>
        /// Same layout again for the position error trace, which has a chart of its own.
        /// </summary>
        readonly SequenceRecorderDataAcquisition.SAxisSettings _axisSettingsError = new SequenceRecorderDataAcquisition.SAxisSettings
        {
            _name = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPositionError] as string,
            _decimalPlacesXAxis = 0,
            _decimalPlacesYAxis = 0,
            _multiplierXAxis = 1,
            _multiplierYAxis = 1,
            _unitXAxis = "ms",
            _unitYAxis = "inc"
        };


        /// <summary>
        /// Builds both chart descriptions before DataAcquisition.InitPlotModels is called, then
        /// sets up the editors.
        /// </summary>
        private void InitControls()
        {

            SequenceRecorderDataAcquisition.SPlotModel plotModelDescription = new SequenceRecorderDataAcquisition.SPlotModel
            {
                _plotModel = new CommonNetLib.ChartCtrl.PlotModel(),
                _plotModelType = SequenceRecorderDataAcquisition.PlotModelTypes.ActualDemandPlotModel,
                _plotModelTypeName = @"ActualDemandPlotModel"
            };

            // The actual trace is added before the demand trace, so it is the first axis setting
            // of the combined chart.
            plotModelDescription._axisSettings.Add(_axisSettingsActual);
            plotModelDescription._axisSettings.Add(_axisSettingsDemand);

            ActualDemandPlotModelDescription = plotModelDescription;



            // The local is pointed at a new object here, so ActualDemandPlotModelDescription keeps
            // the first description unchanged.
            plotModelDescription = new SequenceRecorderDataAcquisition.SPlotModel
            {
                _plotModel = new CommonNetLib.ChartCtrl.PlotModel(),
                _plotModelType = SequenceRecorderDataAcquisition.PlotModelTypes.ErrorPlotModel,
                _plotModelTypeName = @"ErrorPlotModel"
            };

            plotModelDescription._axisSettings.Add(_axisSettingsError);

            ErrorPlotModelDescription = plotModelDescription;

            DataAcquisition.InitPlotModels();



            // Only the two targets and the three motion profile editors subscribe to value
            // changes, because these five are the inputs that InitTestSignal sends. The other
            // editors only hide their labels.
            PositionOne.ShowLabel = false;
            PositionOne.ModelDataUpdated += OnParameterValueChanged;

            PositionTwo.ShowLabel = false;
            PositionTwo.ModelDataUpdated += OnParameterValueChanged;

            Inertia.ShowLabel = false;
            Friction.ShowLabel = false;
            Bandwith.ShowLabel = false;
            Damping.ShowLabel = false;
            ResetTime.ShowLabel = false;
            PositionActual.ShowLabel = false;

            Velocity.ShowLabel = false;
            Velocity.ModelDataUpdated += OnParameterValueChanged;
            Acceleration.ShowLabel = false;
            Acceleration.ModelDataUpdated += OnParameterValueChanged;
            Deceleration.ShowLabel = false;
            Deceleration.ModelDataUpdated += OnParameterValueChanged;
        }

        #region Init

        /// <summary>
        /// Binds the editors in a fixed order. Each step runs only if every earlier one succeeded,
        /// so the first failure leaves the rest unbound and returns false. Both position editors
        /// bind the same TargetPosition object, each with its own starting value.
        /// </summary>
        protected override bool ConnectParameters()
        {
            DcsElvetraDrive dcsElvetraDrive = DtmAxis.DcsElvetraDrive;
            DcsCanOpenDrive dcsCanOpenDrive = DtmAxis.DcsCanOpenDrive;

            // The two position editors start from the stored page values, while every other editor
            // is bound with 0 and the true flag.
            bool connected = AddParameter(PositionOne, dcsCanOpenDrive.TargetPosition, _positionOneValue, false);

            if (connected)
            {
                connected = AddParameter(PositionTwo, dcsCanOpenDrive.TargetPosition, _positionTwoValue, false);
            }

            if (connected)
            {
                connected = AddParameter(Inertia, dcsElvetraDrive.Inertia, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(Friction, dcsElvetraDrive.Friction, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(Bandwith, dcsElvetraDrive.PositionBandWidth, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(Damping, dcsElvetraDrive.PositionDamping, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(ResetTime, dcsElvetraDrive.PositionResetTime, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(PositionActual, dcsCanOpenDrive.PositionActualValue, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(Velocity, dcsCanOpenDrive.ProfileVelocity, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(Acceleration, dcsCanOpenDrive.ProfileAcceleration, 0, true);
            }

            if (connected)
            {
                connected = AddParameter(Deceleration, dcsCanOpenDrive.ProfileDeceleration, 0, true);
            }

            if (connected)
            {
                // The base connection and the spinner setup run only after all of this page's own
                // editors are bound.
                connected = base.ConnectParameters();
            }

            if (connected)
            {
                connected = InitSpinnerModes();
            }

            return connected;
        }

        /// <summary>
        /// Unlike ConnectParameters, this tries all five controller-gain editors even after a
        /// failure. It returns false if any one of them failed.
        /// </summary>
        private bool InitSpinnerModes()
        {
            bool connected = InitSpinnerMode(Inertia);

            if (!InitSpinnerMode(Friction))
            {
                connected = false;
            }

            if (!InitSpinnerMode(Bandwith))
            {
                connected = false;
            }

            if (!InitSpinnerMode(Damping))
            {
                connected = false;
            }

            if (!InitSpinnerMode(ResetTime))
            {
                connected = false;
            }

            return connected;
        }

        #endregion

        /// <summary>
        /// Does nothing while no tuning is active, so edits made while idle are not sent. Otherwise
        /// it passes both targets, velocity, acceleration and deceleration as integers to the
        /// active run.
        /// </summary>
        private void InitTestSignal()
        {
            if (ActiveTuningGuid != Guid.Empty)
            {
                DtmAxis.RegulationTuningManager.InitTestSignal(ActiveTuningGuid, PositionOne.IntValue, PositionTwo.IntValue,
                    Velocity.IntValue, Acceleration.IntValue, Deceleration.IntValue);
            }
        }

        /// <summary>
        /// In the Stopped state this button starts auto tuning. In any other state it stops the
        /// tuning.
        /// </summary>
        protected override void OnAutoTuneCommand()
        {
            if (State == ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy.RegulationTuningManagerState.Stopped)
            {
                if (MessageBoxResult.Yes == ShowMovementWarning())
                {
                    base.OnAutoTuneCommand();

                    // If the tuning manager cannot be locked for the auto-tuning id, no further
                    // steps run and the page stays in its idle layout.
                    if (DtmAxis.RegulationTuningManager.Lock(AutoTuningGuid))
                    {
                        // Communication is suspended and the axis is homed synchronously before
                        // any tuning setup, so the run starts from the homed position.
                        SuspendCommunication();



                        OnHomeCommand();

                        AutoTuneButtonLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelStopTuning] as string;
                        EnableManualButton = false;
                        EnableAutoButton = false;
                        // The state handler is attached before StartTuning, so state changes
                        // raised by starting the run reach this page.
                        DtmAxis.RegulationTuningManager.StateChange += OnRegulationTuningManagerStateChange;
                        // Must be set before InitTestSignal, which returns without effect while
                        // ActiveTuningGuid is empty.
                        ActiveTuningGuid = AutoTuningGuid;
                        DtmAxis.RegulationTuningManager.ResetRegulationTuning(AutoTuningGuid);
                        DtmAxis.RegulationTuningManager.SetTuningControl(AutoTuningGuid, ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy.TuningControl.Position);
                        InitTestSignal();
                        DtmAxis.RegulationTuningManager.StartTuning(AutoTuningGuid, ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy.TuningType.AutoVerify);


                        TuningInProgressLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelTuningInProgress] as string;
                    }
                }
            }
            else
            {
                // Any state other than Stopped makes this button a stop request for the
                // auto-tuning run.
                DtmAxis.RegulationTuningManager.StopTuning(AutoTuningGuid);
            }
        }

        /// <summary>
        /// Follows the same lock, suspend, configure and start sequence as auto tuning, but under
        /// the manual tuning id. It does not home the axis or set the in-progress label, and in any
        /// state other than Stopped it stops the manual run.
        /// </summary>
        protected override void OnTestSignalCommand()
        {
            if (State == ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy.RegulationTuningManagerState.Stopped)
            {
                if (MessageBoxResult.Yes == ShowMovementWarning())
                {
                    base.OnAutoTuneCommand();


                    if (DtmAxis.RegulationTuningManager.Lock(ManualTuningGuid))
                    {
                        SuspendCommunication();

                        TestSignalButtonLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelStopTestSignal] as string;
                        EnableManualButton = false;
                        EnableAutoButton = false;
                        DtmAxis.RegulationTuningManager.StateChange += OnRegulationTuningManagerStateChange;
                        ActiveTuningGuid = ManualTuningGuid;
                        DtmAxis.RegulationTuningManager.ResetRegulationTuning(ManualTuningGuid);
                        DtmAxis.RegulationTuningManager.SetTuningControl(ManualTuningGuid, ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy.TuningControl.Position);
                        InitTestSignal();
                        DtmAxis.RegulationTuningManager.StartTuning(ManualTuningGuid, ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy.TuningType.Manual);
                    }
                }
            }
            else
            {
                DtmAxis.RegulationTuningManager.StopTuning(ManualTuningGuid);
            }
        }

        /// <summary>
        /// Homes the axis at its actual position. It first saves the operation mode and the homing
        /// parameters, then zeroes the offset and home position. After homing it restores the mode,
        /// writes the homing-method entry back and restores the saved homing parameters.
        /// </summary>
        private void OnHomeCommand()
        {
            if (DtmAxis != null)
            {
                ManagedProxy.DtmAxis.Definitions.Cia402OperationMode cia402OperationMode = ManagedProxy.DtmAxis.Definitions.Cia402OperationMode.Unknown;
                ParameterEntryProxy parameterEntryProxy = ParameterDictionary.SearchParameter(DtmAxis.DcsCanOpenDrive.HomingMethod.Index, DtmAxis.DcsCanOpenDrive.HomingMethod.SubIndex);
                uint homingAcceleration = 0;
                uint speedSwitch = 0;
                uint speedIndex = 0;
                int homeOffset = 0;
                ushort currentThreshold = 0;
                int homePosition = 0;

                DtmAxis.GetOperationMode(ref cia402OperationMode);
                // The homing-method entry read online here is written back online after the drive
                // is disabled, but only when the switch to homing mode and the enable request both
                // succeeded.
                DtmAxis.ReadParameter(parameterEntryProxy, ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Online);
                DtmAxis.GetHomingParameter(ref homingAcceleration, ref speedSwitch, ref speedIndex, ref homeOffset, ref currentThreshold, ref homePosition);
                // The home offset and the home position are passed as zero
                // for this homing run. The values read just above are kept in locals so that they
                // can be written back after homing.
                DtmAxis.SetHomingParameter(homingAcceleration, speedSwitch, speedIndex, 0, currentThreshold, 0);

                // If the switch to homing mode fails, the drive is not enabled or disabled and the
                // old mode is not set again. Only the homing parameters are restored below.
                if (DtmAxis.SetOperationMode(ManagedProxy.DtmAxis.Definitions.Cia402OperationMode.HomingMode))
                {
                    DcsCanOpenDrive dcsCanOpenDrive = DtmAxis.DcsCanOpenDrive;
                    ManagedProxy.DtmAxis.Definitions.Cia402DeviceState deviceState = ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Unknown;

                    if (DtmAxis.SetDeviceState(ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Enabled))
                    {
                        // Polls every 100 ms, with no timeout, until the drive reports Enabled or
                        // Fault. If it never reaches either state, this call blocks the calling
                        // thread.
                        do
                        {
                            System.Threading.Thread.Sleep(100);
                            DtmAxis.GetDeviceState(ref deviceState);
                        } while (deviceState != ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Enabled && deviceState != ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Fault);

                        // A drive that ends in Fault leaves success false, so FindHome and the
                        // status-word wait are skipped.
                        bool success = (deviceState == ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Enabled);

                        if (success)
                        {
                            success = DtmAxis.FindHome(ManagedProxy.DtmAxis.Definitions.Cia402HomingMethod.ActualPosition);
                        }

                        ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy viewConnectedParameter;
                        // The status-word wait runs only when FindHome succeeded and the status
                        // word could be connected. Otherwise the code goes straight to disabling
                        // the drive.
                        if (success && DtmAxis.ConnectParameter(dcsCanOpenDrive.StatusWord.Index, dcsCanOpenDrive.StatusWord.SubIndex, out viewConnectedParameter))
                        {
                            long value = 0;
                            string unit = string.Empty;

                            do
                            {
                                System.Threading.Thread.Sleep(100);
                                success = viewConnectedParameter.GetValue(ref value, ref unit);
                                DtmAxis.GetDeviceState(ref deviceState);
                            }
                            // Polls the status word every 100 ms until bit 10 (mask 1024) is set.
                            // The loop also ends when a read fails. deviceState is refreshed
                            // inside this loop, so it also ends when the drive reports Fault.
                            while (success && ((value & 1024L) == 0)
                            && (deviceState != ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Fault));
                        }


                        // The drive is disabled, the homing entry written back and the previous
                        // operation mode restored whether or not homing succeeded.
                        DtmAxis.SetDeviceState(ManagedProxy.DtmAxis.Definitions.Cia402DeviceState.Disabled);
                        DtmAxis.WriteParameter(parameterEntryProxy, ManagedProxy.ParameterViewConnectionManager.Definitions.WriteAccessMode.Online);
                        DtmAxis.SetOperationMode(cia402OperationMode);
                    }
                }

                // Runs on every path once the axis exists, putting back the home offset and home
                // position that were zeroed for the homing run.
                DtmAxis.SetHomingParameter(homingAcceleration, speedSwitch, speedIndex, homeOffset, currentThreshold, homePosition);
            }
        }
        /// <summary>
        /// Any of the five subscribed editors changing resends all five test-signal values to the
        /// active run.
        /// </summary>
        private void OnParameterValueChanged(object sender, GenericEventArgs<CommonNetLib.MvvmFramework.ViewModels.ViewModelBase> e)
        {
            InitTestSignal();
        }


        #endregion

        /// <summary>
        /// Copies the editors' current target positions into the page fields, which
        /// ConnectParameters uses as starting values on the next connection. An editor without a
        /// model leaves its field unchanged.
        /// </summary>
        protected override void StoreParameterValues()
        {
            string unit = string.Empty;
            if (PositionOne.Model != null)
            {
                PositionOne.Model.GetValue(ref _positionOneValue, ref unit);
            }

            if (PositionTwo.Model != null)
            {
                PositionTwo.Model.GetValue(ref _positionTwoValue, ref unit);
            }
        }

        #region Members

        /// <summary>
        /// Backing fields for the lazily created editors above. Each stays null until its property
        /// is first read.
        /// </summary>
        private ParameterEditViewModel _inertia;
        private ParameterEditViewModel _friction;
        private ParameterEditViewModel _bandwith;
        private ParameterEditViewModel _damping;
        private ParameterEditViewModel _resetTime;
        private ParameterEditViewModel _positionActual;
        private ParameterEditViewModel _positionOne;
        private ParameterEditViewModel _positionTwo;
        private ParameterEditViewModel _velocity;
        private ParameterEditViewModel _acceleration;
        private ParameterEditViewModel _deceleration;
        /// <summary>
        /// Has no initializer, so it starts at 0, the same as the position one default. It is then
        /// set by InitInitialValues and StoreParameterValues.
        /// </summary>
        private double _positionOneValue;
        private System.Windows.Input.ICommand _homeCommand;

        #endregion
    }
}
