/*
 * Keeps a list of parameters connected for a view and forwards dictionary, parameter creation,
 * capability queries and read/write requests to a callback object supplied through the interop
 * callback interface. Every forwarding method checks that the callback is set and returns false or
 * null otherwise, so nothing works before InitCallbackInterface succeeds or after
 * ResetCallbackInterface. Parameters connected through the callback are recorded in the local
 * list. DisconnectParameter removes entries from it, and the disconnect-all, start and stop
 * methods walk it. Struct variable calls are handed to the connected parameter object itself and
 * are not tracked in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Interfaces;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using CommonNetLib.InteropFramework.Interfaces;

namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager
{
    public class ParameterViewConnectionManagerProxy : IInteropCallbackInit
    {
        /// <summary>
        /// A parameter is appended each time the callback reports a successful connect, in
        /// connection order, with no check for an entry already present.
        /// </summary>
        private readonly List<ViewConnectedParameterProxy> _connectedParameterList = new List<ViewConnectedParameterProxy>();
        /// <summary>
        /// Set only by InitCallbackInterface. While it is null, every method that needs it reports
        /// failure or returns null.
        /// </summary>
        private IParameterViewConnectionManagerProxyCallback _proxyCallback;

        #region IInteropCallbackInit implementation
        /// <summary>
        /// The as cast yields null both for a null argument and for a callback that does not
        /// implement the proxy interface; in either case the previously stored callback is kept and
        /// false is returned.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;
            var proxyCallback = callback as IParameterViewConnectionManagerProxyCallback;
            if (proxyCallback != null)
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
            // Returns null before a successful InitCallbackInterface and after
            // ResetCallbackInterface.
            return _proxyCallback as IInteropCallback;
        }
        #endregion IInteropCallbackInit implementation

        #region connectionManagement
        /// <summary>
        /// A null entry gives false with connectedParameter set to null; otherwise the entry's
        /// Index and SubIndex select the parameter.
        /// </summary>
        public bool ConnectParameter(ParameterEntryProxy parameterEntry, out ViewConnectedParameterProxy connectedParameter)
        {
            var success = false;
            connectedParameter = null;
            if (parameterEntry != null)
            {
                success = ConnectParameter(parameterEntry.Index, parameterEntry.SubIndex, out connectedParameter);
            }
            return success;
        }

        /// <summary>
        /// The out value is whatever the callback assigned, so callers should rely on the returned
        /// bool. The result is recorded in the list only when the callback returns true, so a
        /// failed connect leaves the list unchanged.
        /// </summary>
        public bool ConnectParameter(ushort index, byte subIndex, out ViewConnectedParameterProxy connectedParameter)
        {
            var success = false;
            connectedParameter = null;
            if (_proxyCallback != null)
            {
                if (_proxyCallback.ConnectParameter(index, subIndex, out connectedParameter))
                {
                    _connectedParameterList.Add(connectedParameter);
                    success = true;
                }
            }
            return success;
        }

        public bool DisconnectParameter(ViewConnectedParameterProxy connectedParameter)
        {
            var success = false;
            if (connectedParameter != null && _proxyCallback != null && _connectedParameterList != null)
            {
                // The entry is removed only after the callback confirms the disconnect. A failed
                // disconnect therefore keeps the parameter in the list, where
                // DisconnectAllParameters will try it again.
                if (_proxyCallback.DisconnectParameter(connectedParameter))
                {
                    _connectedParameterList.Remove(connectedParameter);
                    success = true;
                }
            }
            return success;
        }

        public bool DisconnectAllParameters()
        {
            var success = false;
            if (_connectedParameterList != null)
            {
                success = true;
                // The loop walks backward because each successful DisconnectParameter removes an
                // element. With three entries, removing index 2, then 1, then 0 never shifts an
                // element that is still to be visited. A forward loop would skip the element that
                // moves into a removed slot.
                for (var i = _connectedParameterList.Count - 1; i >= 0; i--)
                {
                    // only if disconnect fail, return failure
                    if (!DisconnectParameter(_connectedParameterList[i]))
                    {
                        // The loop continues after a failure so the remaining parameters are still
                        // disconnected. An empty list returns true.
                        success = false;
                    }
                }
            }
            return success;
        }

        public bool ConnectStructVariable(ViewConnectedParameterProxy connectedParameter, ParameterStructVariableProxy structVariable, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var success = false;
            connectedStructVariable = null;
            // A null struct variable gives false. Otherwise its UniqueId is used as the variable
            // identifier.
            if(structVariable != null)
            {
                success = ConnectStructVariable(connectedParameter, structVariable.UniqueId, out connectedStructVariable);
            }
            return success;
        }

        public bool ConnectStructVariable(ViewConnectedParameterProxy connectedParameter, string variableUniqueId, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var success = false;
            connectedStructVariable = null;
            // The struct variable connection is held by the connected parameter object, not by
            // this class's list.
            if (connectedParameter != null)
            {
                success = connectedParameter.ConnectStructVariable(variableUniqueId, out connectedStructVariable);
            }
            return success;
        }

        public bool DisconnectStructVariable(ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var success = false;
            // The owning parameter is taken from the struct variable itself, so no connected
            // parameter argument is needed. A variable without an owner gives false.
            if (connectedStructVariable != null && connectedStructVariable.ConnectedParameter != null)
            {
                var connectedParameter = connectedStructVariable.ConnectedParameter;
                if (connectedParameter != null)
                {
                    if (connectedParameter.DisconnectStructVariable(connectedStructVariable))
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        public bool DisconnectAllStructVariable(ViewConnectedParameterProxy connectedParameter)
        {
            var success = false;
            if (connectedParameter != null)
            {
                // Returns false for a null parameter. Otherwise the parameter's own result is
                // returned unchanged.
                success = connectedParameter.DisconnectAllStructVariable();
            }
            return success;
        }

        public bool StartParameterConnections()
        {
            // success starts false and is only set inside the loop, so an empty list returns false
            // here, unlike DisconnectAllParameters, which returns true when empty.
            var success = false;
            if (_connectedParameterList != null)
            {
                foreach (var parameter in _connectedParameterList)
                {
                    success = parameter.StartAutoUpdate(1);
                    if (!success)
                    {
                        // Stopping at the first failure leaves later parameters not started, while
                        // earlier ones stay started. The method returns false in that case.
                        break;
                    }
                }
            }
            return success;
        }

        public bool StopParameterConnections()
        {
            var success = false;
            if (_connectedParameterList != null)
            {
                foreach (var parameter in _connectedParameterList)
                {
                    success = parameter.StopAutoUpdate();
                    // As with starting, the first failure ends the loop, so parameters after it
                    // keep updating and false is returned.
                    if (!success)
                    {
                        break;
                    }
                }
            }
            return success;
        }
        #endregion connection management

        #region Helper methods
        public ParameterDictionaryProxy CreateParameterDictionary()
        {
            ParameterDictionaryProxy newParameterDictionary = null;
            if (_proxyCallback != null)
            {
                // Returns null when no callback is set, so callers must check the result before
                // use.
                newParameterDictionary = _proxyCallback.CreateParameterDictionary();
            }
            return newParameterDictionary;
        }

        public bool DeleteParameterDictionary(ParameterDictionaryProxy parameterDictionary)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                // The dictionary is passed to the callback unchanged, without a null check here.
                success = _proxyCallback.DeleteParameterDictionary(parameterDictionary);
            }
            return success;
        }

        public ParameterEntryProxy CreateParameter(ushort index, byte subIndex)
        {
            ParameterEntryProxy newparameter = null;
            if (_proxyCallback != null)
            {
                // The index and sub-index pair is passed straight to the callback, which creates
                // the entry.
                newparameter = _proxyCallback.CreateParameter(index, subIndex);
            }
            return newparameter;
        }

        public bool DeleteParameter(ParameterEntryProxy parameterEntry)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                success = _proxyCallback.DeleteParameter(parameterEntry);
            }
            return success;
        }

        public bool IsParameterSupported(ushort index, byte subIndex)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                // A false result from this and the other two capability queries cannot tell an
                // unsupported parameter apart from a missing callback.
                success = _proxyCallback.IsParameterSupported(index, subIndex);
            }
            return success;
        }

        public bool IsParameterWritable(ushort index, byte subIndex)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                success = _proxyCallback.IsParameterWritable(index, subIndex);
            }
            return success;
        }

        public bool IsParameterReadable(ushort index, byte subIndex)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                success = _proxyCallback.IsParameterReadable(index, subIndex);
            }
            return success;
        }
        #endregion Helper methods

        #region access methods
        public bool ReadParameters(List<ParameterEntryProxy> parameterList, ReadAccessMode accessMode)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                // The list and access mode are forwarded unchanged, and the callback's result is
                // returned as is.
                success = _proxyCallback.ReadParameters(parameterList, accessMode);
            }
            return success;
        }

        public bool ReadParameter(ParameterEntryProxy parameter, ReadAccessMode accessMode)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                success = _proxyCallback.ReadParameter(parameter, accessMode);
            }
            return success;
        }

        public bool WriteParameters(List<ParameterEntryProxy> parameterList, WriteAccessMode accessMode)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                // Like the read methods, the write methods return false without a callback and
                // otherwise return the callback's result directly.
                success = _proxyCallback.WriteParameters(parameterList, accessMode);
            }
            return success;
        }

        public bool WriteParameter(ParameterEntryProxy parameter, WriteAccessMode accessMode)
        {
            var success = false;
            if (_proxyCallback != null)
            {
                success = _proxyCallback.WriteParameter(parameter, accessMode);
            }
            return success;
        }
        #endregion access methods
    }
}
