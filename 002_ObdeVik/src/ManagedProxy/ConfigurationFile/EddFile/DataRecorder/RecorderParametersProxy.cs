using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    /// <summary>
    /// Recorder parameters of the device description: the dictionary entries behind each recorder
    /// setting, and the sample count and times derived from them. Each member returns a default or
    /// false while no callback is registered.
    /// </summary>
    public class RecorderParametersProxy : IInteropCallbackInit
    {
        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IRecorderParametersProxyCallback _proxyCallback;

        /// <summary>
        /// Get number of samples of the recorder.
        /// </summary>
        public int GetNbOfSamples()
        {
            int nbOfSamples = 0;
            if (_proxyCallback != null)
            {
                nbOfSamples = _proxyCallback.GetNbOfSamples();
            }
            return nbOfSamples;
        }

        /// <summary>
        /// The callback may replace the caller's list through ref. Without a callback the list is
        /// left as passed in.
        /// </summary>
        public bool GetParameters(ref List<ParameterEntryProxy> parametersList)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetParameters(ref parametersList);
            }
            return result;
        }

        public bool GetConfigurationParameters(ref List<ParameterEntryProxy> parametersList)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetConfigurationParameters(ref parametersList);
            }
            return result;
        }

        public bool GetPrecedingSamplesParameters(ref List<ParameterEntryProxy> parametersList)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetPrecedingSamplesParameters(ref parametersList);
            }
            return result;
        }

        /// <summary>
        /// Returns 0 when no callback is registered.
        /// </summary>
        public int GetSamplingPeriod()
        {
            int samplingPeriod = 0;
            if (_proxyCallback != null)
            {
                samplingPeriod = _proxyCallback.GetSamplingPeriod();
            }
            return samplingPeriod;
        }

        public bool GetPrecedingTime(ref double precedingTime, ref string unit, ref ulong decimalPlaces)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetPrecedingTime(ref precedingTime, ref unit, ref decimalPlaces);
            }
            return result;
        }

        public bool GetTotalTime(ref double totalTime, ref string unit, ref ulong decimalPlaces)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetTotalTime(ref totalTime, ref unit, ref decimalPlaces);
            }
            return result;
        }

        public bool GetMinMaxTotalTime(ref double minTime, ref double maxTime, ref string timeUnit)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetMinMaxTotalTime(ref minTime, ref maxTime, ref timeUnit);
            }
            return result;
        }

        public bool SetTotalTime(double totalTime)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SetTotalTime(totalTime);
            }
            return result;
        }

        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;
            var proxyCallback = callback as IRecorderParametersProxyCallback;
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
    }
}
