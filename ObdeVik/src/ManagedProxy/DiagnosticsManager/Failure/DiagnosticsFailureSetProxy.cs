/*
 * Exposes the set of diagnostics failures by letting a callback that the interop layer registers
 * fill a fresh list of failure proxies on each request.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Failure
{
    public class DiagnosticsFailureSetProxy : IInteropCallbackInit
    {
        #region fields

        private IDiagnosticsFailureSetProxyCallback _proxyCallback;

        #endregion

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;
            var callInterface = callback as IDiagnosticsFailureSetProxyCallback;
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

        /// <summary>
        /// Returns a new list on every read, so each caller gets its own copy. Without a callback
        /// the list is empty, never null.
        /// </summary>
        public List<DiagnosticsFailureProxy> Failures
        {
            get
            {
                var failures = new List<DiagnosticsFailureProxy>();
                if (_proxyCallback != null)
                {
                    _proxyCallback.GetFailures(failures);
                }
                return failures;
            }
        }
    }
}
