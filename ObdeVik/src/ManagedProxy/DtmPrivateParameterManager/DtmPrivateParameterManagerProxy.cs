using System;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Events;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Interfaces;

namespace ObdeVik.ManagedProxy.DtmPrivateParameterManager
{
    /// <summary>
    /// Managed side of the private parameters the frame keeps for a controller (station id,
    /// position address, user level label, ...). Values are read and written by unique id through
    /// the callback; the native core reports changes through the On* methods. Every member returns
    /// false or 0 while no callback is set.
    /// </summary>
    public class DtmPrivateParameterManagerProxy : IInteropCallbackInit
    {
        #region Private Fields

        private IDtmPrivateParameterManagerProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        /// <summary>
        /// Returns true whenever a non-null callback is passed in. The stored reference is that
        /// callback cast to IDtmPrivateParameterManagerProxyCallback.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;
            var proxyCallback = callback as IDtmPrivateParameterManagerProxyCallback;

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

        #endregion

        #region Events

        public event EventHandler<PrivateParameterChangedEventArgs> PrivateParameterChanged;

        #endregion

        #region Public Methods

        public bool SetPrivateParameter(string uniqueId, string data)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SetPrivateParameter(uniqueId, data);
            }
            return result;
        }

        public bool SetPrivateParameter(string uniqueId, long data)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SetPrivateParameter(uniqueId, data);
            }
            return result;
        }

        /// <summary>
        /// data is left untouched when no callback is set.
        /// </summary>
        public bool GetPrivateParameter(string uniqueId, ref string data)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetPrivateParameter(uniqueId, ref data);
            }
            return result;
        }

        public bool GetPrivateParameter(string uniqueId, ref long data)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetPrivateParameter(uniqueId, ref data);
            }
            return result;
        }

        #endregion

        #region Event raising methods

        /// <summary>
        /// Called by the native core when a private parameter has a new value; data is that value
        /// as text.
        /// </summary>
        public virtual void OnPrivateParameterChanged(string uniqueId, string data)
        {
            var handler = PrivateParameterChanged;
            if (handler != null)
            {
                handler(this, new PrivateParameterChangedEventArgs(uniqueId, data));
            }
        }

        #endregion
    }
}
