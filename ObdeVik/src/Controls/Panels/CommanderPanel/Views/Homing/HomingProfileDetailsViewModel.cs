/*
 * Backs a homing details view with nine ParameterEditViewModel editors, each paired with a drive
 * parameter connection obtained through DtmAxisProxy. Initialize in minimized mode connects the
 * parameters one after another, sets each to cache reads and binds it to its editor. Show starts
 * auto-update on every connection that exists and loads its editor's data, and Hide stops them
 * after the base hide succeeds. Release calls Hide and then the base release. The expected order
 * is Initialize(Minimized), Show, Hide, Release; Show and Hide test each connection for null, so
 * they also run when Initialize connected fewer than nine.
 */
using System;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Homing
{
    /// <summary>
    /// View model for the homing details view; holds one editor and one drive connection for each
    /// of the nine homing-related parameters.
    /// </summary>
    internal class HomingProfileDetailsViewModel : ProfileViewModelBase
    {
        /// <summary>
        /// Backing fields for the lazy editor properties; each is null until its getter first runs,
        /// which the constructor forces for all nine.
        /// </summary>
        private ParameterEditViewModel _homeOffsetViewModel;
        private ParameterEditViewModel _speedSwitchSearchViewModel;
        private ParameterEditViewModel _speedIndexSearchViewModel;
        private ParameterEditViewModel _profileAccelerationViewModel;
        private ParameterEditViewModel _currentThresholdViewModel;
        private ParameterEditViewModel _homePositionViewModel;
        private ParameterEditViewModel _maxProfileVelocityViewModel;
        private ParameterEditViewModel _maxFollowingErrorViewModel;
        private ParameterEditViewModel _quickStopDecelerationViewModel;

        /// <summary>
        /// Each connection stays null until Initialize in minimized mode succeeds for it; Show and
        /// Hide check for null before using one.
        /// </summary>
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _homeOffsetConnection;
        /// <summary>
        /// Each connection field is written through the out argument of ConnectParameter in
        /// Initialize. Initialize fills them in chain order (profile acceleration first), not in
        /// declaration order.
        /// </summary>
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _speedSwitchSearchConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _speedIndexSearchConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _profileAccelerationConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _currentThresholdConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _homePositionConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _maxProfileVelocityConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _maxFollowingErrorConnection;
        private ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy _quickStopDecelerationConnection;

        /// <summary>
        /// Runs at one priority level above the parent element.
        /// </summary>
        public HomingProfileDetailsViewModel(UiElementViewModel parent) : base(parent, "HomingDetailsViewModel", parent.Priority + 1)
        {
            // The editors are created here through their lazy getters, so the labels are hidden
            // before any view binds to them.
            ProfileAccelerationViewModel.ShowLabel = false; 
            // Each call touches only its own editor, so the order of these lines has no effect.
            HomeOffsetViewModel.ShowLabel = false;
            SpeedSwitchSearchViewModel.ShowLabel = false;
            SpeedIndexSearchViewModel.ShowLabel = false;
            CurrentThresholdViewModel.ShowLabel = false;
            HomePositionViewModel.ShowLabel = false;
            MaxProfileVelocityViewModel.ShowLabel = false;
            MaxFollowingErrorViewModel.ShowLabel = false;
            QuickStopDecelerationViewModel.ShowLabel = false;
        }

        /// <summary>
        /// Each editor is created on first access and kept for the life of this view model.
        /// </summary>
        public ParameterEditViewModel ProfileAccelerationViewModel { get {return _profileAccelerationViewModel ?? (_profileAccelerationViewModel = new ParameterEditViewModel()); } }
        /// <summary>
        /// The constructor calls every getter, so the ?? branch creates instances only during
        /// construction. Later reads return the same instance that Initialize binds with InitModel
        /// and that Show fills with InitModelData.
        /// </summary>
        public ParameterEditViewModel HomeOffsetViewModel { get { return _homeOffsetViewModel ?? (_homeOffsetViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel SpeedSwitchSearchViewModel { get { return _speedSwitchSearchViewModel ?? (_speedSwitchSearchViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel SpeedIndexSearchViewModel { get { return _speedIndexSearchViewModel ?? (_speedIndexSearchViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel CurrentThresholdViewModel { get { return _currentThresholdViewModel ?? (_currentThresholdViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel HomePositionViewModel { get { return _homePositionViewModel ?? (_homePositionViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel MaxProfileVelocityViewModel { get { return _maxProfileVelocityViewModel ?? (_maxProfileVelocityViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel MaxFollowingErrorViewModel { get { return _maxFollowingErrorViewModel ?? (_maxFollowingErrorViewModel = new ParameterEditViewModel()); } }
        public ParameterEditViewModel QuickStopDecelerationViewModel { get { return _quickStopDecelerationViewModel ?? (_quickStopDecelerationViewModel = new ParameterEditViewModel()); } }

        /// <summary>
        /// Connects the parameters only when minimized; any other mode reports success without
        /// touching the drive.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {			
			// Starts false, so a minimized Initialize with no axis proxy returns false without
			// calling base.Initialize.
			var initialized = false;

            // Other modes attempt no connection, so Show finds every connection null unless an
            // earlier minimized Initialize set them.
            if (mode == UiElementInitializeMode.Minimized)
			{
			    // With no axis proxy, initialized stays false and base.Initialize is skipped.
			    if (DtmAxisProxy != null)
			    {
					// The two drive objects supply the index and subindex pairs: six parameters
					// come from dcsCanOpenDrive and three from dcsElvetraDrive.
					var dcsCanOpenDrive = DtmAxisProxy.DcsCanOpenDrive;
                    var dcsElvetraDrive = DtmAxisProxy.DcsElvetraDrive;

                    // Connections are made in a fixed chain: the first failure stops the rest,
                    // leaving later connection fields null.
                    if (DtmAxisProxy.ConnectParameter(dcsCanOpenDrive.HomingAcceleration.Index, dcsCanOpenDrive.HomingAcceleration.SubIndex, out _profileAccelerationConnection))
			        {
			            // Every parameter reads from the cache rather than from the drive on each
			            // access.
			            _profileAccelerationConnection.ReadAccessMode = ReadAccessMode.Cache;
                        // InitModel binds the editor to the connection; the values are loaded
                        // later, when Show calls InitModelData.
                        ProfileAccelerationViewModel.InitModel(_profileAccelerationConnection);
			            // This first step sets the flag inside its success branch. The later steps
			            // assign it in their conditions instead, so a failure there resets it to
			            // false.
			            initialized = true;
			        }

			        // Every later step is guarded the same way, so once a connect fails, none of
			        // the following ones runs.
			        if (initialized)
			        {
                        // The assignment inside the condition carries the failure on to every
                        // later step.
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsElvetraDrive.HomeOffset.Index, dcsElvetraDrive.HomeOffset.SubIndex, out _homeOffsetConnection)))
                        {
                            _homeOffsetConnection.ReadAccessMode = ReadAccessMode.Cache;
                            // Until this InitModel runs, HomeOffsetViewModel is an unbound editor
                            // created by the constructor.
                            HomeOffsetViewModel.InitModel(_homeOffsetConnection);
                        }
			        }

                    if (initialized)
                    {
                        // Example: if profile acceleration connects but HomeOffset fails,
                        // initialized is false here, and the seven remaining parameters are never
                        // connected. Initialize then returns false with one editor bound.
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsCanOpenDrive.HomingSpeedSwitch.Index, dcsCanOpenDrive.HomingSpeedSwitch.SubIndex, out _speedSwitchSearchConnection)))
                        {
                            _speedSwitchSearchConnection.ReadAccessMode = ReadAccessMode.Cache;
                            SpeedSwitchSearchViewModel.InitModel(_speedSwitchSearchConnection);
                        }
                    }

                    if (initialized)
                    {
                        // HomingSpeedZero from the drive dictionary feeds the SpeedIndexSearch
                        // editor, so the two names differ for the same value.
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsCanOpenDrive.HomingSpeedZero.Index, dcsCanOpenDrive.HomingSpeedZero.SubIndex, out _speedIndexSearchConnection)))
                        {
                            _speedIndexSearchConnection.ReadAccessMode = ReadAccessMode.Cache;
                            SpeedIndexSearchViewModel.InitModel(_speedIndexSearchConnection);
                        }
                    }

                    if (initialized)
                    {
                        // One of the three parameters taken from dcsElvetraDrive; the others in
                        // this chain after HomeOffset come from dcsCanOpenDrive, except
                        // HomePosition.
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsElvetraDrive.HomingCurrentThreshold.Index, dcsElvetraDrive.HomingCurrentThreshold.SubIndex, out _currentThresholdConnection)))
                        {
                            _currentThresholdConnection.ReadAccessMode = ReadAccessMode.Cache;
                            CurrentThresholdViewModel.InitModel(_currentThresholdConnection);
                        }
                    }

                    if (initialized)
                    {
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsElvetraDrive.HomePosition.Index, dcsElvetraDrive.HomePosition.SubIndex, out _homePositionConnection)))
                        {
                            _homePositionConnection.ReadAccessMode = ReadAccessMode.Cache;
                            HomePositionViewModel.InitModel(_homePositionConnection);
                        }
                    }

                    if (initialized)
                    {
                        // MaxProfileVelocity, MaxFollowingError and QuickStopDeceleration are not
                        // homing entries, but they are connected in the same all-or-nothing chain.
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsCanOpenDrive.MaxProfileVelocity.Index, dcsCanOpenDrive.MaxProfileVelocity.SubIndex, out _maxProfileVelocityConnection)))
                        {
                            _maxProfileVelocityConnection.ReadAccessMode = ReadAccessMode.Cache;
                            MaxProfileVelocityViewModel.InitModel(_maxProfileVelocityConnection);
                        }
                    }

                    if (initialized)
                    {
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsCanOpenDrive.MaxFollowingError.Index, dcsCanOpenDrive.MaxFollowingError.SubIndex, out _maxFollowingErrorConnection)))
                        {
                            _maxFollowingErrorConnection.ReadAccessMode = ReadAccessMode.Cache;
                            MaxFollowingErrorViewModel.InitModel(_maxFollowingErrorConnection);
                        }
                    }

                    if (initialized)
                    {
                        // The last link; its result is what decides whether base.Initialize runs.
                        if ((initialized = DtmAxisProxy.ConnectParameter(dcsCanOpenDrive.QuickStopDeceleration.Index, dcsCanOpenDrive.QuickStopDeceleration.SubIndex, out _quickStopDecelerationConnection)))
                        {
                            _quickStopDecelerationConnection.ReadAccessMode = ReadAccessMode.Cache;
                            QuickStopDecelerationViewModel.InitModel(_quickStopDecelerationConnection);
                        }
                    }
			    }
			}
			else
			{
				// No parameter is touched here, so success depends only on base.Initialize.
				initialized = true;
			}
			
			// The base class initializes only after all parameter connections succeeded.
			if (initialized)
			{
				// The base result replaces the chain result, so a full set of connections can
				// still end in false.
				initialized = base.Initialize(mode);
			}
			
			// True only when the base succeeded and, in minimized mode, all nine connects
			// succeeded with a proxy present.
			return initialized;
        }

        /// <summary>
        /// Starts auto-update for every connection that exists, then loads the current values into
        /// its editor.
        /// </summary>
        public override bool Show()
        {
			// The base result is returned whatever the connections do.
			var result = base.Show();
			
			// Each block tests its own connection, so a null one is skipped while later ones still
			// start; in Hide, by contrast, a failed stop ends the sequence.
			if (_profileAccelerationConnection != null)
            {                
                // Auto-update must run before InitModelData so the editor fills from a refreshed
                // value.
                _profileAccelerationConnection.StartAutoUpdate(1);
                // Runs only when the connection exists; an editor without a connection is never
                // asked to load data.
                ProfileAccelerationViewModel.InitModelData();
            }

            // The same start-then-load pattern repeats for each of the other eight parameters.
            if (_homeOffsetConnection != null)
            {
                _homeOffsetConnection.StartAutoUpdate(1);
                HomeOffsetViewModel.InitModelData();
            }

            if (_speedSwitchSearchConnection != null)
            {
                _speedSwitchSearchConnection.StartAutoUpdate(1);
                SpeedSwitchSearchViewModel.InitModelData();
            }

            if (_speedIndexSearchConnection != null)
            {
                _speedIndexSearchConnection.StartAutoUpdate(1);
                SpeedIndexSearchViewModel.InitModelData();
            }

            if (_currentThresholdConnection != null)
            {
                _currentThresholdConnection.StartAutoUpdate(1);
                CurrentThresholdViewModel.InitModelData();
            }

            if (_homePositionConnection != null)
            {
                _homePositionConnection.StartAutoUpdate(1);
                HomePositionViewModel.InitModelData();
            }

            if (_maxProfileVelocityConnection != null)
            {
                _maxProfileVelocityConnection.StartAutoUpdate(1);
                MaxProfileVelocityViewModel.InitModelData();
            }

            if (_maxFollowingErrorConnection != null)
            {
                _maxFollowingErrorConnection.StartAutoUpdate(1);
                MaxFollowingErrorViewModel.InitModelData();
            }

            if (_quickStopDecelerationConnection != null)
            {
                _quickStopDecelerationConnection.StartAutoUpdate(1);
                QuickStopDecelerationViewModel.InitModelData();
            }
            
		    // A base success is returned even when no connection existed and nothing was started.
		    return result;
        }        

        /// <summary>
        /// Stops auto-update only if the base hide succeeded; the first failed stop skips the
        /// remaining ones and makes Hide return false.
        /// </summary>
        public override bool Hide()
        {
			// The base hide runs first; if it fails, no connection is stopped and false is
			// returned.
			var hidden = base.Hide();
			
			// hidden == true here and plain hidden in the later checks test the same value.
			if (hidden == true)
			{
			    // Stop order differs from start order; any order works because every connection is
			    // checked on its own.
			    if (_homeOffsetConnection != null)
			    {
			        // Example: if this stop returns false, hidden becomes false and the eight
			        // checks below are all skipped, so those connections are never asked to stop.
			        hidden = _homeOffsetConnection.StopAutoUpdate();
			    }

                // A null connection leaves hidden unchanged, so the next existing connection is
                // still stopped.
                if (hidden == true && _speedSwitchSearchConnection != null)
			    {
			        hidden = _speedSwitchSearchConnection.StopAutoUpdate();
			    }

                if (hidden == true && _speedIndexSearchConnection != null)
                {
                    hidden = _speedIndexSearchConnection.StopAutoUpdate();
                }

                // Profile acceleration is started first in Show but stopped fourth here.
                if (hidden == true && _profileAccelerationConnection != null)
                {
                    hidden = _profileAccelerationConnection.StopAutoUpdate();
                }

                if (hidden && _currentThresholdConnection != null)
                {
                    hidden = _currentThresholdConnection.StopAutoUpdate();
                }

                if (hidden && _homePositionConnection != null)
                {
                    hidden = _homePositionConnection.StopAutoUpdate();
                }

                if (hidden && _maxProfileVelocityConnection != null)
                {
                    hidden = _maxProfileVelocityConnection.StopAutoUpdate();
                }

                if (hidden && _maxFollowingErrorConnection != null)
                {
                    hidden = _maxFollowingErrorConnection.StopAutoUpdate();
                }

                if (hidden && _quickStopDecelerationConnection != null)
                {
                    // The last stop; its result is what Hide returns when every earlier step
                    // succeeded.
                    hidden = _quickStopDecelerationConnection.StopAutoUpdate();
                }

			}
			
		    // False if the base hide failed or if any StopAutoUpdate that ran returned false.
		    return hidden;
        }

        /// <summary>
        /// The Hide result is ignored, so release always goes on to the base class.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            // Release always runs Hide itself, so a Release that follows an explicit Hide calls
            // the base hide and StopAutoUpdate a second time.
            Hide();
            // The return value reflects only the base release, not whether the connections were
            // stopped.
            return base.Release(mode);
        }
    }
}
