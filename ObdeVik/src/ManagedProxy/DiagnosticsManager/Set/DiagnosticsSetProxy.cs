/*
 * Managed-side view of a diagnostic test set whose data comes from a callback interface attached
 * at runtime. InitCallbackInterface stores the callback only if it has the set callback type, and
 * ResetCallbackInterface drops it. With no callback, Name returns an empty string, State returns
 * NotInitialized and Units returns an empty list. Otherwise each read queries the callback again.
 * State turns the callback's integer into the enum and maps unknown values to NotInitialized.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Set
{
    public class DiagnosticsSetProxy : IInteropCallbackInit
    {
        /// Proxy callback interface.
        private IDiagnosticsSetProxyCallback _proxyCallback;

        /// <summary>
        /// Initialize callback interface.
        /// </summary>
        /// <param name="callback">Proxy callback interface.</param>
        /// <returns>Success of operation.</returns>
        public bool InitCallbackInterface( IInteropCallback callback )
        {
            var retVal = false;

            // A callback of any other type returns false and leaves any previously stored callback
            // in place.
            if ( callback is IDiagnosticsSetProxyCallback )
            {
                _proxyCallback = (IDiagnosticsSetProxyCallback)callback;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Reset callback interface.
        /// </summary>
        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        /// <summary>
        /// Gets callback interface.
        /// </summary>
        /// <returns>Callback interface or null.</returns>
        public IInteropCallback GetCallbackInterface()
        {
            // Returns null once ResetCallbackInterface has run or before any successful
            // InitCallbackInterface.
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Gets Name of diagnostic test set.
        /// </summary>
        public string Name
        {
            get
            {
                //  Get name of Set
                var setName = string.Empty;

                if ( _proxyCallback != null )
                {
                    setName = _proxyCallback.GetName();
                }

                return setName;
            }
        }

        /// <summary>
        /// Gets state of diagnostic test set.
        /// </summary>
        public DiagnosticsManagerSetState State
        {
            get
            {
                var state = DiagnosticsManagerSetState.NotInitialized;

                if ( _proxyCallback != null )
                {
                    var value = _proxyCallback.GetState();
                    state = ConvertToDiagnosticsManagerSetState( value );
                }

                return state;
            }
        }

        /// <summary>
        /// Gets units (tests) of diagnostics test set.
        /// </summary>
        public List<DiagnosticsTestProxy> Units
        {
            get
            {
                // Every read builds a new list that the callback fills, so changes a caller makes
                // to the list do not affect later reads.
                var units = new List<DiagnosticsTestProxy>();

                if ( _proxyCallback != null )
                {
                    _proxyCallback.GetUnits( units );
                }

                return units;
            }
        }

        /// <summary>
        /// Diagnostics manager set state.
        /// </summary>
        public enum DiagnosticsManagerSetState
        {
            /// <summary>
            /// The numeric values matter because the converter casts the callback's integer
            /// straight to this enum: Initialized is 1 and NotExecutable is 6. Reordering members
            /// changes the mapping.
            /// </summary>
            NotInitialized = 0,
            Initialized,
            Executing,
            Interrupted,
            Failed,
            Finished,
            NotExecutable
        }

        private static DiagnosticsManagerSetState ConvertToDiagnosticsManagerSetState( int value )
        {
            var diagnosticsManagerSetState = DiagnosticsManagerSetState.NotInitialized;

            // Example: 3 casts to Interrupted and is kept. Values 0, 7 or -1 match no case and
            // stay NotInitialized.
            switch ( (DiagnosticsManagerSetState)value )
            {
                case DiagnosticsManagerSetState.Initialized:
                case DiagnosticsManagerSetState.Executing:
                case DiagnosticsManagerSetState.Interrupted:
                case DiagnosticsManagerSetState.Failed:
                case DiagnosticsManagerSetState.Finished:
                case DiagnosticsManagerSetState.NotExecutable:
                    diagnosticsManagerSetState = (DiagnosticsManagerSetState)value;
                    break;
            }

            return diagnosticsManagerSetState;
        }
    }
}
