/*
 * Wraps one data recorder configuration for binding: identity, label, predefined flag and
 * acquisition mode are read and written through a callback object supplied by the interop layer,
 * while sampling, trigger and channel settings live in child proxies held here. Every change,
 * including a change inside a child proxy, is raised as PropertyChanged under the matching
 * property name. Until InitCallbackInterface stores a callback, the callback-backed properties
 * return empty, false or Undefined. CopyFrom pulls a second configuration's mode, sampling,
 * trigger and channel values into this one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration {
    public class DataRecorderConfigurationProxy : IInteropCallbackInit, INotifyPropertyChanged {
        #region Private members

        /// <summary>
        /// Backs every property except Selected and the child proxies; it is null until
        /// InitCallbackInterface succeeds and again after ResetCallbackInterface.
        /// </summary>
        private IDataRecorderConfigurationProxyCallback _proxyCallback;
        /// <summary>
        /// Held only in this object and never passed to the callback.
        /// </summary>
        private bool _selected;

        #endregion

        #region IInteropCallbackInit

        /// <summary>
        /// Stores the argument cast to the configuration callback interface and returns true; a
        /// null argument returns false and leaves the current callback unchanged.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback) {
            bool status = false;

            // Convert generic callback into an ConfigurationProxy callback
            var proxyCallback = callback as IDataRecorderConfigurationProxyCallback;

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

        /// <summary>
        /// The setter reads the current value through this getter first, so assigning the same id
        /// makes no callback call and raises no event.
        /// </summary>
        public string UniqueId {
            get {
                if (_proxyCallback != null) {
                    return _proxyCallback.GetUniqueId();
                }
                return string.Empty;
            }
            set {
                if (UniqueId != value) {
                    if (_proxyCallback != null) {
                        _proxyCallback.SetUniqueId(value);
                    }
                    OnPropertyChanged("UniqueId");
                }
            }
        }

        public string Label {
            get {
                if (_proxyCallback != null) {
                    return _proxyCallback.GetLabel();
                }
                return string.Empty;
            }
            set {
                if (Label != value) {
                    if (_proxyCallback != null) {
                        _proxyCallback.SetLabel(value);
                    }
                    OnPropertyChanged("Label");
                }
            }
        }

        /// <summary>
        /// Read-only; false whenever no callback is stored.
        /// </summary>
        public bool Predefined {
            get {
                return _proxyCallback != null && _proxyCallback.IsPredefined();
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool Selected {
            get { return _selected; }
            set {
                _selected = value;
                OnPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// The mode crosses the callback as an int and is cast back to the enum; without a callback
        /// the getter yields Undefined.
        /// </summary>
        public DataRecorderAcquisitionMode AcquisitionMode {
            get {
                var mode = DataRecorderAcquisitionMode.Undefined;
                if (_proxyCallback != null) {
                    mode = (DataRecorderAcquisitionMode)_proxyCallback.GetAcquisitionMode();
                }

                return mode;
            }
            set {
                if (AcquisitionMode != value) {
                    if (_proxyCallback != null) {
                        _proxyCallback.SetAcquisitionMode((int)value);
                    }
                    OnPropertyChanged("AcquisitionMode");
                }
            }
        }

        /// <summary>
        /// Subscribes the new proxy so that any change inside it is raised here as a change of
        /// "Sampling".
        /// </summary>
        public DataRecorderSamplingProxy Sampling {
            get { return _samplingProxy; }
            set {
                _samplingProxy = value;
                if (_samplingProxy != null) {
                    _samplingProxy.PropertyChanged += OnSamplingPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Subscribes the new proxy so that any change inside it is raised here as a change of
        /// "Trigger".
        /// </summary>
        public DataRecorderTriggerProxy Trigger {
            get { return _triggerProxy; }
            set {
                _triggerProxy = value;
                if (_triggerProxy != null) {
                    _triggerProxy.PropertyChanged += OnTriggerPropertyChanged;
                }
            }
        }

        public List<DataRecorderChannelProxy> Channels {
            get { return _channelProxies; }
        }

        private void OnSamplingPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
            OnPropertyChanged("Sampling");
        }

        private void OnTriggerPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
            OnPropertyChanged("Trigger");
        }

        private void OnChannelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) {
            OnPropertyChanged("Channels");
        }

        /// <summary>
        /// A null channel is ignored; otherwise the channel is appended and its changes are raised
        /// here as a change of "Channels".
        /// </summary>
        public void AddChannel(DataRecorderChannelProxy channel) {
            if (channel != null) {
                _channelProxies.Add(channel);
                channel.PropertyChanged += OnChannelPropertyChanged;
            }
        }
        #endregion

        #region Configuration parameter
        #region Sampling
        /// <summary>
        /// Starts as a new instance, so Sampling is non-null unless the setter assigns null.
        /// </summary>
        private DataRecorderSamplingProxy _samplingProxy = new DataRecorderSamplingProxy();
        #endregion


        #region Trigger

        private DataRecorderTriggerProxy _triggerProxy = new DataRecorderTriggerProxy();

        #endregion


        #region Channels

        /// <summary>
        /// Channels returns this list itself, and AddChannel is the path that both appends and
        /// subscribes.
        /// </summary>
        private List<DataRecorderChannelProxy> _channelProxies = new List<DataRecorderChannelProxy>();

        #endregion


        /// <summary>
        /// A null source does nothing; the mode goes through its setter, so an event fires only
        /// when it differs. Channels are copied by position and only when both lists have the same
        /// length: with 3 and 3 channels, index 0 copies from 0, 1 from 1 and 2 from 2; with 3 and
        /// 2 none are copied.
        /// </summary>
        public void CopyFrom(DataRecorderConfigurationProxy source) {
            if (source != null) {
                AcquisitionMode = source.AcquisitionMode;
                Sampling.CopyFrom(source.Sampling);
                Trigger.CopyFrom(source.Trigger);
                if (Channels.Count == source.Channels.Count) {
                    int sourceChannelIndex = 0;
                    foreach (DataRecorderChannelProxy channelProxy in Channels) {
                        channelProxy.CopyFrom(source.Channels[sourceChannelIndex]);
                        sourceChannelIndex++;
                    }
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        [global::ObdeVik.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot make the call fail.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
