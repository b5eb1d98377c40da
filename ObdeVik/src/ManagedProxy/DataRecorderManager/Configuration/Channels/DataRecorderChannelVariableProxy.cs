/*
 * Wraps one recorder-channel variable held by a native callback. InitCallbackInterface stores the
 * typed callback, and every property then reads or writes through it. Label is the only writable
 * value, and a write raises PropertyChanged only when the callback accepts it. Active and
 * Parameter are read-only, and each getter falls back to an empty string, false or null while no
 * callback is set.
 */
using System.ComponentModel;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels {
    /// <summary>
    /// One variable a recorder channel can record, addressed by its label or by index and
    /// subindex. Without a callback, reads give empty values and writes return false.
    /// </summary>
    public class DataRecorderChannelVariableProxy : IInteropCallbackInit, INotifyPropertyChanged {
        #region Private members

        /// <summary>
        /// Null until InitCallbackInterface and again after ResetCallbackInterface; every member
        /// tests it before calling through it.
        /// </summary>
        private IDataRecorderChannelVariableProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        public bool InitCallbackInterface(IInteropCallback callback) {
            bool status = false;

            var proxyCallback = callback as IDataRecorderChannelVariableProxyCallback;

            if (callback != null) {
                _proxyCallback = proxyCallback;
                status = true;
            }

            return status;
        }

        /// <summary>
        /// After this call the proxy acts as unconnected: getters give empty values and Label
        /// writes are ignored without an event.
        /// </summary>
        public void ResetCallbackInterface() {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface() {
            return _proxyCallback as IInteropCallback;
        }

        #endregion

        #region Public members

        public string Label {
            get {
                string label = string.Empty;
                // The reset on failure drops anything the callback wrote into the ref before
                // reporting false, so only a confirmed label is returned.
                if (_proxyCallback != null && !_proxyCallback.GetLabel(ref label)) {
                    label = string.Empty;
                }
                return label;
            }
            set {
                // A refused label, or no callback, raises no event, so bound views keep showing
                // the label the callback still holds.
                if (_proxyCallback != null && _proxyCallback.SetLabel(value)) {
                    OnPropertyChanged("Label");
                }
            }
        }

        public bool Active {
            get {
                bool active = false;
                // Same pattern as Label: a failed read yields false even if the callback had
                // already written into the ref.
                if (_proxyCallback != null && !_proxyCallback.IsActive(ref active)) {
                    active = false;
                }
                return active;
            }
        }

        /// <summary>
        /// The dictionary entry of the variable; null without a callback.
        /// </summary>
        public ParameterEntryProxy Parameter {
            get {
                ParameterEntryProxy parameter = null;
                if (_proxyCallback != null) {
                    parameter = _proxyCallback.GetVariableParameter();
                }
                return parameter;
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
