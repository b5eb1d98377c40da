/*
 * Exposes a recorder configuration's name, parameter unique ids and parameter reading through a
 * callback interface registered by the interop layer. Until a callback is set, or after
 * ResetCallbackInterface, every member returns an empty or false result instead of calling
 * through.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    public class RecorderConfigurationProxy : IInteropCallbackInit
    {
        #region fields

        private IRecorderConfigurationProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        /// <summary>
        /// Stores the callback cast to the recorder-specific interface; the result is true whenever
        /// a callback is passed.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;
            var callInterface = callback as IRecorderConfigurationProxyCallback;
            if (callback != null)
            {
                _proxyCallback = callInterface;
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

        #endregion

        public string Name
        {
            get
            {
                var name = "";
                if (_proxyCallback != null)
                {
                    name = _proxyCallback.GetName();
                }
                return name;
            }
        }

        /// <summary>
        /// Builds a new list on every read and lets the callback fill it, so callers get an
        /// independent copy and an empty list without a callback.
        /// </summary>
        public IEnumerable<string> ParameterUniqueIds
        {
            get
            {
                var parameterUniqueIds = new List<string>();
                if (_proxyCallback != null)
                {
                    _proxyCallback.GetUniqueIds(parameterUniqueIds);
                }
                return parameterUniqueIds;
            }
        }

        /// <summary>
        /// The callback fills or reads the caller's list; without a callback the list is untouched
        /// and false is returned.
        /// </summary>
        public bool ReadParameters(List<ParameterEntryProxy> parameterList)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.ReadParameters(parameterList);
            }
            return result;
        }
    }
}
