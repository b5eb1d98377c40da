/*
 * Wizard page view model for tuning the current loop. It binds six parameter editors to drive
 * parameters, plots actual against demand current, and starts or stops auto-verify and manual runs
 * through the regulation tuning manager. InitialInit sets the page title, builds the plot
 * description and hooks the period and amplitude editors; ConnectParameters then attaches each
 * editor to its drive parameter. Period and amplitude form the test signal: their raw values go to
 * the manager just before a run starts, and again whenever either editor changes during a run.
 * StoreParameterValues saves their current values into fields, and those fields are the values
 * passed when the parameters are connected again.
 */
using System;
using System.Windows;
using CommonNetLib.Common;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.RegulationTuningManager;
using CommonNetLib.ChartCtrl;
using CommonNetLib.CommunicationModel.Definitions;
using ObdeVik.Themes;
using SequenceRecorderDataAcquisition = CommonNetLib.Controls.ChartCtrl.SequenceRecorderDataAcquisition.SequenceRecorderDataAcquisition;


namespace ObdeVik.Controls.Dashboards.RegulationTuning.Pages
{
    public class DesignCurrentControlPageViewModel : PageViewModelBase
    {
        #region Members

        private ParameterEditViewModel _pGain;
        private ParameterEditViewModel _iGain;
        private ParameterEditViewModel _feedForward;
        private ParameterEditViewModel _amplitudePeak;
        private ParameterEditViewModel _period;
        private ParameterEditViewModel _offset;
        /// <summary>
        /// Start values handed to AddParameter for the amplitude and period editors;
        /// StoreParameterValues overwrites them with the editors' current values.
        /// </summary>
        private double _amplitudePeakValue = 50;
        private double _periodValue = 1.0;

        /// <summary>
        /// Demand trace axes: raw x values are scaled by 0.01 and shown in ms with two decimals, so
        /// a raw x of 250 reads 2.50 ms; y is shown in mA unscaled with no decimals.
        /// </summary>
        private readonly SequenceRecorderDataAcquisition.SAxisSettings _axisSettingsDemand = new SequenceRecorderDataAcquisition.SAxisSettings
        {
            _name = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCurrentDemand],
            _decimalPlacesXAxis = 2,
            _decimalPlacesYAxis = 0,
            _multiplierXAxis = 0.01,
            _multiplierYAxis = 1.0,
            _unitXAxis = "ms",
            _unitYAxis = "mA",
        };

