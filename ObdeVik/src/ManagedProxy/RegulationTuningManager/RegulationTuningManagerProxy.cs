namespace ObdeVik.ManagedProxy.RegulationTuningManager
{
    using System;
    using System.Threading;
    using CommonNetLib.InteropFramework.Interfaces;
    using ObdeVik.ManagedProxy.RegulationTuningManager.Events;
    using ObdeVik.ManagedProxy.RegulationTuningManager.Interfaces;

    /// <summary>
    /// Interface for regulation tuning manager proxy
    /// </summary>
    public class RegulationTuningManagerProxy : IInteropCallbackInit
    {
        /// <summary>
        /// state of the RegulationTuningManager
        /// </summary>
        public enum RegulationTuningManagerState
        {
            /// <summary>
            /// Stopped
            /// </summary>
            Stopped,

            /// <summary>
            /// Running
            /// </summary>
            Running
        }

        /// <summary>
        /// Tuning control types
        /// </summary>
        public enum TuningControl
        {
            /// <summary>
            /// Unknown
            /// </summary>
            Unknown,

            /// <summary>
            /// Current
            /// </summary>
            Current,

            /// <summary>
            /// Position
            /// </summary>
            Position
        }

        /// <summary>
        /// Tuning type
        /// </summary>
        public enum TuningType
        {
            /// <summary>
            /// Unknown
            /// </summary>
            Unknown,

            /// <summary>
            /// Auto
            /// </summary>
            Auto,

            /// <summary>
            /// Auto verify
            /// </summary>
            AutoVerify,

            /// <summary>
            /// Manual
            /// </summary>
            Manual
        }

        #region Variables

        /// <summary>
        /// reference to the proxy callback interface
        /// </summary>
        private IRegulationTuningManagerProxyCallback _proxyCallback;

        /// <summary>
        /// guid of the last lock call
        /// </summary>
        private Guid _activeGuid;

        /// <summary>
        /// flag indicates that the proxy is stopping
        /// </summary>
        private bool _stopping;

        #endregion

        /// <summary>
        /// Initializes the callback interface of this instance.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <returns>True = success, False = failed</returns>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool success = false;

            // cast to the callback interface that was implemented by the manual proxy class
            IRegulationTuningManagerProxyCallback castedTuningCallback =
                callback as IRegulationTuningManagerProxyCallback;

            if (callback != null)
            {
                this._proxyCallback = castedTuningCallback;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Resets the callback interface of this instance.
        /// </summary>
        public void ResetCallbackInterface()
        {
            this._proxyCallback = null;
        }

        /// <summary>
        /// Gets the callback interface of this instance.
        /// </summary>
        /// <returns>IInteropCallback with callback interface information</returns>
        public IInteropCallback GetCallbackInterface()
        {
            return this._proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// State changed event
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChange;

        /// <summary>
        /// Locks the specified access to the regulation unit for this GUID
        /// </summary>
        /// <param name="guid">The unique guid which is used as locking id</param>
        /// <returns>True when successful</returns>
        public bool Lock(Guid guid)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.Lock(guid))
            {
                // set active guid
                this._activeGuid = guid;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Unlocks the specified access of the regulation unit
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <returns>True when successful</returns>
        public bool Unlock(Guid guid)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.Unlock(guid))
            {
                // reset active guid
                this._activeGuid = Guid.Empty;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Resets the regulation tuning.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <returns>True when successful</returns>
        public bool ResetRegulationTuning(Guid guid)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.ResetRegulationTuning(guid))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Sets the tuning control (current or  position).
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="tuningControl">The tuning control.</param>
        /// <returns>True when successful</returns>
        public bool SetTuningControl(Guid guid, TuningControl tuningControl)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.SetTuningControl(guid, (int)tuningControl))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Initializes the test signal.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="period">The period.</param>
        /// <param name="amplitude">The amplitude.</param>
        /// <returns>True when successful</returns>
        public bool InitTestSignal(Guid guid, long period, long amplitude)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.InitTestSignal(guid, period, amplitude))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Initializes the test signal.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="positionOne">The position one.</param>
        /// <param name="positionTwo">The position two.</param>
        /// <param name="velocity">The velocity.</param>
        /// <param name="acceleration">The acceleration.</param>
        /// <param name="deceleration">The deceleration.</param>
        /// <returns>True when successful</returns>
        public bool InitTestSignal(Guid guid, long positionOne, long positionTwo, long velocity, long acceleration, long deceleration)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.InitTestSignal(guid, positionOne, positionTwo, velocity, acceleration, deceleration))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Starts the tuning.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="tuningType">Type of the tuning.</param>
        /// <returns>True when successful</returns>
        public bool StartTuning(Guid guid, TuningType tuningType)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.StartTuning(guid, (int)tuningType))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Stops the tuning.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <returns>True when successful</returns>
        public bool StopTuning(Guid guid)
        {
            bool success = false;

            // if instance is ready process command
            if (this._proxyCallback != null && this._proxyCallback.StopTuning(guid))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Converts the to regulation tuning manager state.
        /// </summary>
        /// <param name="value">Input value</param>
        /// <returns>RegulationTuningManagerState instance</returns>
        public static RegulationTuningManagerState ConvertToRegulationTuningManagerState(int value)
        {
            RegulationTuningManagerState regState = RegulationTuningManagerState.Stopped;

            // Values outside the enum fall to the default branch and map to Stopped. For example,
            // 7 gives Stopped.
            switch ((RegulationTuningManagerState)value)
            {
                case RegulationTuningManagerState.Stopped:
                case RegulationTuningManagerState.Running:
                    regState = (RegulationTuningManagerState)value;
                    break;
                default:
                    break;
            }

            return regState;
        }

        /// <summary>
        /// Called when [state change].
        /// </summary>
        /// <param name="stateValue">The state value.</param>
        public virtual void OnRegulationTuningManagerStateChange(int stateValue)
        {
            EventHandler<StateChangedEventArgs> handler = this.StateChange;
            if (handler != null)
            {
                RegulationTuningManagerState state = ConvertToRegulationTuningManagerState(stateValue);
                handler(this, new StateChangedEventArgs(state));
                // _stopping is cleared only when at least one handler is subscribed. Release waits
                // on that flag.
                if (state == RegulationTuningManagerState.Stopped)
                {
                    this._stopping = false;
                }
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        /// <returns>True = success, False = failed</returns>
        internal bool Release()
        {
            bool success = false;

            // Without an active lock there is nothing to stop, and the method returns false.
            if (Guid.Empty != this._activeGuid)
            {
                // The flag is set before StopTuning so a Stopped notification raised during the
                // call can clear it.
                this._stopping = true;
                this.StopTuning(this._activeGuid);

                // wait for stopped event but not longer than 10 sec
                TimeSpan timeout = new TimeSpan(0, 0, 10);
                DateTime stopTime = System.DateTime.Now;
                do
                {
                    // The loop polls every 200 ms for at most 10 s, which is about 50 polls. It
                    // always sleeps at least once, even if the flag is already clear.
                    Thread.Sleep(200);
                }
                while (this._stopping && stopTime.Add(timeout) > System.DateTime.Now);                

                // reset registered callbacks (causes destruction of the last delegate instance)
                this.StateChange = (EventHandler<StateChangedEventArgs>)Delegate.RemoveAll(this.StateChange, this.StateChange);
                // Reset and unlock use the guid still held after the handlers are removed. Unlock
                // comes last, so the reset happens while the lock is still held.
                this.ResetRegulationTuning(this._activeGuid);
                this.Unlock(this._activeGuid);
                // true is reported whenever a lock was held, whatever the stop, reset and unlock
                // calls returned.
                success = true;
            }

            return success;
        }
    }
}
