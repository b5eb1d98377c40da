/*
 * Forwards every query and setting of a data-recorder buffer to a callback interface that
 * InitCallbackInterface stores, so nothing returns real data until that call has succeeded. Each
 * member first checks the stored callback and, when it is missing, returns a neutral default: null
 * for the reference properties, 0 for counts, sizes and the sampling period, and false for the
 * bool methods, leaving any ref arguments as the caller passed them. ResetCallbackInterface clears
 * the link again, after which all members fall back to these defaults.
 */
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    /// <summary>
    /// Wrapper class of <see cref="CommonNetLib.ConfigurationFile.EddFile.DataRecorder.Records.RecorderBuffer"/>.
    /// </summary>
    public class RecorderBufferProxy : IInteropCallbackInit
    {
        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IRecorderBufferProxyCallback _proxyCallback;

        /// <summary>
        /// Get SamplingPeriod reference.
        /// </summary>
        public ParameterEntryProxy SamplingPeriodReference
        {
            get
            {
                // The callback fills a separate local, and only a true result copies it out, so a
                // failed lookup yields null rather than whatever the callback left in the local.
                ParameterEntryProxy entry = null;
                if (_proxyCallback != null)
                {
                    ParameterEntryProxy entryLocal = null;
                    if (_proxyCallback.GetSamplingPeriodReference(ref entryLocal))
                    {
                        entry = entryLocal;
                    }
                }
                return entry;
            }
        }

        /// <summary>
        /// Get PrecedingSamplesRatio reference.
        /// </summary>
        public ParameterEntryProxy PrecedingSamplesRatioReference
        {
            get
            {
                // Same pattern as SamplingPeriodReference: null when there is no callback or the
                // lookup reports false.
                ParameterEntryProxy entry = null;
                if (_proxyCallback != null)
                {
                    ParameterEntryProxy entryLocal = null;
                    if (_proxyCallback.GetPrecedingSamplesRatioReference(ref entryLocal))
                    {
                        entry = entryLocal;
                    }
                }
                return entry;
            }
        }

        /// <summary>
        /// Get MaxNbOfSamples reference.
        /// </summary>
        public ParameterEntryProxy MaxNbOfSamplesReference
        {
            get
            {
                // Same pattern again, for the maximum-number-of-samples entry.
                ParameterEntryProxy entry = null;
                if (_proxyCallback != null)
                {
                    ParameterEntryProxy entryLocal = null;
                    if (_proxyCallback.GetMaxNbOfSamplesReference(ref entryLocal))
                    {
                        entry = entryLocal;
                    }
                }
                return entry;
            }
        }

        /// <summary>
        /// Get number of samples from the corresponding recorder buffer.
        /// </summary>
        public int GetNbOfSamples()
        {
            // 0 is the answer both for an empty buffer and for a missing callback, so callers
            // cannot tell the two apart from this value alone.
            int nbOfSamples = 0;
            if (_proxyCallback != null)
            {
                nbOfSamples = _proxyCallback.GetNbOfSamples();
            }
            return nbOfSamples;
        }

        /// <summary>
        /// Get buffer size from the corresponding recorder buffer.
        /// </summary>
        public uint GetBufferSize()
        {
            // The type is unsigned, so the no-callback default is 0u rather than a negative
            // marker.
            uint bufferSize = 0u;
            if (_proxyCallback != null)
            {
                bufferSize = _proxyCallback.GetBufferSize();
            }
            return bufferSize;
        }

        /// <summary>
        /// The list is passed by reference, so the callback may fill the caller's list or replace
        /// it with another instance; without a callback the reference comes back untouched and the
        /// result is false.
        /// </summary>
        public bool GetBufferParameters(ref List<ParameterEntryProxy> parametersList)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.GetBufferParameters(ref parametersList);
            }

            return ret;
        }

        /// <summary>
        /// Works like GetBufferParameters but asks the callback for the configuration parameter
        /// set.
        /// </summary>
        public bool GetConfigurationParameters(ref List<ParameterEntryProxy> parametersList)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.GetConfigurationParameters(ref parametersList);
            }

            return ret;
        }

        public bool GetPrecedingSamplesRatioParameters(ref List<ParameterEntryProxy> parametersList)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.GetPrecedingSamplesRatioParameters(ref parametersList);
            }

            return ret;
        }

        public int GetSamplingPeriod()
        {
            int samplingPeriod = 0;
            if (_proxyCallback != null)
            {
                samplingPeriod = _proxyCallback.GetSamplingPeriod();
            }

            return samplingPeriod;
        }

        /// <summary>
        /// Value, unit text and decimal places come back together through the ref arguments, and
        /// they only carry new data when the result is true.
        /// </summary>
        public bool GetPrecedingTime(ref double precedingTime, ref string unit, ref ulong decimalPlaces)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.GetPrecedingTime(ref precedingTime, ref unit, ref decimalPlaces);
            }

            return ret;
        }

        public bool GetTotalTime(ref double totalTime, ref string unit, ref ulong decimalPlaces)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.GetTotalTime(ref totalTime, ref unit, ref decimalPlaces);
            }

            return ret;
        }

        /// <summary>
        /// Both bounds share the single unit string returned in timeUnit.
        /// </summary>
        public bool GetMinMaxTotalTime(ref double minTime, ref double maxTime, ref string timeUnit)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.GetMinMaxTotalTime(ref minTime, ref maxTime, ref timeUnit);
            }

            return ret;
        }

        /// <summary>
        /// No range check happens here, so the value reaches the callback unchanged even if it lies
        /// outside the bounds from GetMinMaxTotalTime.
        /// </summary>
        public bool SetTotalTime(double totalTime)
        {
            bool ret = false;
            if (_proxyCallback != null)
            {
                ret = _proxyCallback.SetTotalTime(totalTime);
            }

            return ret;
        }

        /// <summary>
        /// The result is true whenever callback is non-null; the field then holds the as-cast
        /// result, which is null when callback does not implement IRecorderBufferProxyCallback, and
        /// in that case every member keeps returning its default.
        /// </summary>
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool ret = false;

            IRecorderBufferProxyCallback newCallback = callback as IRecorderBufferProxyCallback;
            if (callback != null)
            {
                _proxyCallback = newCallback;
                ret = true;
            }

            return ret;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        /// <summary>
        /// Returns the stored callback typed as the general interface, or null before a successful
        /// init or after ResetCallbackInterface.
        /// </summary>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }
    }
}
