/*
 * Lets the user edit the profile velocity, acceleration, deceleration and profile type of a single
 * position target, and sends each change to the drive's target sequence manager. In the minimized
 * mode, Initialize connects the four drive parameters in a fixed order. Each one is wrapped in a
 * CustomParameterModel, whose Changed event goes to its own handler, and is bound to an edit or
 * combo view model. Each handler, and the target-type command as well, takes the target id,
 * position and relative flag from the parent PositionProfileViewModel and the remaining settings
 * from the models. It then calls ChangeTarget and stops the sequence if that call fails. Show
 * refreshes the models and views, while StartAutoUpdate and StopAutoUpdate act on all four
 * connections in order.
 */
using System;
using System.Windows.Input;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.CommanderPanel.Views.SingleTarget;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.TargetSequenceManager;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    internal class PositionProfileDetailsViewModel : SingleTargetProfileViewModelBase
    {
        #region private members

        /// <summary>
        /// The getters create these view models lazily. The constructor touches all four, so they
        /// exist from construction on, even before any connection.
        /// </summary>
        private ParameterEditViewModel _profileVelocityViewModel;
        private ParameterEditViewModel _profileAccelerationViewModel;
        private ParameterEditViewModel _profileDecelerationViewModel;
        private ParameterComboViewModel _profileTypeViewModel;

        /// <summary>
        /// The wrapper models are created only in a minimized Initialize, and only for parameters
        /// that connected. The value getters treat a missing model as 0.
        /// </summary>
        private CustomParameterModel _profileVelocityModel;
        private CustomParameterModel _profileAccelerationModel;
        private CustomParameterModel _profileDecelerationModel;
        private CustomParameterModel _profileTypeModel;

        /// <summary>
        /// Created on first access to TargetTypeClickedCommand and reused after that.
        /// </summary>
        private ICommand _targetTypeClickedCommand;

        /// <summary>
        /// Assigned only in a minimized Initialize with an axis proxy, before any Changed handler
        /// is attached. The handlers and OnTargetTypeClicked use it to change the target or stop
        /// the sequence.
        /// </summary>
        private TargetSequenceManagerProxy _sequenceManager;

        /// <summary>
        /// These are filled through the out parameters of ConnectParameter. The auto-update methods
        /// skip any that are null.
        /// </summary>
        private ViewConnectedParameterProxy _profileTypeConnection;
        private ViewConnectedParameterProxy _profileVelocityConnection;
        private ViewConnectedParameterProxy _profileAccelerationConnection;
        private ViewConnectedParameterProxy _profileDecelerationConnection;



        #endregion

        /// <summary>
        /// Priority is one above the parent's. Hiding the labels also creates all four view models
        /// through their lazy getters.
        /// </summary>
        public PositionProfileDetailsViewModel(UiElementViewModel parent)
            : base(parent, "PositionDetailsViewModel", parent.Priority + 1)
        {
            ProfileTypeViewModel.ShowLabel = false;
            ProfileVelocityViewModel.ShowLabel = false;
            ProfileAccelerationViewModel.ShowLabel = false;
            ProfileDecelerationViewModel.ShowLabel = false;

        }

        /// <summary>
        /// Reads the model's current value. Gives 0 while the model is missing, which is before a
        /// successful minimized Initialize or after that parameter failed to connect. The unit
        /// and the read's success flag are ignored.
        /// </summary>
        public long ProfileAcceleration
        {
            get
            {
                long value = 0;
                string unit = string.Empty;

                if (_profileAccelerationModel != null)
                {
                    _profileAccelerationModel.GetValue(ref value, ref unit);
                }

                return value;
            }
        }

        /// <summary>
        /// Works like ProfileAcceleration, but reads the deceleration model. It gives 0 while that
        /// model is missing, and the read result is ignored.
        /// </summary>
        public long ProfileDeceleration
        {
            get
            {
                long value = 0;
                string unit = string.Empty;

                if (_profileDecelerationModel != null)
                {
                    _profileDecelerationModel.GetValue(ref value, ref unit);
                }

                return value;
            }
        }

        /// <summary>
        /// Works like ProfileAcceleration, but reads the velocity model. Its value goes into the
        /// velocity slot of every ChangeTarget call.
        /// </summary>
        public long ProfileVelocity
        {
            get
            {
                long value = 0;
                string unit = string.Empty;

                if (_profileVelocityModel != null)
                {
                    _profileVelocityModel.GetValue(ref value, ref unit);
                }

                return value;
            }
        }

        /// <summary>
        /// The profile type is read as a number, in the same way as the motion values. The combo
        /// view model shows it, but the number stored in the model is what gets sent.
        /// </summary>
        public long ProfileType
        {
            get
            {
                long value = 0;
                string unit = string.Empty;
                if (_profileTypeModel != null)
                {
                    _profileTypeModel.GetValue(ref value, ref unit);
                }
                return value;
            }

        }

        /// <summary>
        /// The command can always execute and runs OnTargetTypeClicked. It reuses the same instance
        /// once created.
        /// </summary>
        public ICommand TargetTypeClickedCommand
        {
            get
            {
                return _targetTypeClickedCommand ??
                       (_targetTypeClickedCommand = new DelegateCommand(OnTargetTypeClicked, () => true));

            }
        }
        /// <summary>
        /// The profile type uses a combo view model, while the three motion values use edit view
        /// models.
        /// </summary>
        public ParameterComboViewModel ProfileTypeViewModel
        {
            get { return _profileTypeViewModel ?? (_profileTypeViewModel = new ParameterComboViewModel()); }
        }

        public ParameterEditViewModel ProfileVelocityViewModel
        {
            get { return _profileVelocityViewModel ?? (_profileVelocityViewModel = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel ProfileAccelerationViewModel
        {
            get
            {
                return _profileAccelerationViewModel ??
                       (_profileAccelerationViewModel = new ParameterEditViewModel());
            }
        }

        public ParameterEditViewModel ProfileDecelerationViewModel
        {
            get
            {
                return _profileDecelerationViewModel ??
                       (_profileDecelerationViewModel = new ParameterEditViewModel());
            }
        }

        /// <summary>
        /// Does nothing when the parent's TargetId is -1. The casts throw if the parent is not a
        /// PositionProfileViewModel. Example: with position 20000 (absolute), type 0, velocity
        /// 1000, acceleration 500 and deceleration 400, the call is ChangeTarget(guid, id, 20000,
        /// false, 0, 1000, 500, 400, 0).
        /// </summary>
        private void OnTargetTypeClicked()
        {
            Int32 targetId = ((PositionProfileViewModel)Parent).TargetId;
            if (targetId != -1)
            {
                long profileAcceleration = ProfileAcceleration;
                long profileDeceleration = ProfileDeceleration;
                long targetPosition = ((PositionProfileViewModel)Parent).CurrentCustomTargetPosition;
                long profileVelocity = ProfileVelocity;
                Boolean isRelative = ((PositionProfileViewModel)Parent).IsRelativeTarget;
                long profileType = ProfileType;
                // The arguments go in this order: target id, position, relative flag, type,
                // velocity, acceleration, deceleration, then a final 0. All handlers below keep
                // the same order.
                Boolean changeTargetSuccessful = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid, targetId,
                                                                              targetPosition, isRelative, profileType,
                                                                              profileVelocity, profileAcceleration,
                                                                              profileDeceleration, 0);
                // A failed change does not leave the sequence running with its old target. The
                // whole sequence with this GUID is stopped.
                if (!changeTargetSuccessful)
                {
                    _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                }
            }
        }
        /// <summary>
        /// Runs when the deceleration value changes. The new value is sent in the deceleration
        /// slot. The target position sent comes from the parent, and the other three settings are
        /// read fresh.
        /// </summary>
        private void OnCustomProfileDecelerationModelChanged(object sender, CommonNetLib.Common.GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel> args)
        {
            if (args != null)
            {
                Int32 targetId = ((PositionProfileViewModel)Parent).TargetId;
                // A TargetId of -1 means the parent has no target to change, so nothing is sent.
                if (targetId != -1 && args.Parameter != null)
                {
                    long profileDeceleration = 0;
                    string unit = string.Empty;
                    // The new value is read from the event argument, not from ProfileDeceleration.
                    // If that read fails, nothing is sent and the sequence is left as it is.
                    if (args.Parameter != null && args.Parameter.GetValue(ref profileDeceleration, ref unit))
                    {
                        long profileAcceleration = ProfileAcceleration;
                        long currentCustomTargetPosition = ((PositionProfileViewModel)Parent).CurrentCustomTargetPosition;
                        long profileVelocity = ProfileVelocity;
                        Boolean isRelative = ((PositionProfileViewModel)Parent).IsRelativeTarget;
                        long profileType = ProfileType;
                        // Example: the deceleration changes to 300 while acceleration is 500,
                        // velocity 1000 and type 0. The call then carries 1000, 500 and 300 in the
                        // velocity, acceleration and deceleration slots.
                        Boolean changeTargetSuccessful = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid, targetId, currentCustomTargetPosition,
                                                                                      isRelative, profileType,
                                                                                      profileVelocity,
                                                                                      profileAcceleration,
                                                                                      profileDeceleration,
                                                                                      0);
                        if (!changeTargetSuccessful)
                        {
                            _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs when the acceleration value changes. The new value goes
        /// into the acceleration slot, and the other settings are read fresh.
        /// </summary>
        private void OnCustomProfileAccelerationModelChanged(object sender, CommonNetLib.Common.GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel> args)
        {
            if (args != null)
            {
                Int32 targetId = ((PositionProfileViewModel)Parent).TargetId;
                if (targetId != -1 && args.Parameter != null)
                {
                    long profileAcceleration = 0;
                    string unit = string.Empty;
                    // If the new acceleration cannot be read from the event argument, the handler
                    // sends nothing.
                    if (args.Parameter != null && args.Parameter.GetValue(ref profileAcceleration, ref unit))
                    {
                        long profileDeceleration = ProfileDeceleration;
                        long currentCustomTargetPosition = ((PositionProfileViewModel)Parent).CurrentCustomTargetPosition;
                        long profileVelocity = ProfileVelocity;
                        Boolean isRelative = ((PositionProfileViewModel)Parent).IsRelativeTarget;
                        long profileType = ProfileType;
                        Boolean changeTargetSuccessful = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid,
                                                                                      targetId,
                                                                                      currentCustomTargetPosition,
                                                                                      isRelative,
                                                                                      profileType,
                                                                                      profileVelocity, profileAcceleration,
                                                                                      profileDeceleration,
                                                                                      0);
                        if (!changeTargetSuccessful)
                        {
                            _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs when the profile type changes. The new value goes into the
        /// profile type slot. The position comes from the parent, as in the other handlers.
        /// </summary>
        private void OnCustomProfileTypeModelChanged(object sender, CommonNetLib.Common.GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel> args)
        {
            if (args != null)
            {
                Int32 targetId = ((PositionProfileViewModel)Parent).TargetId;
                if (targetId != -1 && args.Parameter != null)
                {
                    long profileType = 0;
                    string unit = string.Empty;
                    // If the new type cannot be read, no change is sent. Otherwise the
                    // acceleration, deceleration and velocity are read from their models, which
                    // gives 0 for any model that is missing.
                    if (args.Parameter != null && args.Parameter.GetValue(ref profileType, ref unit))
                    {
                        long profileAcceleration = ProfileAcceleration;
                        long profileDeceleration = ProfileDeceleration;
                        long currentCustomTargetPosition = ((PositionProfileViewModel)Parent).CurrentCustomTargetPosition;
                        long profileVelocity = ProfileVelocity;
                        Boolean isRelative = ((PositionProfileViewModel)Parent).IsRelativeTarget;
                        Boolean changeTargetSuccessful = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid, targetId, currentCustomTargetPosition,
                            isRelative,
                            profileType, profileVelocity, profileAcceleration, profileDeceleration, 0);
                        if (!changeTargetSuccessful)
                        {
                            _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs when the velocity value changes. The new value goes into
        /// the velocity slot, and the other settings are read fresh.
        /// </summary>
        private void OnCustomProfileVelocityModelChanged(object sender, CommonNetLib.Common.GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel> args)
        {
            if (args != null)
            {
                Int32 targetId = ((PositionProfileViewModel)Parent).TargetId;
                if (targetId != -1 && args.Parameter != null)
                {
                    long profileVelocity = 0;
                    string unit = string.Empty;
                    // The new velocity comes from the event argument. The other values are taken
                    // at the moment the event fires.
                    if (args.Parameter != null && args.Parameter.GetValue(ref profileVelocity, ref unit))
                    {
                        long profileDeceleration = ProfileDeceleration;
                        long profileAcceleration = ProfileAcceleration;
                        long profileType = ProfileType;
                        long currentCustomTargetPosition = ((PositionProfileViewModel)Parent).CurrentCustomTargetPosition;
                        Boolean isRelative = ((PositionProfileViewModel)Parent).IsRelativeTarget;
                        Boolean changeTargetSuccessful = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid, targetId, currentCustomTargetPosition, isRelative,
                                                                                      profileType, profileVelocity,
                                                                                      profileAcceleration,
                                                                                      profileDeceleration, 0);
                        if (!changeTargetSuccessful)
                        {
                            _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                        }
                    }
                }
            }
        }

        #region from UiElement
        /// <summary>
        /// The body is empty. The subscription made in Initialize runs it without any effect.
        /// </summary>
        private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs communicationStatusChangedEventArgs)
        {
        }
        #endregion

        #region ViewModelBase overrides
        /// <summary>
        /// Only the minimized mode connects the drive parameters. Every other mode succeeds
        /// without any connection, so the value getters keep returning 0 there. In the minimized
        /// mode, a missing axis proxy makes the method fail without calling the base.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            bool ok = false;
            if (mode != UiElementInitializeMode.Minimized)
            {
                ok = true;
            }
            else if (DtmAxisProxy != null)
            {
                // The sequence manager is taken before any connection attempt, so it is set even
                // if every connection then fails.
                _sequenceManager = DtmAxisProxy.TargetSequenceManager;

                DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;
                // Each minimized Initialize adds one more subscription of this handler.
                DtmAxisProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                // Velocity
                if (DtmAxisProxy.ConnectParameter(dcs.ProfileVelocity.Index, dcs.ProfileVelocity.SubIndex, out _profileVelocityConnection))
                {
                    _profileVelocityConnection.ReadAccessMode = ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Cache;
                    _profileVelocityModel = new CustomParameterModel(_profileVelocityConnection);
                    // listen to property changed events by delegate
                    _profileVelocityModel.Changed += OnCustomProfileVelocityModelChanged;
                    ProfileVelocityViewModel.InitModel(_profileVelocityConnection);
                    ProfileVelocityViewModel.InitModelData();
                    ok = true;
                }

                // Acceleration
                if (ok && (ok = DtmAxisProxy.ConnectParameter(dcs.ProfileAcceleration.Index, dcs.ProfileAcceleration.SubIndex, out _profileAccelerationConnection)))
                {
                    _profileAccelerationConnection.ReadAccessMode = ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Cache;
                    _profileAccelerationModel = new CustomParameterModel(_profileAccelerationConnection);
                    // listen to property changed events by delegate
                    _profileAccelerationModel.Changed += OnCustomProfileAccelerationModelChanged;
                    ProfileAccelerationViewModel.InitModel(_profileAccelerationConnection);
                    ProfileAccelerationViewModel.InitModelData();
                }
                // Deceleration
                if (ok && (ok = DtmAxisProxy.ConnectParameter(dcs.ProfileDeceleration.Index, dcs.ProfileDeceleration.SubIndex, out _profileDecelerationConnection)))
                {
                    _profileDecelerationConnection.ReadAccessMode = ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Cache;
                    _profileDecelerationModel = new CustomParameterModel(_profileDecelerationConnection);
                    // listen to property changed events by delegate
                    _profileDecelerationModel.Changed += OnCustomProfileDecelerationModelChanged;
                    ProfileDecelerationViewModel.InitModel(_profileDecelerationConnection);
                    ProfileDecelerationViewModel.InitModelData();
                }
                // ProfileType
                if (ok && (ok = DtmAxisProxy.ConnectParameter(dcs.ProfileType.Index, dcs.ProfileType.SubIndex, out _profileTypeConnection)))
                {
                    _profileTypeConnection.ReadAccessMode = ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Cache;
                    _profileTypeModel = new CustomParameterModel(_profileTypeConnection);
                    // The type is the last parameter connected. Its success is what lets
                    // base.Initialize run in the minimized mode.
                    _profileTypeModel.Changed += OnCustomProfileTypeModelChanged;
                    ProfileTypeViewModel.InitModel(_profileTypeConnection);
                    ProfileTypeViewModel.InitModelData();
                }
            }
            // The base initializes only when all four parameters connected, or in any mode other
            // than the minimized one.
            if (ok)
            {
                ok = base.Initialize(mode);
            }
            return ok;
        }

        /// <summary>
        /// This class does not override Hide, so this calls the inherited Hide. Its result is
        /// ignored.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            Hide();
            return base.Release(mode);
        }
        /// <summary>
        /// Starts the connections in this order: type, velocity, acceleration, deceleration. ok
        /// starts as false, so a missing type connection returns false without starting the others.
        /// Each later connection starts only if the previous one succeeded, and a null later
        /// connection is skipped while keeping ok. Example: if type succeeds, velocity is null and
        /// acceleration succeeds, the result is true.
        /// </summary>
        public bool StartAutoUpdate()
        {
            bool ok = false;
            if (_profileTypeConnection != null)
            {
                ok = _profileTypeConnection.StartAutoUpdate(1);
            }
            if (ok && _profileVelocityConnection != null)
            {
                ok = _profileVelocityConnection.StartAutoUpdate(1);
            }
            if (ok && _profileAccelerationConnection != null)
            {
                ok = _profileAccelerationConnection.StartAutoUpdate(1);
            }
            if (ok && _profileDecelerationConnection != null)
            {
                ok = _profileDecelerationConnection.StartAutoUpdate(1);
            }
            return ok;
        }

        /// <summary>
        /// Uses the same order and chaining as StartAutoUpdate. A missing type connection returns
        /// false and stops nothing, and a failed stop leaves the later connections running.
        /// </summary>
        public bool StopAutoUpdate()
        {
            bool ok = false;
            if (_profileTypeConnection != null)
            {
                ok = _profileTypeConnection.StopAutoUpdate();
            }
            if (ok && _profileVelocityConnection != null)
            {
                ok = _profileVelocityConnection.StopAutoUpdate();
            }
            if (ok && _profileAccelerationConnection != null)
            {
                ok = _profileAccelerationConnection.StopAutoUpdate();
            }
            if (ok && _profileDecelerationConnection != null)
            {
                ok = _profileDecelerationConnection.StopAutoUpdate();
            }
            return ok;
        }
        /// <summary>
        /// base.Show runs here, and InitViewModelsData calls base.Show again.
        /// </summary>
        public override bool Show()
        {
            bool ok = base.Show();
            if (ok)
            {
                ok = InitViewModelsData();
            }
            return ok;
        }

        /// <summary>
        /// ok comes from base.Show. The type data is refreshed whatever ok is, but the other three
        /// are refreshed only when ok is true. In each pair, the wrapper model is refreshed before
        /// its view model, so the view takes the fresh value.
        /// </summary>
        public bool InitViewModelsData()
        {
            bool ok = base.Show();

            if (_profileTypeModel != null)
            {
                _profileTypeModel.InitModelData();
                ProfileTypeViewModel.InitModelData();
            }
            if (ok && _profileVelocityModel != null)
            {
                _profileVelocityModel.InitModelData();
                ProfileVelocityViewModel.InitModelData();
            }
            if (ok && _profileAccelerationModel != null)
            {
                _profileAccelerationModel.InitModelData();
                ProfileAccelerationViewModel.InitModelData();
            }
            if (ok && _profileDecelerationModel != null)
            {
                _profileDecelerationModel.InitModelData();
                ProfileDecelerationViewModel.InitModelData();
            }
            return ok;
        }
        #endregion
    }
}
