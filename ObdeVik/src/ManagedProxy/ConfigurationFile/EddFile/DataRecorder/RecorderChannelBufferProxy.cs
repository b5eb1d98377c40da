/*
 * Forwards buffer-size and buffer-parameter queries for a recorder channel to a callback object
 * attached with InitCallbackInterface and detached with ResetCallbackInterface. Until a callback
 * is attached, or after a reset, each query returns a neutral result instead of throwing.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    public class RecorderChannelBufferProxy : IInteropCallbackInit
    {
        private IRecorderChannelBufferProxyCallback _proxyCallback;

        /// <summary>
        /// Returns 0 when no callback is attached, so zero can also mean that no size is known.
        /// </summary>
        public uint GetBufferSize()
        {
            var bufferSize = 0u;

            if (_proxyCallback != null)
            {
                bufferSize = _proxyCallback.GetBufferSize();
            }

            return bufferSize;
        }


        /// <summary>
        /// The callback receives parametersList by ref and may fill it or replace it; false means
        /// no callback is attached or the callback reported failure.
        /// </summary>
        public bool GetBufferParameters(ref List<ParameterEntryProxy> parametersList)
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetBufferParameters(ref parametersList);
            }

            return result;
        }
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var proxyCallback = callback as IRecorderChannelBufferProxyCallback;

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
