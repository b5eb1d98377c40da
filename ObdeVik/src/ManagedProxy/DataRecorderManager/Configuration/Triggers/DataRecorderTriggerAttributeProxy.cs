/*
 * Presents one trigger attribute held by a native callback as a name, a numeric value with unit, a
 * range and a default display format. Value and range travel to the callback as doubles. The long
 * overloads call the double ones and then round or widen, so both share one path. SetValue raises
 * PropertyChanged("Value") only on accepted writes. CopyFrom reads another attribute's value and
 * writes it here through the same SetValue.
 */
using System.ComponentModel;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers {
    /// <summary>
    /// One attribute of the active trigger (level, hysteresis, ...). The callback holds it as a
    /// double; the long overloads convert. Without a callback, reads give empty values and writes
    /// return false.
    /// </summary>
    public class DataRecorderTriggerAttributeProxy : IInteropCallbackInit, INotifyPropertyChanged {
        #region Private members

        /// <summary>
        /// Null until InitCallbackInterface and after ResetCallbackInterface; every member tests it
        /// before use.
        /// </summary>
        private IDataRecorderTriggerAttributeProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        public bool InitCallbackInterface(IInteropCallback callback) {
            bool status = false;

            var proxyCallback = callback as IDataRecorderTriggerAttributeProxyCallback;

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

        public string Name {
            get {
                if (_proxyCallback != null) {
                    return _proxyCallback.GetName();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Unknown when no callback is set or the read fails.
        /// </summary>
        public ValueFormat DefaultValueFormat {
            get {
                ValueFormat valueFormat = ValueFormat.Unknown;
                uint decimalPlaces = 0;
                // The decimal places read here are discarded. DecimalPlaces makes its own call, so
                // reading both properties costs two callback calls.
                if (_proxyCallback != null && !_proxyCallback.GetDefaultValueFormat(ref valueFormat, ref decimalPlaces)) {
                    valueFormat = ValueFormat.Unknown;
                }
                return valueFormat;
            }
        }

        public uint DecimalPlaces {
            get {
                ValueFormat valueFormat = ValueFormat.Unknown;
                uint decimalPlaces = 0;
                // On failure only the decimal places are reset; the format read in the same call
                // is dropped.
                if (_proxyCallback != null && !_proxyCallback.GetDefaultValueFormat(ref valueFormat, ref decimalPlaces)) {
                    decimalPlaces = 0;
                }
                return decimalPlaces;
            }
        }

        /// <summary>
        /// Index of the recorder channel the attribute refers to; -1 when unknown.
        /// </summary>
        public int ChannelIndex {
            get {
                int channelIndex = -1;
                // -1 stands for no known channel; because a failed read may already have written
                // the ref, it is set back to -1.
                if (_proxyCallback != null && !_proxyCallback.GetChannelIndex(ref channelIndex)) {
                    channelIndex = -1;
                }
                return channelIndex;
            }
        }

        public bool GetValue(ref double value, ref string unit) {
            return _proxyCallback != null && _proxyCallback.GetValue(ref value, ref unit);
        }

        /// <summary>
        /// The value is rounded to the nearest long.
        /// </summary>
        public bool GetValue(ref long value, ref string unit) {
            bool status = false;
            double doubleValue = 0;
            if (GetValue(ref doubleValue, ref unit)) {
                // System.Math.Round uses round-half-to-even by default: 2.5 gives 2, 3.5 gives 4
                // and -2.5 gives -2. The unit comes straight from the double overload.
                value = (long)System.Math.Round(doubleValue);
                status = true;
            }
            return status;
        }

        public bool SetValue(double value) {
            bool status = false;
            if (_proxyCallback != null && _proxyCallback.SetValue(value)) {
                OnPropertyChanged("Value");
                status = true;
            }
            return status;
        }

        public bool SetValue(long value) {
            // Widening to double is exact only up to 2^53; 9007199254740993, for example, reaches
            // the callback as 9007199254740992.
            return SetValue((double)value);
        }

        public bool GetRange(ref double minValue, ref double maxValue) {
            return _proxyCallback != null && _proxyCallback.GetRange(ref minValue, ref maxValue);
        }

        /// <summary>
        /// The bounds are rounded to the nearest long.
        /// </summary>
        public bool GetRange(ref long minValue, ref long maxValue) {
            bool status = false;
            double min = 0;
            double max = 0;
            if (GetRange(ref min, ref max)) {
                // Each bound is rounded on its own with the same half-to-even rule, so a range of
                // 0.5 to 2.5 becomes 0 to 2.
                minValue = (long)System.Math.Round(min);
                maxValue = (long)System.Math.Round(max);
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Copies the value of the source attribute; a null source, or a value the source cannot
        /// read, changes nothing.
        /// </summary>
        public void CopyFrom(DataRecorderTriggerAttributeProxy source) {
            if (source != null) {
                double value = 0;
                // The unit is read but not passed on, because SetValue takes only a number; the
                // value is copied as a bare number without its unit.
                string unit = string.Empty;
                if (source.GetValue(ref value, ref unit)) {
                    SetValue(value);
                }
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
