using System;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary
{
    /// <summary>
    /// Identity and visibility shared by plain and structured dictionary entries, read through a
    /// native callback. Every member falls back to a neutral value (empty string, 0, false) while
    /// no callback is bound.
    /// </summary>
    public abstract class ParameterEntryBaseProxy : IInteropCallbackInit, ICloneable
    {
        #region proxy callback

        private IParameterEntryBaseProxyCallback _proxyCallback;

        #endregion

        #region methods

        /// <summary>
        /// Returns true whenever a non-null callback is given; one that is not an
        /// IParameterEntryBaseProxyCallback leaves the typed field null.
        /// </summary>
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool initSuccess = false;

            // init proxy callback
            IParameterEntryBaseProxyCallback proxyCallback = callback as IParameterEntryBaseProxyCallback;

            if (callback != null)
            {
                _proxyCallback = proxyCallback;

                initSuccess = true;
            }

            return initSuccess;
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
        /// A copy bound to the same native entry.
        /// </summary>
        public abstract object Clone();

        #endregion

        #region properties

        public string UniqueId
        {
            get
            {
                // create variable
                string value = String.Empty;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetUniqueId();
                }

                return value;
            }
        }

        public ushort Index
        {
            get
            {
                // create variable
                ushort value = 0;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetIndex();
                }

                return value;
            }
        }

        public string Label
        {
            get
            {
                // create variable
                string value = String.Empty;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetParameterName();
                }

                return value;
            }
        }

        public bool Visible
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsVisible();
                }

                return value;
            }
        }

        #endregion
    }
}
