/*
 * Lets managed code read one data recorder channel through a native callback: the channel's index
 * and its current samples. After InitCallbackInterface attaches the callback, the public
 * GetSamples asks the callback to fill a list of sample proxies. It converts each proxy to a
 * DataRecorderSample and then asks the callback to release its samples. With no callback attached,
 * each query returns its default: index 0, or false with an empty list.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples
{
    public class DataRecorderChannelSamplesProxy : IInteropCallbackInit
    {
        private IDataRecorderChannelSamplesProxyCallback _proxyCallback;

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var success = false;
            var nativeCallback = callback as IDataRecorderChannelSamplesProxyCallback;
            // Returns false only for a null callback.
            if (callback != null)
            {
                _proxyCallback = nativeCallback;
                success = true;
            }
            return success;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }
 
        public uint GetChannelIndex()
        {
            // Stays 0 when there is no callback or the callback reports failure, so a result of 0
            // can also mean the read failed.
            uint channelIndex = 0;
            uint tempChannelIndex = 0;
            if (_proxyCallback != null && _proxyCallback.GetChannelIndex(out tempChannelIndex))
            {
                channelIndex = tempChannelIndex;
            }
            return channelIndex;
        }

        private bool GetSamples(List<DataRecorderSampleProxy> samples)
        {
            var success = false;
            if (_proxyCallback != null && _proxyCallback.GetSamples(samples))
            {
                success = true;
            }
            return success;
        }

        public bool GetSamples(out List<DataRecorderSample> samples)
        {
            var success = false;
            List<DataRecorderSampleProxy> samplesProxy = new List<DataRecorderSampleProxy>();
            samples = new List<DataRecorderSample>();
            // If fetching fails, nothing is converted, release is not requested, and the caller
            // gets false with an empty list.
            if (GetSamples(samplesProxy))
            {
                foreach (DataRecorderSampleProxy sampleProxy in samplesProxy)
                {
                    samples.Add((DataRecorderSample)sampleProxy);
                }
                // Release is requested only after every sample has been converted, and the method
                // returns the release outcome, so false can come back with a filled list.
                success = ReleaseSamples();
            }

            return success;
        }

        private bool ReleaseSamples()
        {
            var success = false;
            if (_proxyCallback != null && _proxyCallback.ReleaseSamples())
            {
                success = true;
            }
            return success;
        }
    }
}
