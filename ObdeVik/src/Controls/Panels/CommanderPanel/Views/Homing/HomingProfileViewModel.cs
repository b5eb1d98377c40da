/*
 * Homing profile view model. StartHoming reads the drive's operation mode and switches to homing
 * mode only when needed. It then opens a temporary connection to the homing method parameter,
 * reads the method and passes it to FindHome. Initialize copies this profile's DtmAxisProxy into
 * the details and info children before initializing them. Show, Hide and Release call the base
 * first and then forward to the children.
 */
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Homing
{
    /// <summary>
    /// Homing profile of the homing panel: starts and stops homing with the method the drive holds,
    /// and owns the details (homing parameters) and info (live position) view models.
    /// </summary>
    internal class HomingProfileViewModel : ProfileViewModelBase
    {
        private readonly HomingProfileDetailsViewModel _detailsViewModel;
        private readonly HomingProfileInfoViewModel _infoViewModel;
        private ICommand _buttonStartHomingClickedCommand;
        private ICommand _buttonStopHomingClickedCommand;

        public HomingProfileViewModel(UiElementViewModel parent)
            : base(parent, "HomingProfileViewModel", parent.Priority + 1)
        {
            _detailsViewModel = new HomingProfileDetailsViewModel(this);
            _infoViewModel = new HomingProfileInfoViewModel(this);
        }

        public HomingProfileDetailsViewModel DetailsViewModel
        {
            get { return _detailsViewModel; }
        }

        public HomingProfileInfoViewModel InfoViewModel
        {
            get { return _infoViewModel; }
        }

        public ICommand ButtonStartHomingClickedCommand
        {
            // Created on first read and cached. Can-execute is always true, and the bool returned
            // by StartHoming is dropped.
            get { return _buttonStartHomingClickedCommand ?? (_buttonStartHomingClickedCommand = new DelegateCommand(() => StartHoming(), () => true)); }
        }

        public ICommand ButtonStopHomingClickedCommand
        {
            get { return _buttonStopHomingClickedCommand ?? (_buttonStopHomingClickedCommand = new DelegateCommand(() => StopHoming(), () => true)); }
        }

        /// <summary>
        /// Switches the drive to homing mode when needed and starts homing with the method read
        /// from the drive; false when a step fails.
        /// </summary>
        public bool StartHoming()
        {
            bool ok = false;
            // Unknown is only the starting value. If GetOperationMode fails, ok stays false and
            // nothing is written to the drive.
            Cia402OperationMode operationMode = Cia402OperationMode.Unknown;
            if (DtmAxisProxy != null && DtmAxisProxy.GetOperationMode(ref operationMode))
            {
                // Short-circuit: when the drive is already in homing mode, no mode write is sent;
                // otherwise the result of SetOperationMode decides whether to go on.
                ok = (operationMode == Cia402OperationMode.HomingMode) || DtmAxisProxy.SetOperationMode(Cia402OperationMode.HomingMode);
                ViewConnectedParameterProxy homingMethodConnection;
                // The assignment inside the condition leaves ok false when connecting fails, so
                // the caller sees the failure.
                if (ok && (ok = DtmAxisProxy.ConnectParameter(DtmAxisProxy.DcsCanOpenDrive.HomingMethod.Index, DtmAxisProxy.DcsCanOpenDrive.HomingMethod.SubIndex, out homingMethodConnection)))
                {
                    long homingMethod = 0;
                    string unit = string.Empty;
                    // The method is read as a long and cast through int to the enum. FindHome runs
                    // only when the read succeeds.
                    ok = homingMethodConnection.GetValue(ref homingMethod, ref unit) && DtmAxisProxy.FindHome((Cia402HomingMethod)(int)homingMethod);
                    // Runs whether the read or FindHome succeeded or not, so the temporary
                    // connection is not kept.
                    DtmAxisProxy.DisconnectParameter(homingMethodConnection);
                }
            }
            return ok;
        }

        public bool StopHoming()
        {
            return DtmAxisProxy != null && DtmAxisProxy.StopHoming();
        }

        /// <summary>
        /// Hands the proxy to the details and info and initializes them in the same mode; the base
        /// initializes only when both succeed.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            // Set before the children's Initialize, so they initialize against this profile's
            // proxy, even if it is null.
            DetailsViewModel.DtmAxisProxy = DtmAxisProxy;
            InfoViewModel.DtmAxisProxy = DtmAxisProxy;
            // Short-circuit: if the details fail, the info is not initialized and the base
            // initialize is skipped.
            bool ok = DetailsViewModel.Initialize(mode) && InfoViewModel.Initialize(mode);
            if (ok)
            {
                ok = base.Initialize(mode);
            }
            return ok;
        }

        public override bool Show()
        {
            // The children's results are ignored; only the base result is returned.
            bool ok = base.Show();
            DetailsViewModel.Show();
            InfoViewModel.Show();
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
            // Hides the base and both children before the base release; the result of Hide is
            // ignored.
            Hide();
            return base.Release(mode);
        }
    }
}
