/*
 * Reads one recorded sample's value and timestamp through an attached callback. Either read
 * reports 0.0 when no callback is attached or the callback reports failure.
 */
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples
{
    public class DataRecorderSampleProxy : IInteropCallbackInit
    {
        private IDataRecorderSampleProxyCallback _proxyCallback;
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var proxyCallback = callback as IDataRecorderSampleProxyCallback;

            if (callback != null)
            {
                _proxyCallback = proxyCallback;

                result = true;
            }

            return result;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Because a failure also yields 0.0, a real zero value can't be told apart from a missing
        /// one here.
        /// </summary>
        public double GetValue()
        {
            var result = 0.0;
            double value;

            if (_proxyCallback != null && _proxyCallback.GetValue(out value))
            {
                result = value;
            }

            return result;
        }

        /// <summary>
        /// The timestamp comes from a separate callback call, so the value and the timestamp are
        /// two independent reads.
        /// </summary>
        public double GetTimestamp()
        {
            var result = 0.0;
            double value;

            if (_proxyCallback != null && _proxyCallback.GetTimestamp(out value))
            {
                result = value;
            }

            return result;
        }
    }
}
