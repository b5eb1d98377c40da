using CommonNetLib.HelpFramework.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;

namespace CommonNetLib.HelpFramework
{
    /// <summary>
    /// Hands help requests of the views to the help sink of the frame application. Every member
    /// returns false while no callback is attached.
    /// </summary>
    public class HelpSinkProviderProxy : IInteropCallbackInit
    {
        private IHelpSinkProviderProxyCallback _proxyCallback;

        /// <summary>
        /// Returns true whenever a non-null callback is passed in. The stored reference is that
        /// callback cast to IHelpSinkProviderProxyCallback.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            if (callback != null)
            {
                _proxyCallback = callback as IHelpSinkProviderProxyCallback;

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

        public bool ShowHelp(uint helpId)
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.ShowHelp(helpId);
            }

            return result;
        }

        public bool RefreshDynamicHelp(uint helpId)
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.RefreshDynamicHelp(helpId);
            }

            return result;
        }
    }
}
