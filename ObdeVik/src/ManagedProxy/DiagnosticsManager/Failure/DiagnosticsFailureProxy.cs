/*
 * Exposes one diagnostics failure's reason text, reaction texts and selection flag by asking a
 * callback interface that the interop layer registers. Every property read calls the callback
 * again, so values are not cached here. Without a callback the texts are empty strings and
 * Selected is false.
 */
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Failure
{
    public class DiagnosticsFailureProxy : IInteropCallbackInit
    {
        #region fields

        private IDiagnosticsFailureProxyCallback _proxyCallback;

        #endregion

        /// <summary>
        /// Stores the callback cast to the failure-specific interface; the result is true whenever
        /// a callback is passed.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;
            var callInterface = callback as IDiagnosticsFailureProxyCallback;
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
        /// Returns string.Empty when no callback is registered.
        /// </summary>
        public string ReasonText
        {
            get
            {
                string reasonText = string.Empty;
                if (_proxyCallback != null)
                {
                    reasonText = _proxyCallback.GetReasonText();
                }
                return reasonText;
            }
        }

        public string ReactionCommonText
        {
            get
            {
                string reactionCommonText = string.Empty;
                if (_proxyCallback != null)
                {
                    reactionCommonText = _proxyCallback.GetReactionCommonText();
                }
                return reactionCommonText;
            }
        }

        public string ReactionText
        {
            get
            {
                string reactionText = string.Empty;
                if (_proxyCallback != null)
                {
                    reactionText = _proxyCallback.GetReactionText();
                }
                return reactionText;
            }
        }

        /// <summary>
        /// Reports false when no callback is registered, so an unbound failure never appears
        /// selected.
        /// </summary>
        public bool Selected
        {
            get
            {
                bool selected = false;
                if (_proxyCallback != null)
                {
                    selected = _proxyCallback.IsSelected();
                }
                return selected;
            }
        }
    }
}
