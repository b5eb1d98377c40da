using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels {
    /// <summary>
    /// One recorder channel: its index, the variables it can record, the active one and whether
    /// it records at all. Without a callback, reads give empty values and writes change nothing.
    /// </summary>
    public class DataRecorderChannelProxy : IInteropCallbackInit, INotifyPropertyChanged {
        #region Private members

        private IDataRecorderChannelProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        public bool InitCallbackInterface(IInteropCallback callback) {
            bool status = false;

            var proxyCallback = callback as IDataRecorderChannelProxyCallback;

            if (callback != null) {
                _proxyCallback = proxyCallback;
                status = true;
            }

            return status;
        }

        public void ResetCallbackInterface() {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface() {
            return _proxyCallback as IInteropCallback;
        }

        #endregion

        #region Public members

        public uint ChannelIndex {
            get {
                uint channelIndex = 0;
                if (_proxyCallback != null && !_proxyCallback.GetChannelIndex(ref channelIndex)) {
                    channelIndex = 0;
                }
                return channelIndex;
            }
            set {
                if (_proxyCallback != null && _proxyCallback.SetChannelIndex(value)) {
                    OnPropertyChanged("ChannelIndex");
                }
            }
        }

        public bool Active {
            get {
                bool active = false;
                if (_proxyCallback != null && !_proxyCallback.IsActive(ref active)) {
                    active = false;
                }
                return active;
            }
            set {
                if (_proxyCallback != null && _proxyCallback.SetActive(value)) {
                    OnPropertyChanged("Active");
                }
            }
        }

        /// <summary>
        /// The variable the channel records; null when none is active. Assigning null resets it.
        /// </summary>
        public DataRecorderChannelVariableProxy ActiveVariable {
            get {
                DataRecorderChannelVariableProxy activeVariable = null;
                if (_proxyCallback != null && !_proxyCallback.GetActiveVariable(ref activeVariable)) {
                    activeVariable = null;
                }
                return activeVariable;
            }
            set {
                if (_proxyCallback != null) {
                    bool changed = value != null
                        ? _proxyCallback.SetActiveVariable(value)
                        : _proxyCallback.ResetActiveVariable();
                    if (changed) {
                        OnPropertyChanged("ActiveVariable");
                    }
                }
            }
        }

        /// <summary>
        /// The variables the channel can record; a new list on each read.
        /// </summary>
        public List<DataRecorderChannelVariableProxy> Variables {
            get {
                var variables = new List<DataRecorderChannelVariableProxy>();
                if (_proxyCallback != null) {
                    _proxyCallback.GetVariableList(variables);
                }
                return variables;
            }
        }

        /// <summary>
        /// Copies the on/off state and the active variable, which is matched by label among this
        /// channel's variables; without a match the active variable is reset. A null source
        /// changes nothing.
        /// </summary>
        public void CopyFrom(DataRecorderChannelProxy source) {
            if (source != null) {
                Active = source.Active;
                DataRecorderChannelVariableProxy sourceVariable = source.ActiveVariable;
                DataRecorderChannelVariableProxy variable = null;
                if (sourceVariable != null) {
                    variable = Variables.FirstOrDefault(item => item != null && item.Label == sourceVariable.Label);
                }
                ActiveVariable = variable;
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        [global::ObdeVik.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
