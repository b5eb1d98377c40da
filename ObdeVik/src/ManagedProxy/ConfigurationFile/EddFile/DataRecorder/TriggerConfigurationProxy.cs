/*
 * Keeps the attribute proxies of a trigger configuration in a list that is created with the object
 * and handed out as a live collection. It also holds a typed callback that callers bind through
 * InitCallbackInterface, clear with ResetCallbackInterface and read back with
 * GetCallbackInterface.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    public class TriggerConfigurationProxy : IInteropCallbackInit
    {
        #region private members

        /// <summary>
        /// Null until the first successful bind, and null again after ResetCallbackInterface.
        /// </summary>
        private ITriggerConfigurationProxyCallback _proxyCallback;

        #endregion

        #region properties

        /// <summary>
        /// Returns the backing list itself, so callers that add or remove items change this
        /// object's contents.
        /// </summary>
        public ICollection<TriggerAttributeProxy> TriggerAttributes
        {
            get { return _triggerAttributeList; }
        }

        #endregion

        #region proxy callback

        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;

            // init proxy callback
            var proxyCallback = callback as ITriggerConfigurationProxyCallback;

            // Success depends on the argument being non-null, not on the cast, so a non-null
            // callback of another type returns true and leaves the field null.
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

        #region constructors

        public TriggerConfigurationProxy()
        {
        }

        #endregion

        #region private members

        /// <summary>
        /// Field initializers run before the constructor body wherever they sit in the class, so
        /// the list exists from construction on.
        /// </summary>
        private readonly List<TriggerAttributeProxy> _triggerAttributeList = new List<TriggerAttributeProxy>();

        #endregion
    }
}
