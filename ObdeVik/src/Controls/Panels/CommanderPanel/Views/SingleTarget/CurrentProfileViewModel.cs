/*
 * Runs a single current pulse from the single-target panel through the target sequence manager. It
 * owns two children: a details view model that supplies the pulse width and an info view model
 * that shows the actual current. Initialize in minimized mode must run first. It takes the
 * sequence manager from DtmAxisProxy, passes the proxy and sequence id to both children, and binds
 * the target spin box to a TorquePulseTargetTorque model. A set-target click then locks the
 * manager, and the lock is held until a Stopped state change or a failed step releases it.
 */
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.Classes;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.TargetSequenceManager.Events;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
    /// <summary>
    /// Current profile of the single-target panel: sends one current pulse of the target current
    /// (in the units of the nominal current) and the pulse width of the details.
    /// </summary>
    internal class CurrentProfileViewModel : SingleTargetProfileViewModel
    {
        #region private fields

        /// <summary>
        /// Null until a minimized Initialize runs with a proxy; while it is null, the set-target
        /// click does nothing.
        /// </summary>
        private TargetSequenceManagerProxy _sequenceManager;
        /// <summary>
        /// Model behind TargetViewModel; a new one is made on each minimized Initialize that has a
        /// proxy.
        /// </summary>
        private TorquePulseTargetTorque _targetCurrentModel;

        private readonly CurrentProfileDetailsViewModel _detailsViewModel;
        private readonly CurrentProfileInfoViewModel _infoViewModel;

        #endregion

        public CurrentProfileViewModel(UiElementViewModel parent)
            : base(parent, "CurrentProfileViewModel")
        {
            _detailsViewModel = new CurrentProfileDetailsViewModel(this);
            _infoViewModel = new CurrentProfileInfoViewModel(this);
        }

        #region public child view models

        public CurrentProfileDetailsViewModel DetailsViewModel
        {
            get { return _detailsViewModel; }
        }

        public CurrentProfileInfoViewModel InfoViewModel
        {
            get { return _infoViewModel; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Locks the sequence manager, runs one current pulse and keeps the lock until the sequence
        /// stops; any failed step releases the lock at once.
        /// </summary>
        protected override void OnButtonSetTargetClicked()
        {
            // If Lock returns false, nothing is sent and no handler is attached.
            if (_sequenceManager != null && _sequenceManager.Lock(TargetSequenceManagerGuid))
            {
                // The handler is attached before the start so that a Stopped state raised during
                // the start is not missed; after a successful start it is the only path that
                // unlocks.
                _sequenceManager.StateChange += OnSequenceManagerStateChange;
                // The && short-circuits, so if setting the mode fails the sequence count is not
                // set. A count of 1 runs the pulse once.
                bool ok = _sequenceManager.SetOperationMode(TargetSequenceManagerGuid, Cia402OperationMode.CurrentPulseMode)
                          && _sequenceManager.SetNumberOfSequences(TargetSequenceManagerGuid, 1);
                if (ok)
                {
                    // The target is the spin box's integer value and the width comes from the
                    // details view model; AddTarget's result is not checked, so only StartSequence
                    // decides ok.
                    _sequenceManager.AddTarget(TargetSequenceManagerGuid, TargetViewModel.IntValue, DetailsViewModel.PulseWidth);
                    ok = _sequenceManager.StartSequence(TargetSequenceManagerGuid, false, false);
                }
                // On any failed step the handler is detached and the lock released here, so the
                // manager is not left locked by this panel.
                if (!ok)
                {
                    _sequenceManager.StateChange -= OnSequenceManagerStateChange;
                    _sequenceManager.Unlock(TargetSequenceManagerGuid);
                }
            }
        }

        private void OnSequenceManagerStateChange(object sender, StateChangedEventArgs args)
        {
            // Only Stopped ends the pulse; other states keep the lock held.
            if (args.State == TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped && _sequenceManager != null)
            {
                // The handler detaches itself, so the next click attaches it once rather than a
                // second time.
                _sequenceManager.StateChange -= OnSequenceManagerStateChange;
                _sequenceManager.Unlock(TargetSequenceManagerGuid);
            }
        }

        #endregion

        #region IUiElement Implementation

        /// <summary>
        /// The minimized mode hands the proxy and sequence id to the children and connects the
        /// target current; other modes only forward to the children.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            bool ok = false;
            // Non-minimized modes skip the proxy check and just forward to the children.
            if (mode == UiElementInitializeMode.Minimized)
            {
                // Without a proxy, ok stays false, so neither the children nor the base are
                // initialized.
                if (DtmAxisProxy != null)
                {
                    _sequenceManager = DtmAxisProxy.TargetSequenceManager;

                    DetailsViewModel.DtmAxisProxy = DtmAxisProxy;
                    DetailsViewModel.TargetSequenceManagerGuid = TargetSequenceManagerGuid;
                    InfoViewModel.DtmAxisProxy = DtmAxisProxy;
                    InfoViewModel.TargetSequenceManagerGuid = TargetSequenceManagerGuid;
                    // Because of &&, InfoViewModel is not initialized when DetailsViewModel fails,
                    // and the target model is not built.
                    ok = DetailsViewModel.Initialize(mode) && InfoViewModel.Initialize(mode);
                    if (ok)
                    {
                        _targetCurrentModel = new TorquePulseTargetTorque(DtmAxisProxy);
                        // InitModel runs only when the model's own Initialize succeeded.
                        ok = _targetCurrentModel.Initialize() && TargetViewModel.InitModel(_targetCurrentModel);
                    }
                }
            }
            else
            {
                ok = DetailsViewModel.Initialize(mode) && InfoViewModel.Initialize(mode);
            }

            if (ok)
            {
                // The base is initialized last, and only when every earlier step succeeded.
                ok = base.Initialize(mode);
            }
            return ok;
        }

        public override bool Show()
        {
            bool ok = base.Show();
            // Set on every Show, after base.Show and before the model data is loaded into the spin
            // box.
            TargetViewModel.UsePercentSpinDelta = false;
            TargetViewModel.InitModelData();

            // Children are visible only in maximized mode; showing the minimized panel hides them.
            if (IsMaximized)
            {
                DetailsViewModel.Show();
                InfoViewModel.Show();
            }
            else
            {
                DetailsViewModel.Hide();
                InfoViewModel.Hide();
            }
            return ok;
        }

        public override bool Hide()
        {
            bool ok = base.Hide();
            DetailsViewModel.Hide();
            InfoViewModel.Hide();
            return ok;
        }

        public override bool Release(UiElementInitializeMode mode)
        {
            // Hide runs first, so the children are hidden before the base releases.
            Hide();
            return base.Release(mode);
        }

        #endregion
    }
}
