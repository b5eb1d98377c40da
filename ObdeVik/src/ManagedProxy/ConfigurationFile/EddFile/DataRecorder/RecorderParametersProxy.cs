using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    /// <summary>
    /// Recorder parameters of the device description, made by the native core, which binds their
    /// callback.
    /// </summary>
    public class RecorderParametersProxy : IInteropCallbackInit
    {
        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IRecorderParametersProxyCallback _proxyCallback;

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
