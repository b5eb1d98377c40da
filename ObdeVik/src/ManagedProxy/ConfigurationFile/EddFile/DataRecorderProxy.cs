/*
 * The native core binds one typed callback through InitCallbackInterface; every other member then
 * forwards its arguments to that callback unchanged and returns its result. Data comes back
 * through ref arguments: the parameter lists for the four parameter getters, and group, trigger
 * and mode for the trigger selection. ResetCallbackInterface unbinds it, after which the
 * forwarding members answer false again. The callback field is the only state, so the proxy keeps
 * no copy of lists or selection.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile
{
    /// <summary>
    /// The data recorder of the device description: its parameter groups, active channel count
    /// and trigger selection, read through the callback. Each member returns false or 0 while no
    /// callback is registered; list getters then leave the caller's list as passed in.
    /// </summary>
    public class DataRecorderProxy : IInteropCallbackInit
    {
        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IDataRecorderProxyCallback _proxyCallback;

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool ret = false;

            var newCallback = callback as IDataRecorderProxyCallback;
            // Null leaves any earlier callback in place and returns false; a non-null one replaces
            // it.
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
        /// Hands back the stored callback as the untyped interface, or null before any binding and
        /// after ResetCallbackInterface.
        /// </summary>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        public bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.ConnectParameterDictionary(parameterDictionaryProxy);
            }
            return retVal;
        }

        /// <summary>
        /// ref lets the callback fill the caller's list or replace it; check the result before
        /// reading the list, since without a callback the reference comes back unchanged.
        /// </summary>
        public bool GetParameters(ref List<ParameterEntryProxy> parameterEntryProxies)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetParameters(ref parameterEntryProxies);
            }
            return retVal;
        }

        public bool GetBufferParameters(ref List<ParameterEntryProxy> parameterEntryProxies)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetBufferParameters(ref parameterEntryProxies);
            }
            return retVal;
        }

        public bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetConfigurationParameters(ref parameterEntryProxies);
            }
            return retVal;
        }

        public bool GetPrecedingSamplesRatioParameters(ref List<ParameterEntryProxy> parameterEntryProxies)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetPrecedingSamplesRatioParameters(ref parameterEntryProxies);
            }
            return retVal;
        }

        /// <summary>
        /// All three ref arguments are filled by one callback call, so group, trigger and mode
        /// describe the same selection; TriggerGroupProxy.GetSelectedTrigger returns only trigger
        /// and mode.
        /// </summary>
        public bool GetSelectedTrigger(ref TriggerGroupProxy triggerGroupProxy, ref TriggerBaseProxy triggerBaseProxy, ref TriggerModeProxy triggerModeProxy)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetSelectedTrigger(ref triggerGroupProxy, ref triggerBaseProxy, ref triggerModeProxy);
            }
            return retVal;
        }

        /// <summary>
        /// The three proxies go to the callback together in one call; nothing here checks that they
        /// belong together, and the result is false without a callback.
        /// </summary>
        public bool SetSelectedTrigger(TriggerGroupProxy triggerGroupProxy, TriggerBaseProxy triggerBaseProxy, TriggerModeProxy triggerModeProxy)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.SetSelectedTrigger(triggerGroupProxy, triggerBaseProxy, triggerModeProxy);
            }
            return retVal;
        }
    }
}
