/*
 * Forwards diagnostics control and queries to a callback interface stored by
 * InitCallbackInterface, and raises two change events when the On methods at the end are invoked.
 * The test-set calls (init, start, stop, enable and disable a test, select a failure reaction) and
 * the configuration queries return false when no callback is set; the queries pass their ref
 * arguments through so the callback can fill them. IsDiagnosticsAvailable likewise reports false
 * without a callback.
 */
using System;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure;
using ObdeVik.ManagedProxy.DiagnosticsManager.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration;

namespace ObdeVik.ManagedProxy.DiagnosticsManager
{
	public class DiagnosticsManagerProxy : IInteropCallbackInit
	{
		private IDiagnosticsManagerProxyCallback _proxyCallback;

		public bool InitCallbackInterface(IInteropCallback callback)
		{
		    bool ret = false;

		    // The result is true whenever callback is non-null; if it does not implement
		    // IDiagnosticsManagerProxyCallback the field becomes null and every forwarding member
		    // returns false.
		    var newCallback = callback as IDiagnosticsManagerProxyCallback;
		    if (callback != null)
		    {
                _proxyCallback = newCallback;
                ret = true;
		    }

		    return ret;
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
		/// Raised by OnDiagnosticsManagerSetStateChange with this proxy as sender and empty event
		/// data.
		/// </summary>
		public event EventHandler SetStateChange;

		/// <summary>
		/// Is raised when the test measurement state has changed.
		/// </summary>
		public event EventHandler TestStateChange;

		#region Diagnostics members

        public bool InitTestSet()
		{
            bool ret = false;

            if (_proxyCallback != null)
            {
                ret = _proxyCallback.InitTestSet();
            }

            return ret;
		}

		public bool StartTestSet()
		{
			// Unlike InitTestSet, the result only says that a callback was present and the call
			// was made; it carries nothing back from the callback. StopTestSet works the same way.
			bool ret = false;

            if (_proxyCallback != null)
            {
                _proxyCallback.StartTestSet();
                ret = true;
            }

            return ret;
		}

		public bool StopTestSet()
		{
            bool ret = false;

            if (_proxyCallback != null)
            {
                _proxyCallback.StopTestSet();
                ret = true;
            }

            return ret;
		}

		public bool EnableTest(uint testUnit, int test)
		{
		    // testUnit and test are passed on without any check here, and the result is the
		    // callback's own.
		    bool ret = false;

            if (_proxyCallback != null)
            {
                ret = _proxyCallback.EnableTest(testUnit, test);
            }

            return ret;
		}

		public bool DisableTest(uint testUnit, int test)
		{
            bool ret = false;

            if (_proxyCallback != null)
            {
                ret = _proxyCallback.DisableTest(testUnit, test);
            }

            return ret;
		}

        public bool SelectFailureReaction(uint failureIndex)
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                ret = _proxyCallback.SelectFailureReaction(failureIndex);
            }

            return ret;
        }

		#endregion

		#region Diagnostics members

		/// <summary>
		/// Called by the native framework to get the current system configuration state.
		/// </summary>
		public bool GetSystemConfiguration(ref DiagnosticsSystemConfigurationProxy systemConfiguration)
		{
			// Without a callback the ref argument is left as the caller passed it and false is
			// returned; GetTestSet and GetActiveFailureSet behave the same way.
			bool ret = false;

			if (_proxyCallback != null)
			{
				ret = _proxyCallback.GetSystemConfiguration(ref systemConfiguration);
			}

			return ret;
		}

		/// <summary>
		/// Called by the native framework to get the current testset configuration state.
		/// </summary>
		public bool GetTestSet(ref DiagnosticsSetProxy testSet)
		{
            bool ret = false;

			if (_proxyCallback != null)
			{
				ret = _proxyCallback.GetTestSet(ref testSet);
			}

            return ret;
		}

		/// <summary>
		/// Called by the native framework to get the current failureset configuration state.
		/// </summary>
		public bool GetActiveFailureSet(ref DiagnosticsFailureSetProxy failureSet)
		{
            bool ret = false;

			if (_proxyCallback != null)
			{
				ret = _proxyCallback.GetActiveFailureSet(ref failureSet);
			}

            return ret;
		}

		#endregion

        public virtual void OnDiagnosticsManagerSetStateChange()
        {
            // Checks for subscribers first, since invoking a null event would throw; a new
            // EventArgs is created on each raise, and OnDiagnosticsManagerTestStateChange does the
            // same for TestStateChange.
            if (SetStateChange != null)
            {
                SetStateChange(this, new EventArgs());
            }
        }

        public virtual void OnDiagnosticsManagerTestStateChange()
        {
            if (TestStateChange != null)
            {
                TestStateChange(this, new EventArgs());
            }
        }

        public bool IsDiagnosticsAvailable()
        {
            bool available = false;
            if (_proxyCallback != null)
            {
                available = _proxyCallback.IsDiagnosticsAvailable();
            }
            return available;
        }
    }
}