        /// <summary>
        /// Same scaling as the demand axes, so both traces share one time and current scale.
        /// </summary>
        private readonly SequenceRecorderDataAcquisition.SAxisSettings _axisSettingsActual = new SequenceRecorderDataAcquisition.SAxisSettings
        {
            _name = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCurrentActual],
            _decimalPlacesXAxis = 2,
            _decimalPlacesYAxis = 0,
            _multiplierXAxis = 0.01,
            _multiplierYAxis = 1.0,
            _unitXAxis = "ms",
            _unitYAxis = "mA",
        };

        #endregion

        #region Init

        public DesignCurrentControlPageViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            SetHelpId(48, 2, 0, 0);
        }

        #region Common Properties

        /// <summary>
        /// Each editor property creates its view model on first read and returns that same instance
        /// afterwards, so the handlers added in InitControls and the parameters added in
        /// ConnectParameters land on one object.
        /// </summary>
        public ParameterEditViewModel PGain
        {
            get
            {
                return _pGain ?? (_pGain = new ParameterEditViewModel());
            }
        }

        public ParameterEditViewModel IGain
        {
            get
            {
                return _iGain ?? (_iGain = new ParameterEditViewModel());
            }
        }

        public ParameterEditViewModel FeedForward
        {
            get
            {
                return _feedForward ?? (_feedForward = new ParameterEditViewModel());
            }
        }

        public ParameterEditViewModel AmplitudePeak
        {
            get
            {
                return _amplitudePeak ?? (_amplitudePeak = new ParameterEditViewModel());
            }
        }

        public ParameterEditViewModel Period
        {
            get
            {
                return _period ?? (_period = new ParameterEditViewModel());
            }
        }

        public ParameterEditViewModel Offset
        {
            get
            {
                return _offset ?? (_offset = new ParameterEditViewModel());
            }
        }
        #endregion


        #endregion

        #region InitControls

        public override void InitialInit()
        {
            // The title is set through base.Init before the plot and editors are prepared.
            base.Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelDesignCurrentControl]);

            InitControls();
        }


        private void InitControls()
        {
            // The actual axes are listed before the demand axes, and
            // DataAcquisition.InitPlotModels is called only after this description is assigned.
            ActualDemandPlotModelDescription = new SequenceRecorderDataAcquisition.SPlotModel
            {
                _plotModel = new PlotModel(),
                _plotModelType = SequenceRecorderDataAcquisition.PlotModelTypes.TwoDimension,
                _plotModelTypeName = @"ActualDemandPlotModel",
                _axisSettings =
                {
                    _axisSettingsActual,
                    _axisSettingsDemand,
                }
            };

            DataAcquisition.InitPlotModels();

            Period.ShowLabel = false;
            // Only period and amplitude subscribe, because InitTestSignal reads only these two; a
            // change in either resends the test signal to an active run.
            Period.ModelDataUpdated += OnParameterValueChanged;

            AmplitudePeak.ShowLabel = false;
            AmplitudePeak.ModelDataUpdated += OnParameterValueChanged;

            Offset.ShowLabel = false;
            PGain.ShowLabel = false;
            IGain.ShowLabel = false;
            FeedForward.ShowLabel = false;

        }

        /// <summary>
        /// Connects the editors in a fixed order and stops at the first failure: once a step
        /// returns false, the later AddParameter calls, base.ConnectParameters and InitSpinnerModes
        /// are skipped and false is returned.
        /// </summary>
        protected override bool ConnectParameters()
        {
            // Offset is taken from the CANopen drive set. Every other parameter comes from the
            // Elvetra set.
            var dcs = DtmAxis.DcsElvetraDrive;
            var dcsCanOpen = DtmAxis.DcsCanOpenDrive;

            // Period and amplitude start from the stored field values with false as the last
            // argument; the other four start from 0.0 with true.
            var success = AddParameter(Period, dcs.TorquePulsePulseWidth1, _periodValue, false);

            if (success)
            {
                success = AddParameter(AmplitudePeak, dcs.TorquePulseTargetTorque1, _amplitudePeakValue, false);
            }

            if (success)
            {
                success = AddParameter(Offset, dcsCanOpen.TorqueOffset, 0.0, true);
            }

            if (success)
            {
                success = AddParameter(PGain, dcs.CurrentPGain, 0.0, true);
            }

            if (success)
            {
                success = AddParameter(IGain, dcs.CurrentIGain, 0.0, true);
            }

            if (success)
            {
                success = AddParameter(FeedForward, dcs.CurrentFFGain, 0.0, true);
            }


            if (success)
            {
                success = base.ConnectParameters();
            }

            if (success)
            {
                success = InitSpinnerModes();
            }

            return success;
        }

        /// <summary>
        /// Unlike ConnectParameters, this tries all three editors even after a failure, and it
        /// returns false if any of them fails.
        /// </summary>
        private bool InitSpinnerModes()
        {
            var success = InitSpinnerMode(PGain);
           
            if (!InitSpinnerMode(IGain))
            {
                success = false;
            }
            
            if (!InitSpinnerMode(FeedForward))
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Does nothing while no run is active, that is while ActiveTuningGuid is empty. Otherwise
        /// it reads the raw pulse width and target torque and passes both to the manager under the
        /// active run's id.
        /// </summary>
        private void InitTestSignal()
        {
            if (ActiveTuningGuid != Guid.Empty)
            {
                long pulseWidth = 0;
                long targetTorque = 0;
                Period.Model.GetRawValue(ref pulseWidth);
                AmplitudePeak.Model.GetRawValue(ref targetTorque);
                DtmAxis.RegulationTuningManager.InitTestSignal(ActiveTuningGuid, pulseWidth, targetTorque);
            }
        }

        #endregion

        #region OnAutoCommand

        protected override void OnAutoTuneCommand()
        {
            // A new run starts only when State is Stopped. In any other state the same button stops
            // the auto run.
            if (State == RegulationTuningManagerProxy.RegulationTuningManagerState.Stopped)
            {
                if (MessageBoxResult.Yes == ShowMovementWarning())
                {
                    // The base command runs before the lock is tried, so it runs even when Lock
                    // fails.
                    base.OnAutoTuneCommand();

                    // If the lock for the auto id fails, labels, buttons and subscriptions stay as
                    // they were and no run starts.
                    if (DtmAxis.RegulationTuningManager.Lock(AutoTuningGuid))
                    {
                        SuspendCommunication();

                        AutoTuneButtonLabel = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelStopTuning];
                        EnableManualButton = false;
                        EnableAutoButton = false;

                        // From here on, manager state changes reach
                        // OnRegulationTuningManagerStateChange.
                        DtmAxis.RegulationTuningManager.StateChange += OnRegulationTuningManagerStateChange;

                        // ActiveTuningGuid must be set before InitTestSignal, which returns early
                        // while it is empty. Reset and tuning control are set before the signal
                        // values are sent and the run is started.
                        ActiveTuningGuid = AutoTuningGuid;
                        DtmAxis.RegulationTuningManager.ResetRegulationTuning(AutoTuningGuid);
                        DtmAxis.RegulationTuningManager.SetTuningControl(AutoTuningGuid, RegulationTuningManagerProxy.TuningControl.Current);
                        InitTestSignal();
                        DtmAxis.RegulationTuningManager.StartTuning(AutoTuningGuid, RegulationTuningManagerProxy.TuningType.AutoVerify);

                        TuningInProgressLabel = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelTuningInProgress];
                    }
                }
            }
            else
            {
                // Stops the run under the auto id.
                DtmAxis.RegulationTuningManager.StopTuning(AutoTuningGuid);
            }

        }

        #endregion

        #region OnManualCommand

        protected override void OnTestSignalCommand()
        {
            // A new test signal starts only when State is Stopped. Otherwise the button stops the
            // manual run.
            if (State == RegulationTuningManagerProxy.RegulationTuningManagerState.Stopped)
            {
                if (MessageBoxResult.Yes == ShowMovementWarning())
                {
                    base.OnAutoTuneCommand();

                    // Follows the auto command's sequence, but uses ManualTuningGuid and
                    // TuningType.Manual and sets no in-progress label.
                    if (DtmAxis.RegulationTuningManager.Lock(ManualTuningGuid))
                    {
                        SuspendCommunication();

                        TestSignalButtonLabel = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelStopTestSignal];
                        EnableManualButton = false;
                        EnableAutoButton = false;

                        DtmAxis.RegulationTuningManager.StateChange += OnRegulationTuningManagerStateChange;

                        ActiveTuningGuid = ManualTuningGuid;
                        DtmAxis.RegulationTuningManager.ResetRegulationTuning(ManualTuningGuid);
                        DtmAxis.RegulationTuningManager.SetTuningControl(ManualTuningGuid, RegulationTuningManagerProxy.TuningControl.Current);
                        InitTestSignal();
                        DtmAxis.RegulationTuningManager.StartTuning(ManualTuningGuid, RegulationTuningManagerProxy.TuningType.Manual);
                    }
                }
            }
            else
            {
                DtmAxis.RegulationTuningManager.StopTuning(ManualTuningGuid);
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Raised by model updates from the period or amplitude editor; sends the new signal to an
        /// active run, or does nothing when none is active.
        /// </summary>
        void OnParameterValueChanged(object sender, GenericEventArgs<ViewModelBase> e)
        {
            InitTestSignal();
        }

        #region StoreParameterValues

        /// <summary>
        /// Copies the current amplitude and period into the fields used as start values in
        /// ConnectParameters and discards the unit; an editor without a model leaves its field
        /// unchanged.
        /// </summary>
        protected override void StoreParameterValues()
        {
            var unit = "";
            if(AmplitudePeak.Model != null)
            {
                AmplitudePeak.Model.GetValue(ref _amplitudePeakValue, ref unit);
            }
            if(Period.Model != null)
            {
                Period.Model.GetValue(ref _periodValue, ref unit);
            }
        }

        #endregion

        #endregion


    }
}
