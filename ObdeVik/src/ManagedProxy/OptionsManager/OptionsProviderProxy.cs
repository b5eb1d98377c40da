/*
 * Gives access to options addressed by a group and name pair, forwarding every read and write of
 * values, limits, enum entries and parent-option details to an attached callback. Getters write
 * through ref parameters and return true only when a callback is attached and reports success.
 * With no callback attached, the ref values stay as the caller passed them. Change notification
 * uses the Update event, which OnUpdate raises. RegisterEvents and UnregisterEvents forward to the
 * callback.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.OptionsManager.Interfaces;

namespace ObdeVik.ManagedProxy.OptionsManager
{
    public class OptionsProviderProxy : IInteropCallbackInit
    {
        private IOptionsProviderProxyCallback _proxyCallback;

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var proxyCallback = callback as IOptionsProviderProxyCallback;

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


        /// <summary>
        /// Raised only by OnUpdate; subscribers get the proxy as sender and EventArgs.Empty as
        /// arguments.
        /// </summary>
        public event EventHandler Update;

        /// <summary>
        /// Forwards group and name to the callback; returns false when no callback is attached.
        /// </summary>
        public bool RegisterEvents(string group, string name)
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.RegisterEvents(group, name);
            }

            return result;
        }

        public bool UnregisterEvents()
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.UnregisterEvents();
            }

            return result;
        }

        public virtual void OnUpdate()
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var handler = Update;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// When no callback is attached, value keeps what the caller passed, so a prefilled default
        /// survives a false result in that case.
        /// </summary>
        public bool GetOptionValue(string group, string name, ref bool value)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetOptionValue(group, name, ref value))
            {

                result = true;
            }

            return result;
        }

        public bool GetOptionValue(string group, string name, ref long value)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetOptionValue(group, name, ref value))
            {

                result = true;
            }

            return result;
        }

        public bool GetOptionValue(string group, string name, ref string value)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetOptionValue(group, name, ref value))
            {

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Minimum and maximum are fetched by separate calls, so a range read as two values comes
        /// from two independent queries.
        /// </summary>
        public bool GetOptionValueMin(string group, string name, ref long valueMin)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetOptionValueMin(group, name, ref valueMin))
            {

                result = true;
            }

            return result;
        }

        public bool GetOptionValueMax(string group, string name, ref long valueMax)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetOptionValueMax(group, name, ref valueMax))
            {

                result = true;
            }

            return result;
        }

        /// <summary>
        /// The callback receives the list by ref and may fill it or replace it with another
        /// instance.
        /// </summary>
        public bool GetOptionEnumEntries(string group, string name, ref List<string> enumEntries)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetOptionEnumEntries(group, name, ref enumEntries))
            {

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns the parent option's group, name and type through the three ref strings in one
        /// call.
        /// </summary>
        public bool GetParentOptionInfo(string group, string name, ref string parentGroup, ref string parentName, ref string parentType)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetParentOptionInfo(group, name, ref parentGroup, ref parentName, ref parentType))
            {

                result = true;
            }

            return result;
        }


        /// <summary>
        /// Setters pass values in directly and return the callback's success flag, or false when no
        /// callback is attached; none of them raises Update itself.
        /// </summary>
        public bool SetOptionValue(string group, string name, bool value)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetOptionValue(group, name, value))
            {

                result = true;
            }

            return result;
        }

        public bool SetOptionValue(string group, string name, long value)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetOptionValue(group, name, value))
            {

                result = true;
            }

            return result;
        }

        public bool SetOptionValue(string group, string name, string value)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetOptionValue(group, name, value))
            {

                result = true;
            }

            return result;
        }

        /// <summary>
        /// The limits are set independently, so nothing here checks that the minimum stays at or
        /// below the maximum.
        /// </summary>
        public bool SetOptionValueMin(string group, string name, long valueMin)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetOptionValueMin(group, name, valueMin))
            {

                result = true;
            }

            return result;
        }

        public bool SetOptionValueMax(string group, string name, long valueMax)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetOptionValueMax(group, name, valueMax))
            {

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Passes the caller's list object itself, not a copy.
        /// </summary>
        public bool SetOptionEnumEntries(string group, string name, List<string> enumEntries)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetOptionEnumEntries(group, name, enumEntries))
            {

                result = true;
            }

            return result;
        }
    }
}
