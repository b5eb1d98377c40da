/*
 * Drives one profile-position move on an axis from a panel. The user's target value, relative or
 * absolute, goes to a target sequence manager as a sequence with a single target, using the
 * acceleration, deceleration, velocity and profile type held by the details sub view model.
 * Initialize in minimized mode must run first: it takes the sequence manager from the axis proxy
 * and connects the target-position parameter behind the target field. While a sequence runs,
 * changes to that parameter are forwarded as a changed target, and a Stopped state from the
 * manager unlocks it and clears the running flag. The homing button works through the axis proxy
 * directly, while move-to-home is a move to absolute position 0.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommonNetLib;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.MessageBoxCtrl;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.TargetSequenceManager.Events;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.Controls;
using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.Classes;
using ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget;
using ObdeVik.Themes;

namespace ObdeVik.Controls.CommanderPanel.Views.SingleTarget {
    internal class PositionProfileViewModel : SingleTargetProfileViewModel {
        public PositionProfileViewModel(UiElementViewModel parent)
            : base(parent, "PositionProfileViewModel") {
            TargetViewModel.ShowLabel = false;

            // Both sub view models are created once, with this instance as parent; their proxy and
            // guid are filled in later by Initialize in minimized mode.
            _detailsViewModel = new PositionProfileDetailsViewModel(this);
            _infoViewModel = new PositionProfileInfoViewModel(this);
        }

        #region Fields

        /// <summary>
        /// Starts true, so a new panel moves relative to the current position until the view
        /// changes it; OnButtonMoveToTargetClicked passes the inverse to MoveToPosition as its
        /// absolute flag.
        /// </summary>
        private bool _isRelativeTarget = true;

        private ICommand _buttonMoveToTargetClickedCommand;
        private ICommand _buttonMoveToHomeClickedCommand;
        private ICommand _buttonDoHomingClickedCommand;

        /// <summary>
        /// -1 means no target belongs to a running sequence; MoveToPosition resets it before each
        /// start, and OnCustomTargetPositionModelChanged ignores parameter changes while it is -1.
        /// </summary>
        private int _targetId = -1;

        /// <summary>
        /// Null until InitTargetConnection succeeds; CurrentCustomTargetPosition and Show both test
        /// for that before using it.
        /// </summary>
        private CustomParameterModel _customTargetPositionModel;

        /// <summary>
        /// Assigned only in Initialize for the minimized mode, so that call must come before any
        /// move; the catch block and the state handler are the only places that test it for null.
        /// </summary>
        private TargetSequenceManagerProxy _sequenceManager;
        private bool _sequenceRunning;

        private readonly PositionProfileDetailsViewModel _detailsViewModel;
        private readonly PositionProfileInfoViewModel _infoViewModel;

        #endregion

        #region Properties


        public int TargetId {
            get { return _targetId; }
            protected set { _targetId = value; }
        }

        public bool IsRelativeTarget {
            get { return _isRelativeTarget; }
            set {
                _isRelativeTarget = value;
                OnPropertyChanged("IsRelativeTarget");
            }
        }

        /// <summary>
        /// Returns 0 while no parameter is connected; the unit read alongside the value is dropped.
        /// </summary>
        public long CurrentCustomTargetPosition {
            get {
                Int64 value = 0;
                String unit = string.Empty;
                if ( _customTargetPositionModel != null ) {
                    _customTargetPositionModel.GetValue(ref value, ref unit);
                }
                return value;
            }
        }

        public Boolean IsSequenceRunning {
            get { return _sequenceRunning; }
            set {
                _sequenceRunning = value;
                OnPropertyChanged("IsSequenceRunning");
            }
        }

        #endregion

        #region Commands


        /// <summary>
        /// Each command is built on first access and then cached; its can-execute delegate always
        /// returns true, so the buttons stay enabled even while a sequence runs.
        /// </summary>
        public ICommand ButtonDoHomingClickedCommand {
            get { return _buttonDoHomingClickedCommand ?? ( _buttonDoHomingClickedCommand = new DelegateCommand(OnButtonDoHomingClicked, () => true) ); }
        }

        public ICommand ButtonMoveToHomeClickedCommand {
            get { return _buttonMoveToHomeClickedCommand ?? ( _buttonMoveToHomeClickedCommand = new DelegateCommand(OnButtonMoveToHomeClicked, () => true) ); }
        }

        public ICommand ButtonMoveToTargetClickedCommand {
            get { return _buttonMoveToTargetClickedCommand ?? ( _buttonMoveToTargetClickedCommand = new DelegateCommand(OnButtonMoveToTargetClicked, () => true) ); }
        }

        #endregion

        #region sub view models

        public PositionProfileDetailsViewModel DetailsViewModel  {
            get { return _detailsViewModel; }
        }

        public PositionProfileInfoViewModel InfoViewModel {
            get { return _infoViewModel; }
        }

        #endregion

        #region Properties from ResourceKeys

        /// <summary>
        /// Read from the resource dictionary on each access and used as the failure text by both
        /// the homing and the move commands.
        /// </summary>
        protected String LabelFailedMoveToPosition {
            get { return (String)ResourceDictionary[ResourceKeys.LabelFailedMoveToPositionKey]; }
        }

        #endregion

        #region CustomModel

        /// <summary>
        /// Forwards a new target-position value only when a target id is set and a sequence started
        /// here is running; the profile settings are read fresh from DetailsViewModel. If the
        /// manager rejects the change, the whole sequence is stopped instead of continuing toward
        /// the old target.
        /// </summary>
        private void OnCustomTargetPositionModelChanged(object sender, CommonNetLib.Common.GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel> args) {
            if ( TargetId != -1 && args.Parameter != null ) {
                Int64 targetPosition = 0;
                String unit = string.Empty;

                if ( args.Parameter != null && IsSequenceRunning ) {
                    if ( args.Parameter.GetValue(ref targetPosition, ref unit) ) {
                        Int64 acceleration = DetailsViewModel.ProfileAcceleration;
                        Int64 deceleration = DetailsViewModel.ProfileDeceleration;
                        Int64 velocity = DetailsViewModel.ProfileVelocity;
                        Boolean relative = IsRelativeTarget;
                        Int64 type = DetailsViewModel.ProfileType;

                        // The trailing 0 is the same last argument that AddTarget receives in
                        // MoveToPosition.
                        bool flag = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid, TargetId, targetPosition, relative, type, velocity, acceleration, deceleration, 0);
                        if ( !flag ) {
                            _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                        }
                    }
                }
            }
        }
        
        #endregion

        #region CommandHandler

        /// <summary>
        /// Connects the homing-method object of the drive for a moment, reads its raw integer and
        /// casts it to Cia402HomingMethod. Returns false, leaving Unknown, when the connect or the
        /// read fails; a connected parameter is disconnected again even when the read fails.
        /// </summary>
        private Boolean GetCurrentHomingMethod(out Cia402HomingMethod homingMethod) {
            Boolean result = false;

            String unit = null;
            Int64 value = 0;

            DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;

            homingMethod = Cia402HomingMethod.Unknown;

            ViewConnectedParameterProxy connectedParameter;
            if ( (DtmAxisProxy != null) && DtmAxisProxy.ConnectParameter(dcs.HomingMethod.Index, dcs.HomingMethod.SubIndex, out connectedParameter) ) {
                if ( connectedParameter.GetValue(ref value, ref unit) ) {
                    homingMethod = (Cia402HomingMethod)( (int)value );
                    result = true;
                }
                DtmAxisProxy.DisconnectParameter(connectedParameter);
            }
            return result;
        }

        /// <summary>
        /// Homing needs the drive in homing mode: the current mode is read, switched only if
        /// needed, then the configured method is fetched and FindHome started. A failed FindHome or
        /// an exception shows a message; a failure to read or set the mode or to read the method
        /// returns without one.
        /// </summary>
        private void OnButtonDoHomingClicked() {
            try {
                Boolean ok = false;
                Cia402OperationMode curOperationMode = Cia402OperationMode.Unknown;
                if ( DtmAxisProxy.GetOperationMode(ref curOperationMode) ) {
                    // Short-circuit: SetOperationMode is called only when the drive is not already
                    // in homing mode.
                    ok = ( curOperationMode == Cia402OperationMode.HomingMode ) || DtmAxisProxy.SetOperationMode(Cia402OperationMode.HomingMode);
                    if ( ok ) {
                        Cia402HomingMethod homingMethod;
                        ok = GetCurrentHomingMethod(out homingMethod);
                        if ( ok ) {
                            ok = DtmAxisProxy.FindHome(homingMethod);
                            if ( !ok ) {
                                DaltelixMessageBox.Show(MessageType.Info, LabelFailedMoveToPosition);
                            }
                        }
                    }
                }
            }
            catch ( Exception ex ) {
                DaltelixMessageBox.Show(MessageType.Info, LabelFailedMoveToPosition, ex.Message);
            }
        }

        private void OnButtonMoveToHomeClicked() {
            MoveToPosition(0, true);            // always absolute home position
        }

        private void OnButtonMoveToTargetClicked() {
            // Inverted because MoveToPosition takes an absolute flag; with IsRelativeTarget true
            // and a field value of 500, the move goes 500 from the current position.
            bool absolute = !IsRelativeTarget;
            Int64 targetPosition = TargetViewModel.IntValue;
            MoveToPosition(targetPosition, absolute);
        }

        /// <summary>
        /// Runs one move as a sequence holding a single target: lock, attach the state handler,
        /// switch to profile position mode, declare one sequence, add the target with the profile
        /// values from DetailsViewModel, then start. A false result at any step skips the rest and
        /// unlocks the manager.
        /// </summary>
        private void MoveToPosition(Int64 targetPosition, bool absolute) {
            try {
                // Cleared first so the Changed handler ignores parameter updates until the new
                // target has been added.
                TargetId = -1;

                // The lock is taken before the state handler is attached; if any later step fails,
                // the lock is released below, but the handler stays attached until a Stopped state
                // arrives.
                Boolean ok = _sequenceManager.Lock(TargetSequenceManagerGuid);
                if ( ok ) {
                    _sequenceManager.StateChange += OnSequenceManagerStateChange;

                    ok = _sequenceManager.SetOperationMode(TargetSequenceManagerGuid, Cia402OperationMode.ProfilePositionMode);

                    if ( ok ) {
                        ok = _sequenceManager.SetNumberOfSequences(TargetSequenceManagerGuid, 1);
                        if ( ok ) {
                            Int64 acceleration = DetailsViewModel.ProfileAcceleration;
                            Int64 deceleration = DetailsViewModel.ProfileDeceleration;
                            Int64 velocity = DetailsViewModel.ProfileVelocity;
                            Boolean abs = absolute;
                            Int64 type = DetailsViewModel.ProfileType;

                            // The returned id is kept so later parameter changes can move this
                            // same target through ChangeTarget.
                            TargetId = _sequenceManager.AddTarget(TargetSequenceManagerGuid, targetPosition, abs, type, velocity, acceleration, deceleration, 0);

                            ok = _sequenceManager.StartSequence(TargetSequenceManagerGuid, false, false);
                            // Set from the start result, so the Changed handler forwards updates
                            // only once the sequence has actually started.
                            IsSequenceRunning = ok;
                        }
                    }
                    if ( !ok ) {
                        _sequenceManager.Unlock(TargetSequenceManagerGuid);
                    }
                }
            }
            catch ( Exception ex ) {
                // A step that throws after Lock leaves the lock and the state handler to release here.
                if ( _sequenceManager != null ) {
                    _sequenceManager.StateChange -= OnSequenceManagerStateChange;
                    _sequenceManager.Unlock(TargetSequenceManagerGuid);
                }
                DaltelixMessageBox.Show(MessageType.Info, LabelFailedMoveToPosition, ex.Message);
            }
        }

        /// <summary>
        /// Only Stopped ends a run: the lock is released, the handler detached so it does not pile up
        /// over repeated moves, and the running flag cleared.
        /// </summary>
        private void OnSequenceManagerStateChange(object sender, StateChangedEventArgs e) {
            if ( ( e.State == TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped ) && ( _sequenceManager != null ) ) {
                _sequenceManager.Unlock(TargetSequenceManagerGuid);
                _sequenceManager.StateChange -= OnSequenceManagerStateChange;

                // Put back to the same false setting that InitTargetConnection gives the model
                // when it creates it.
                _customTargetPositionModel.DoUpdateFromPrototype = false;

                IsSequenceRunning = false;
            }
        }

        #endregion

        #region UiElementState interface Methods

        /// <summary>
        /// The minimized mode wires proxies into the sub view models and connects the target parameter;
        /// other modes only re-initialize the sub view models. The info result is ignored in that
        /// case.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode) {
            Boolean result = false;

            if ( mode == UiElementInitializeMode.Minimized ) {
                if ( DtmAxisProxy != null ) {
                    // The only place the manager is assigned; without this branch, MoveToPosition
                    // has no manager to lock.
                    _sequenceManager = DtmAxisProxy.TargetSequenceManager;

                    DetailsViewModel.DtmAxisProxy = DtmAxisProxy;
                    DetailsViewModel.TargetSequenceManagerGuid = TargetSequenceManagerGuid;
                    // Details, then info, then the target connection; each runs only if the step
                    // before succeeded, so a failure leaves the later parts uninitialized.
                    result = DetailsViewModel.Initialize(mode);
                    if ( result ) {
                        InfoViewModel.DtmAxisProxy = DtmAxisProxy;
                        InfoViewModel.TargetSequenceManagerGuid = TargetSequenceManagerGuid;
                        result = InfoViewModel.Initialize(mode);
                    }
                    if ( result ) {
                        result = InitTargetConnection();
                    }
                }
            }
            else {
                result = DetailsViewModel.Initialize(mode);
                if ( result ) {
                    InfoViewModel.Initialize(mode);
                }
            }
            if ( result ) {
                // The base class is initialized last, and only when every step here succeeded.
                result = base.Initialize(mode);
            }

            return result;
        }

        /// <summary>
        /// Connects the target-position object of the drive and wraps it in a CustomParameterModel
        /// whose Changed event feeds OnCustomTargetPositionModelChanged. The model loads its data
        /// before the target field is bound to it, and the field loads its own afterwards. Returns
        /// false and leaves the model null when there is no proxy or the connect fails.
        /// </summary>
        private Boolean InitTargetConnection() {
            Boolean result = false;
            if ( DtmAxisProxy != null ) {
                DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;

                ViewConnectedParameterProxy connectedParameter;
                if ( DtmAxisProxy.ConnectParameter(dcs.TargetPosition.Index, dcs.TargetPosition.SubIndex, out connectedParameter) ) {
                    _customTargetPositionModel = new CustomParameterModel(connectedParameter) {DoUpdateFromPrototype = false};
                    _customTargetPositionModel.Changed += OnCustomTargetPositionModelChanged;

                    _customTargetPositionModel.InitModelData();
                    TargetViewModel.InitModel(_customTargetPositionModel);
                    TargetViewModel.InitModelData();
                    result = true;
                }
            }
            return result;
        }

        public override bool Release(UiElementInitializeMode mode) {
            // Hide runs first so the details auto-update is stopped before the base release.
            Hide();

            return base.Release(mode);
        }

        /// <summary>
        /// Reloads the target parameter and the details data on every show and starts the details
        /// auto-update, which Hide stops again; the sub view models are visible only in the
        /// maximized layout.
        /// </summary>
        public override bool Show() {
            Boolean result = base.Show();

            if ( TargetViewModel != null ) {
                // Percent-based spin steps are turned off for the target field on every show.
                TargetViewModel.UsePercentSpinDelta = false;
            }

            if ( _customTargetPositionModel != null ) {
                _customTargetPositionModel.InitModelData();
            }

            DetailsViewModel.StartAutoUpdate();
            DetailsViewModel.InitViewModelsData();

            if ( IsMaximized ) {
                DetailsViewModel.Show();
                InfoViewModel.Show();
            }
            else {
                DetailsViewModel.Hide();
                InfoViewModel.Hide();
            }

            return result;
        }

        public override bool Hide() {
            Boolean result = base.Hide();

            DetailsViewModel.StopAutoUpdate();

            // Sub view models are hidden only when maximized, matching Show, where only the
            // maximized layout displays them.
            if ( IsMaximized ) {
                DetailsViewModel.Hide();
                InfoViewModel.Hide();
            }

            return result;
        }

        #endregion
    }
}
