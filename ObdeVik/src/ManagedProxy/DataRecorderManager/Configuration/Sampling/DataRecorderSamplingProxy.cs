/*
 * Exposes the sampling settings of a recorder configuration that a native callback holds. Each
 * property and Get/Set method forwards one call, and setters raise PropertyChanged with a value
 * name only when the callback accepts the write, so views refresh only after real changes.
 * CopyFrom moves settings from a second instance by reading through that instance's callback and
 * writing through this one, in the order period, maximum samples, then recorded samples.
 */
using System.ComponentModel;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling {
    /// <summary>
    /// Sampling part of a recorder configuration: sampling period, sample counts and total time,
    /// read and written through the callback. Without one, reads and writes return false or 0.
    /// Each accepted write raises PropertyChanged, because the linked values may have changed too.
    /// </summary>
    public class DataRecorderSamplingProxy : IInteropCallbackInit, INotifyPropertyChanged {
        #region Private members

        /// <summary>
        /// Null until InitCallbackInterface and after ResetCallbackInterface; every member checks
        /// it first.
        /// </summary>
        private IDataRecorderSamplingProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        public bool InitCallbackInterface(IInteropCallback callback) {
            bool status = false;

            var proxyCallback = callback as IDataRecorderSamplingProxyCallback;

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
        /// 0 when no callback is set or the read fails.
        /// </summary>
        public int MaxNbOfSamples {
            get {
                int maxNbOfSamples = 0;
                if (_proxyCallback != null) {
                    // The bool result is ignored; the getter returns whatever the callback left in
                    // the ref, starting from 0.
                    _proxyCallback.GetMaxNbOfSamples(ref maxNbOfSamples);
                }
                return maxNbOfSamples;
            }
            set {
                // Only this property's name is raised, even if the callback adjusted linked
                // values; listeners that show period, total time or the other count have to read
                // them again.
                if (_proxyCallback != null && _proxyCallback.SetMaxNbOfSamples(value)) {
                    OnPropertyChanged("MaxNbOfSamples");
                }
            }
        }

        public int NbOfRecordedSamples {
            get {
                int nbOfSamples = 0;
                if (_proxyCallback != null) {
                    _proxyCallback.GetNbOfRecordedSamples(ref nbOfSamples);
                }
                return nbOfSamples;
            }
            set {
                if (_proxyCallback != null && _proxyCallback.SetNbOfRecordedSamples(value)) {
                    OnPropertyChanged("NbOfRecordedSamples");
                }
            }
        }

        public bool GetSamplingPeriod(ref double samplingPeriod, ref string unit, ref uint decimalPlaces) {
            // The && short-circuits, so without a callback the refs keep exactly the values the
            // caller passed in and false is returned.
            return _proxyCallback != null && _proxyCallback.GetSamplingPeriod(ref samplingPeriod, ref unit, ref decimalPlaces);
        }

        public bool GetSamplingPeriodRange(ref double minSamplingPeriod, ref double maxSamplingPeriod) {
            return _proxyCallback != null && _proxyCallback.GetSamplingPeriodRange(ref minSamplingPeriod, ref maxSamplingPeriod);
        }

        /// <summary>
        /// Both SetSamplingPeriod overloads raise the name "SamplingPeriod", which no property of
        /// this class declares, so listeners must match the string itself.
        /// </summary>
        public bool SetSamplingPeriod(double samplingPeriod, string unit, uint decimalPlaces) {
            bool status = false;
            if (_proxyCallback != null && _proxyCallback.SetSamplingPeriod(samplingPeriod, unit, decimalPlaces)) {
                OnPropertyChanged("SamplingPeriod");
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Unlike the three-argument overload, no unit or decimal places are sent to the callback,
        /// only the number.
        /// </summary>
        public bool SetSamplingPeriod(double samplingPeriod) {
            bool status = false;
            if (_proxyCallback != null && _proxyCallback.SetSamplingPeriod(samplingPeriod)) {
                OnPropertyChanged("SamplingPeriod");
                status = true;
            }
            return status;
        }

        public bool GetMaxNbOfSamplesRange(ref int minMaxNbOfSamples, ref int maxMaxNbOfSamples) {
            return _proxyCallback != null && _proxyCallback.GetMaxNbOfSamplesRange(ref minMaxNbOfSamples, ref maxMaxNbOfSamples);
        }

        public bool GetTotalTime(ref double totalTime, ref string unit, ref uint decimalPlaces) {
            return _proxyCallback != null && _proxyCallback.GetTotalTime(ref totalTime, ref unit, ref decimalPlaces);
        }

        public bool GetTotalTimeRange(ref double minTotalTime, ref double maxTotalTime) {
            return _proxyCallback != null && _proxyCallback.GetTotalTimeRange(ref minTotalTime, ref maxTotalTime);
        }

        /// <summary>
        /// No range check happens here; a caller can test against GetTotalTimeRange first, and a
        /// value the callback refuses returns false with no event.
        /// </summary>
        public bool SetTotalTime(double totalTime) {
            bool status = false;
            if (_proxyCallback != null && _proxyCallback.SetTotalTime(totalTime)) {
                OnPropertyChanged("TotalTime");
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Copies the sampling period (with its unit and decimal places) and the sample counts. The
        /// total time follows from them. A null source, or a period the source cannot read,
        /// leaves the period as it is.
        /// </summary>
        public void CopyFrom(DataRecorderSamplingProxy source) {
            if (source != null) {
                // These defaults matter only when the source has no callback; its
                // GetSamplingPeriod then returns false and no period is written here.
                double samplingPeriod = 0;
                string unit = string.Empty;
                uint decimalPlaces = 0;
                if (source.GetSamplingPeriod(ref samplingPeriod, ref unit, ref decimalPlaces)) {
                    SetSamplingPeriod(samplingPeriod, unit, decimalPlaces);
                }
                // The counts are copied after the period because each accepted write may make the
                // callback adjust linked values, and a later write overrides such an adjustment. A
                // source without a callback reads 0 for both counts, and those zeros are still
                // written.
                MaxNbOfSamples = source.MaxNbOfSamples;
                NbOfRecordedSamples = source.NbOfRecordedSamples;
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
