/*
 * Wraps a diagnostics test reached through an attached callback and exposes its name, a state
 * mapped onto the local enum, and its child tests as further proxies. Each property queries the
 * callback on every read. With no callback attached, they return an empty name, NotInitialized and
 * an empty list.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test.Interfaces;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Test
{
    public class DiagnosticsTestProxy : IInteropCallbackInit
    {
        /// <summary>
        /// Members are numbered from 0 in declaration order, so NotInitialized is 0 and Disabled is
        /// 5; the raw ints from the callback are read against these values.
        /// </summary>
        public enum DiagnosticsManagerTestState
        {
            NotInitialized,
            Initialized,
            Executing,
            Passed,
            Failed,
            Disabled
        };
        
        private IDiagnosticsTestProxyCallback _proxyCallback;
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var proxyCallback = callback as IDiagnosticsTestProxyCallback;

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

        public string Name
        {
            get
            {
                var result = string.Empty;

                if (_proxyCallback != null)
                {
                    result = _proxyCallback.GetName();
                }

                return result;
            }
        }

        public DiagnosticsManagerTestState State
        {
            get
            {
                var result = DiagnosticsManagerTestState.NotInitialized;

                if (_proxyCallback != null)
                {
                    var value = _proxyCallback.GetState();
                    result = ConvertToDiagnosticsManagerTestState(value);
                }

                return result;
            }
        }

        /// <summary>
        /// A new list is created on each read and handed to the callback to fill, so every access
        /// returns a separate snapshot.
        /// </summary>
        public List<DiagnosticsTestProxy> Tests
        {
            get
            {
                var result = new List<DiagnosticsTestProxy>();

                if (_proxyCallback != null)
                {
                    _proxyCallback.GetTests(result);
                }

                return result;
            }
        }

        /// <summary>
        /// Values 1 to 5 pass through unchanged, and any other int, including 0, negatives and
        /// values above 5, yields NotInitialized. For example, 3 becomes Passed and 9 becomes
        /// NotInitialized.
        /// </summary>
        private static DiagnosticsManagerTestState ConvertToDiagnosticsManagerTestState(int value)
        {
            var result = DiagnosticsManagerTestState.NotInitialized;

            switch ((DiagnosticsManagerTestState)value)
            {
                case DiagnosticsManagerTestState.Initialized:
                case DiagnosticsManagerTestState.Executing:
                case DiagnosticsManagerTestState.Passed:
                case DiagnosticsManagerTestState.Failed:
                case DiagnosticsManagerTestState.Disabled:
                    
                    result = (DiagnosticsManagerTestState)value;
                    break;
            }

            return result;
        }
    }
}
