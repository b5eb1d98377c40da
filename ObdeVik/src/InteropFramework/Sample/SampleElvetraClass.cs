using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.InteropFramework.Sample.Interfaces;

namespace ObdeVik.InteropFramework.Sample
{
    /// <summary>
    /// Sample of the interop framework: a managed class created by the native core, whose work
    /// goes through the callback set by InitCallbackInterface.
    /// </summary>
    public class SampleElvetraClass : IInteropCallbackInit
    {
        #region Private Fields

        private ISampleElvetraCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        /// <summary>
        /// Stores the typed callback. Returns true when a callback object was given.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;
            var refCallback = callback as ISampleElvetraCallback;

            if (callback != null)
            {
                _proxyCallback = refCallback;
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

        #region Public Methods

        /// <summary>
        /// Hands value and text to the callback; the answer comes back through the ref arguments.
        /// Returns false without a callback.
        /// </summary>
        public bool CallbackMethod(int value, string text, ref int returnValue, ref string returnText)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.CallbackMethod(value, text, ref returnValue, ref returnText);
            }
            return result;
        }

        #endregion
    }
}
