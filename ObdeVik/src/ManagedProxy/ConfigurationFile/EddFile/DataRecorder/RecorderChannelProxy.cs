/*
 * The native core binds a callback with InitCallbackInterface, reads it back with
 * GetCallbackInterface and drops it with ResetCallbackInterface; no other member uses the stored
 * callback.
 */
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    /// <summary>
    /// One recorder channel of the device description, made by the native core, which binds its
    /// callback.
    /// </summary>
    public class RecorderChannelProxy : IInteropCallbackInit
    {
        private IRecorderChannelProxyCallback _proxyCallback = null;

        /// <summary>
        /// Virtual so a derived proxy can extend the binding; any non-null callback returns true,
        /// while null returns false and keeps the earlier one.
        /// </summary>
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
