/*
 * Binds a DTM axis's profile acceleration and profile deceleration drive parameters to two edit
 * view models and sends user edits to the axis's target sequence manager. Initialize in Minimized
 * mode connects acceleration first and then deceleration, using the index and subindex from the
 * axis's CANopen drive dictionary, and wraps each connection in a CustomParameterModel. When
 * either model raises Changed, the handler calls ChangeTarget with the parent's velocity, the new
 * value and the other ramp's current value, and stops the sequence if the call is rejected.
 * DtmAxisProxy and TargetSequenceManagerGuid must be set beforehand, and Parent must be a
 * VelocityProfileViewModel.
 */
using System;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.TargetSequenceManager;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    /// <summary>
    /// ViewModel for VelocityProfileDetailsView
    /// </summary>
    internal class VelocityProfileDetailsViewModel : SingleTargetProfileViewModelBase
    {
        //Private members
        private ParameterEditViewModel _profileAccelerationViewModel;
        private ParameterEditViewModel _profileDecelerationViewModel;

        //Private members
        private CustomParameterModel _profileAccelerationModel;
        private CustomParameterModel _profileDecelerationModel;
        /// <summary>
        /// Taken from DtmAxisProxy during minimized Initialize; while it is null, the change
        /// handlers read values but send nothing.
        /// </summary>
        private TargetSequenceManagerProxy _sequenceManager;
        private ViewConnectedParameterProxy _profileAccelerationConnection;    //Connection to profile acceleration
        private ViewConnectedParameterProxy _profileDecelerationConnection;    //Connection to profile Deceleration

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent ViewModel</param>
        public VelocityProfileDetailsViewModel(UiElementViewModel parent)
            : base(parent, "VelocityDetailsViewModel", parent.Priority + 1)
        {
            // Change visibility of labels
            ProfileAccelerationViewModel.ShowLabel = false;
            // Reading these properties creates both edit view models lazily, so they already exist
            // when Initialize later calls InitModel on them.
            ProfileDecelerationViewModel.ShowLabel = false;
        }

        /// <summary>
        /// Profile acceleration
        /// </summary>
        public long ProfileAcceleration
        {
            get
            {
                // Stays 0 until Initialize creates the model; the bool result of GetValue is
                // ignored, so whatever val holds after the call is returned.
                long val = 0;
                string unit = string.Empty;

                if (_profileAccelerationModel != null)
                    _profileAccelerationModel.GetValue(ref val, ref unit);

                return val;
            }

        }

        /// <summary>
        /// Profile deceleration
        /// </summary>
        public long ProfileDeceleration
        {
            get
            {
                // Same as ProfileAcceleration: 0 until the deceleration model exists, and the
                // result of GetValue is not checked.
                long val = 0;
                string unit = string.Empty;

                if (_profileDecelerationModel != null)
                    _profileDecelerationModel.GetValue(ref val, ref unit);

                return val;

            }
        }

        /// <summary>
        /// ViewModel for profile acceleration parameter
        /// </summary>
        public ParameterEditViewModel ProfileAccelerationViewModel
        {
            // Created on first access and reused afterwards, so the constructor, Initialize and
            // InitViewModelsData all work on the same instance.
            get { return _profileAccelerationViewModel ?? (_profileAccelerationViewModel = new ParameterEditViewModel()); }
        }

        /// <summary>
        /// ViewModel for profile deceleration parameter
        /// </summary>
        public ParameterEditViewModel ProfileDecelerationViewModel
        {
            get { return _profileDecelerationViewModel ?? (_profileDecelerationViewModel = new ParameterEditViewModel() ); }
        }

        /// <summary>
        /// Method for reacting to changes of the custom parameter -> set new value
        /// </summary>
        /// <param name="sender">The CustomParameter</param>
        /// <param name="args">Event arguments holding the changed parameter</param>
        private void OnCustomProfileDecelerationChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            // The hard cast throws InvalidCastException if Parent is not a
            // VelocityProfileViewModel; a TargetId of -1 skips the update entirely.
            int targetId = ((VelocityProfileViewModel)Parent).TargetId;
            if (targetId != -1 && args.Parameter != null)
            {
                long val = 0;
                string unit = string.Empty;

                if (args.Parameter != null && args.Parameter.GetValue(ref val, ref unit))
                {
                    // Only deceleration comes from the event; acceleration is read from the other
                    // model so the full ramp set is sent, e.g. acceleration 1000 and new
                    // deceleration 500 give ChangeTarget(guid, targetId, velocity, 1000, 500, 0).
                    long acceleration = ProfileAcceleration;
                    long velocity = ((VelocityProfileViewModel) Parent).CurrentCustomTargetVelocity;

                    // A rejected change stops the whole sequence identified by
                    // TargetSequenceManagerGuid.
                    if (_sequenceManager != null && !_sequenceManager.ChangeTarget(TargetSequenceManagerGuid, targetId, velocity, acceleration, val, 0))
                    {
                        _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Method for reacting to changes of the custom parameter -> set new value
        /// </summary>
        /// <param name="sender">The CustomParameter</param>
        /// <param name="args">Event arguments holding the changed parameter</param>
        private void OnCustomProfileAccelerationChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            // Mirrors the deceleration handler; the same cast and -1 rules apply.
            int targetId = ((VelocityProfileViewModel)Parent).TargetId;
            if (targetId != -1 && args.Parameter != null)
            {
                long val = 0;
                string unit = string.Empty;

                if (args.Parameter != null && args.Parameter.GetValue(ref val, ref unit))
                {
                    // Here the event supplies acceleration, and deceleration is read from its
                    // model, e.g. new acceleration 2000 with deceleration 500 gives
                    // ChangeTarget(guid, targetId, velocity, 2000, 500, 0).
                    long deceleration = ProfileDeceleration;
                    long velocity = ((VelocityProfileViewModel)Parent).CurrentCustomTargetVelocity;

                    if (_sequenceManager != null && !_sequenceManager.ChangeTarget(TargetSequenceManagerGuid, targetId, velocity, val, deceleration, 0))
                    {
                        _sequenceManager.StopSequence(TargetSequenceManagerGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        /// <param name="mode">Initialize mode</param>
        /// <returns>True if successful, otherwise false</returns>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            bool retVal = false;

            // Only Minimized mode creates connections and models; every other mode counts as
            // success and goes straight to base.Initialize.
            switch (mode)
            {
                case UiElementInitializeMode.Minimized:
                    // Without an axis proxy, the minimized initialize fails and base.Initialize is skipped.
                    if (DtmAxisProxy != null)
                    {
                        _sequenceManager = DtmAxisProxy.TargetSequenceManager;

                        // Supplies the index and subindex used to look up both ramp parameters.
                        var canOpenDriveDictionary = DtmAxisProxy.DcsCanOpenDrive;

                        // Connect to acceleration
                        if (DtmAxisProxy.ConnectParameter(canOpenDriveDictionary.ProfileAcceleration.Index,
                                                                   canOpenDriveDictionary.ProfileAcceleration.SubIndex,
                                                                   out _profileAccelerationConnection))
                        {
                            // The model and the edit view model share one connection; subscribing
                            // Changed is what routes later edits to ChangeTarget.
                            _profileAccelerationModel = new CustomParameterModel(_profileAccelerationConnection);
                            _profileAccelerationModel.Changed += OnCustomProfileAccelerationChanged;

                            ProfileAccelerationViewModel.InitModel(_profileAccelerationConnection);
                            ProfileAccelerationViewModel.InitModelData();
                            retVal = true;
                        }

                        // Connect to deceleration, only if connection to acceleration was successful
                        if (retVal)
                        {
                            // The assignment overwrites retVal with the deceleration result, so a
                            // failed deceleration connect returns false and skips base.Initialize,
                            // while the acceleration connection and its subscription stay in
                            // place.
                            if (
                                (retVal = DtmAxisProxy.ConnectParameter(canOpenDriveDictionary.ProfileDeceleration.Index,
                                                                        canOpenDriveDictionary.ProfileDeceleration.
                                                                            SubIndex,
                                                                        out _profileDecelerationConnection)) == true)
                            {
                                _profileDecelerationModel = new CustomParameterModel(_profileDecelerationConnection);
                                _profileDecelerationModel.Changed += OnCustomProfileDecelerationChanged;

                                ProfileDecelerationViewModel.InitModel(_profileDecelerationConnection);
                                ProfileDecelerationViewModel.InitModelData();
                            }
                        }
                    }
                    break;
                default:
                    // Non-minimized modes do no connection work here.
                    retVal = true;
                    break;
            }

            // base.Initialize is reached only if the minimized connections succeeded or the mode
            // did not need them.
            if (retVal) retVal = base.Initialize(mode);

            return retVal;
        }

        /// <summary>
        /// Initializes the children viewmodels data
        /// </summary>
        /// <returns>True if successful, otherwise false</returns>
        public Boolean InitViewModelsData()
        {
            // The result of base.Show is what this method returns; the model refresh below runs
            // whether or not it succeeded.
            var retVal = base.Show();

            if (_profileAccelerationModel != null)
            {
                // Each custom model is refreshed before its edit view model; a pair is skipped if
                // Initialize never created its model.
                _profileAccelerationModel.InitModelData();
                ProfileAccelerationViewModel.InitModelData();
            }

            if (_profileDecelerationModel != null)
            {
                _profileDecelerationModel.InitModelData();
                ProfileDecelerationViewModel.InitModelData();
            }

            return retVal;
        }

        /// <summary>
        /// Starts auto update of custom profile values
        /// </summary>
        /// <returns>True if successful, otherwise false</returns>
        public bool StartAutoUpdate()
        {
            // Returns false whenever the acceleration connection is missing, even if deceleration
            // exists; deceleration starts only after acceleration started successfully.
            bool retVal = false;

            if (_profileAccelerationConnection != null)
                retVal = _profileAccelerationConnection.StartAutoUpdate(1);

            if (retVal && _profileDecelerationConnection != null)
                retVal = _profileDecelerationConnection.StartAutoUpdate(1);

            return retVal;
        }

        /// <summary>
        /// Stops auto update of custom profile values
        /// </summary>
        /// <returns>True if successful, otherwise false</returns>
        public bool StopAutoUpdate()
        {
            // Same chaining as StartAutoUpdate: deceleration is stopped only if acceleration
            // stopped successfully, and a missing acceleration connection gives false.
            bool retVal = false;

            if (_profileAccelerationConnection != null)
                retVal = _profileAccelerationConnection.StopAutoUpdate();

            if (retVal && _profileDecelerationConnection != null)
                retVal = _profileDecelerationConnection.StopAutoUpdate();

            return retVal;
        }

        /// <summary>
        /// Shows the UiElementViewmodel
        /// </summary>
        /// <returns>True if successful, otherwise false</returns>
        public override bool Show()
        {
            // Child data is refreshed only after a successful base.Show; InitViewModelsData then
            // calls base.Show again before refreshing.
            var retVal = base.Show();

            if (retVal)
                retVal = InitViewModelsData();

            return retVal;
        }

        /// <summary>
        /// Releases the UiElementViewmodel
        /// </summary>
        /// <param name="mode">Release mode</param>
        /// <returns>True if successful, otherwise false</returns>
        public override bool Release(UiElementInitializeMode mode)
        {
            // Hide runs before base.Release regardless of mode, and its result does not affect the
            // return value.
            Hide();

            return base.Release(mode);
        }
    }
}
