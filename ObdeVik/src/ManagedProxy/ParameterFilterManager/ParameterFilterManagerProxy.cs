/*
 * Forwards parameter-filter queries and changes to a callback object that InitCallbackInterface
 * installs. It also raises FilterAdded and FilterRemoved when the matching On methods are called.
 * While no callback is installed, each forwarding method returns false and leaves its arguments as
 * passed. Otherwise it returns the callback's result. So nothing succeeds before
 * InitCallbackInterface, and ResetCallbackInterface puts the proxy back into that state.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterFilterManager.Events;
using ObdeVik.ManagedProxy.ParameterFilterManager.Interfaces;

namespace ObdeVik.ManagedProxy.ParameterFilterManager
{
    public class ParameterFilterManagerProxy : IInteropCallbackInit
    {
        /// <summary>
        /// This is null until a callback is installed and again after a reset, and every forwarding
        /// method checks it first.
        /// </summary>
        private IParameterFilterManagerProxyCallback _proxyCallback;

        public event EventHandler<ParameterFilterManagerChangedEventArgs> FilterAdded;
        public event EventHandler<ParameterFilterManagerChangedEventArgs> FilterRemoved;

        #region IInteropCallbackInit Members

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var newCallbackInterface = callback as IParameterFilterManagerProxyCallback;
            if (callback != null)
            {
                _proxyCallback = newCallbackInterface;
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
            // Returns null while no callback is installed.
            return _proxyCallback as IInteropCallback;
        }

        #endregion

        /// <summary>
        /// The callback fills the caller's list; with no callback the list is returned untouched.
        /// </summary>
        public bool GetParameterFilterNames(List<string> filterNames)
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetParameterFilterNames(filterNames);
            }

            return result;
        }

        /// <summary>
        /// Through ref, the callback may replace the caller's filter reference; without a callback
        /// the reference stays as passed.
        /// </summary>
        public bool GetParameterFilter(string filterName, ref ParameterFilterProxy parameterFilter)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetParameterFilter(filterName, ref parameterFilter);
            }
            return result;
        }

        public bool SetSelectedParameterFilter(string filterName)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SetSelectedParameterFilter(filterName);
            }
            return result;
        }

        public bool GetSelectedParameterFilter(ref string filterName)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetSelectedParameterFilter(ref filterName);
            }
            return result;
        }

        /// <summary>
        /// The callback may write a new name back into selectedFilterName through ref.
        /// </summary>
        public bool DefineParameterFilter(ref string selectedFilterName)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.DefineParameterFilter(ref selectedFilterName);
            }
            return result;
        }

        public virtual void OnFilterAdded(string filterName)
        {
            // Copying the delegate to a local before the null check means that a handler removed
            // on another thread between the check and the call cannot cause a
            // NullReferenceException.
            var filterAdded = FilterAdded;
            if (filterAdded != null)
            {
                filterAdded(this, new ParameterFilterManagerChangedEventArgs(filterName));
            }
        }

        public virtual void OnFilterRemoved(string filterName)
        {
            // This uses the same local-copy pattern as OnFilterAdded, and both are virtual so
            // subclasses can change how events are raised.
            var filterRemoved = FilterRemoved;
            if (filterRemoved != null)
            {
                filterRemoved(this, new ParameterFilterManagerChangedEventArgs(filterName));
            }
        }
    }
}
