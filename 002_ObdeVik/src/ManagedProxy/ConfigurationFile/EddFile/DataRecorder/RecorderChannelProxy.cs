using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    /// <summary>
    /// Wraps one recorder channel of the device description: its identity, the recorded variable
    /// and its samples. Each member returns a default or false while no callback is bound.
    /// </summary>
    public class RecorderChannelProxy : IInteropCallbackInit
    {
        private IRecorderChannelProxyCallback _proxyCallback = null;

        public string GetUniqueId()
        {
            string retVal = string.Empty;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetUniqueId();
            }
            return retVal;
        }

        public string GetName()
        {
            string retVal = string.Empty;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetName();
            }
            return retVal;
        }

        /// <summary>
        /// 0 while unbound, which cannot be told apart from the first channel.
        /// </summary>
        public int GetChannelIndex()
        {
            int retVal = 0;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetChannelIndex();
            }
            return retVal;
        }

        /// <summary>
        /// The variables offered for the given user level; the callback may replace the list.
        /// </summary>
        public bool GetRecorderVariableSelection(ref List<ParameterEntryProxy> parameterEntryProxies, string userLevel)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetRecorderVariableSelection(ref parameterEntryProxies, userLevel);
            }
            return retVal;
        }

        public bool SetRecorderVariable(ParameterEntryProxy parameterEntry)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.SetRecorderVariable(parameterEntry);
            }
            return retVal;
        }

        public bool SetRecorderVariable(string index, string subIndex)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.SetRecorderVariable(index, subIndex);
            }
            return retVal;
        }

        public bool ResetRecorderVariable()
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.ResetRecorderVariable();
            }
            return retVal;
        }

        public int GetNbOfSamples()
        {
            int retVal = 0;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetNbOfSamples();
            }
            return retVal;
        }

        public bool GetSampleValue(int sampleIndex, ref double value, ref string valueUnit, ref double time, ref string timeUnit)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetSampleValue(sampleIndex, ref value, ref valueUnit, ref time, ref timeUnit);
            }
            return retVal;
        }

        public bool GetSampleValue(int sampleIndex, ref string value, ref string valueUnit, ref string time, ref string timeUnit)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetSampleValue(sampleIndex, ref value, ref valueUnit, ref time, ref timeUnit);
            }
            return retVal;
        }

        public bool SetSampleValue(int sampleIndex, string value)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.SetSampleValue(sampleIndex, value);
            }
            return retVal;
        }

        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool retVal = false;
            IRecorderChannelProxyCallback callbackConv = callback as IRecorderChannelProxyCallback;
            if (callback != null)
            {
                _proxyCallback = callbackConv;
                retVal = true;
            }
            return retVal;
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
