/*
 * Wraps a native callback that supplies a parameter filter's name and the unique IDs of its
 * parameters. InitCallbackInterface attaches the callback, and ResetCallbackInterface detaches it.
 * Before a callback is attached, or after it is reset, the name reads as an empty string and the
 * ID list as empty.
 */
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary
{
    public class ParameterFilterProxy : IInteropCallbackInit
    {
        #region Fields

        /// <summary>
        /// Set by InitCallbackInterface and cleared by ResetCallbackInterface; while it is null
        /// every query falls back to its empty result.
        /// </summary>
        private IParameterFilterProxyCallback _proxyCallback;

        #endregion

        #region Properties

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
        #endregion

        #region Methods
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var success = false;
            var nativeCallback = callback as IParameterFilterProxyCallback;

            // Success depends only on callback being non-null; the field takes whatever the type
            // cast above produced.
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

        public bool IsEmpty()
        {
            // A fresh list is filled on each call, so the callback is asked again every time; with
            // no callback the list stays empty and the filter counts as empty.
            var uniqueIds = new List<string>();
            if (_proxyCallback != null)
            {
                _proxyCallback.GetUniqueIds(uniqueIds);
            }
            return !uniqueIds.Any();
        }

        public IEnumerable<string> ParameterUniqueIds
        {
            get
            {
                // Each read builds and returns a new list rather than a cached one.
                var uniqueIds = new List<string>();
                if (_proxyCallback != null)
                {
                    _proxyCallback.GetUniqueIds(uniqueIds);
                }
                return uniqueIds;
            }
        }

        #endregion
    }
}
