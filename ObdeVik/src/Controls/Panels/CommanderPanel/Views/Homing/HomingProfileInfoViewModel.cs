/*
 * Shows the drive's position demand value and position actual value next to the homing profile.
 * Initialize connects both drive parameters through the axis proxy, demand first, with reads
 * served from the cache, and binds each connection to an edit view model. Show starts auto update
 * on each connected parameter and refreshes its view data, Hide stops auto update, and Release
 * hides before releasing the base. Initialize has to succeed before Show, because a connection
 * that was never made is skipped.
 */
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Homing
{

    internal class HomingProfileInfoViewModel : ProfileViewModelBase
    {
        #region private members
        private ParameterEditViewModel _profileDemandValueViewModel;
        private ParameterEditViewModel _profileActualValueViewModel;
        private bool _isDataRecorderEnabled;

        private ViewConnectedParameterProxy _profileDemandValueConnection;
        private ViewConnectedParameterProxy _profileActualValueConnection;
        #endregion

        /// <summary>
        /// Priority is one above the parent's. The property getters create both edit view models
        /// lazily, so hiding the labels here also creates them at construction.
        /// </summary>
        public HomingProfileInfoViewModel(UiElementViewModel parent)
            : base(parent, "InfoViewModel", parent.Priority + 1)
        {
            ProfileDemandValueViewModel.ShowLabel = false;
            ProfileActualValueViewModel.ShowLabel = false;

        }

        #region public properties
        public bool IsDataRecorderEnabled
        {
            get
            {
                return _isDataRecorderEnabled;
            }
            set
            {
                _isDataRecorderEnabled = value;
                OnPropertyChanged("IsDataRecorderEnabled");
            }
        }

        public ParameterEditViewModel ProfileDemandValueViewModel
        {
            get { return _profileDemandValueViewModel ?? (_profileDemandValueViewModel = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel ProfileActualValueViewModel
        {
            get { return _profileActualValueViewModel ?? (_profileActualValueViewModel = new ParameterEditViewModel()); }
        }
        #endregion
        #region ViewModelBase overrides
        /// <summary>
        /// Returns false when there is no axis proxy or when either parameter fails to connect. The
        /// actual value is tried only after the demand value connected, and the base is initialized
        /// only when both succeeded.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            bool ok = false;
            if (DtmAxisProxy != null)
            {
                DcsCanOpenDrive dcs = DtmAxisProxy.DcsCanOpenDrive;
                // PositionDemandValue
                if (DtmAxisProxy.ConnectParameter(dcs.PositionDemandValue.Index, dcs.PositionDemandValue.SubIndex, out _profileDemandValueConnection))
                {
                    // Cache mode means reads of this connection are served from the cache.
                    _profileDemandValueConnection.ReadAccessMode = ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Cache;
                    ProfileDemandValueViewModel.InitModel(_profileDemandValueConnection);
                    ok = true;
                }
                // PositionActualValue
                if (ok && (ok = DtmAxisProxy.ConnectParameter(dcs.PositionActualValue.Index, dcs.PositionActualValue.SubIndex, out _profileActualValueConnection)))
                {
                    _profileActualValueConnection.ReadAccessMode = ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode.Cache;
                    ProfileActualValueViewModel.InitModel(_profileActualValueConnection);
                }
            }
            if (ok)
            {
                ok = base.Initialize(mode);
            }
            return ok;
        }
        public override bool Show()
        {
            // The base result is returned as is; the connection steps below do not change it.
            bool ok = base.Show();
            if (_profileDemandValueConnection != null)
            {
                // Auto update is started before InitModelData, so the first data the view receives
                // already comes from a running connection.
                _profileDemandValueConnection.StartAutoUpdate(1);
                ProfileDemandValueViewModel.InitModelData();
            }
            if (_profileActualValueConnection != null)
            {
                _profileActualValueConnection.StartAutoUpdate(1);
                ProfileActualValueViewModel.InitModelData();
            }
            return ok;
        }

        public override bool Hide()
        {
            // When the demand connection exists, its stop result replaces the base result. The
            // actual-value connection is stopped only if that stop succeeded.
            bool ok = base.Hide();
            if (_profileDemandValueConnection != null)
            {
                ok = _profileDemandValueConnection.StopAutoUpdate();
            }
            if (ok && _profileActualValueConnection != null)
            {
                ok = _profileActualValueConnection.StopAutoUpdate();
            }
            return ok;
        }

        public override bool Release(UiElementInitializeMode mode)
        {
            // Hide's result is ignored, so Release reports only the base result.
            Hide();
            return base.Release(mode);
        }
        #endregion
    }
}
