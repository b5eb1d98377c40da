using System.Collections.Generic;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses
{
    /// <summary>
    /// Base of the info and details view models that show drive values of a single-target profile:
    /// each value is connected in the minimized initialize and updated while shown.
    /// </summary>
    internal abstract class ProfileValuesViewModelBase : SingleTargetProfileViewModelBase
    {
        private readonly List<KeyValuePair<ViewConnectedParameterProxy, ParameterEditViewModel>> _connections = new List<KeyValuePair<ViewConnectedParameterProxy, ParameterEditViewModel>>();

        protected ProfileValuesViewModelBase(UiElementViewModel parent, string uniqueId)
            : base(parent, uniqueId, parent.Priority + 1)
        {
        }

        /// <summary>
        /// The drive objects shown, each with its editor.
        /// </summary>
        protected abstract IEnumerable<KeyValuePair<CANopenObject, ParameterEditViewModel>> GetValues();

        /// <summary>
        /// The minimized mode connects the values in order; the first failure stops the rest and
        /// the base initialize is skipped. Other modes succeed without a connection.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            bool ok = mode != UiElementInitializeMode.Minimized;
            if (!ok && DtmAxisProxy != null)
            {
                ok = true;
                _connections.Clear();
                foreach (var value in GetValues())
                {
                    ViewConnectedParameterProxy connection;
                    if (!(ok = DtmAxisProxy.ConnectParameter(value.Key.Index, value.Key.SubIndex, out connection)))
                    {
                        break;
                    }
                    connection.ReadAccessMode = ReadAccessMode.Cache;
                    value.Value.ShowLabel = false;
                    value.Value.InitModel(connection);
                    _connections.Add(new KeyValuePair<ViewConnectedParameterProxy, ParameterEditViewModel>(connection, value.Value));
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
            bool ok = base.Show();
            foreach (var connection in _connections)
            {
                connection.Key.StartAutoUpdate(1);
                connection.Value.InitModelData();
            }
            return ok;
        }

        public override bool Hide()
        {
            bool ok = base.Hide();
            foreach (var connection in _connections)
            {
                connection.Key.StopAutoUpdate();
            }
            return ok;
        }

        public override bool Release(UiElementInitializeMode mode)
        {
            Hide();
            return base.Release(mode);
        }
    }
}
