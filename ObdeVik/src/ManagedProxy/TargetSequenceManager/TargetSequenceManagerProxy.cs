namespace ObdeVik.ManagedProxy.TargetSequenceManager
{
    using System;
    using System.Collections.Generic;
    using CommonNetLib.InteropFramework.Interfaces;
    using ObdeVik.ManagedProxy.DtmAxis.Definitions;
    using ObdeVik.ManagedProxy.TargetSequenceManager.Events;
    using ObdeVik.ManagedProxy.TargetSequenceManager.Interfaces;

    /// <summary>
    /// Interface for target sequence manager proxy
    /// </summary>
    public class TargetSequenceManagerProxy : IInteropCallbackInit
    {
        /// <summary>
        /// state of the TargetSequenceManager
        /// </summary>
        public enum TargetSequenceManagerState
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

        #region Variables

        /// <summary>
        /// reference to the proxy callback interface
        /// </summary>
        private ITargetSequenceManagerProxyCallback _proxyCallback;

        /// <summary>
        /// guid of the last lock call
        /// </summary>
        private Guid _activeGuid;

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
            ITargetSequenceManagerProxyCallback castedCallback = callback as ITargetSequenceManagerProxyCallback;

            if (callback != null)
            {
                this._proxyCallback = castedCallback;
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
        /// Locks the access to the target sequence unit for this GUID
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
        /// Unlocks the access of the target sequence unit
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
        /// Removes all targets of the sequence.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <returns>True when successful</returns>
        public bool ResetSequence(Guid guid)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.ResetSequence(guid))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Sets the operation mode the sequence runs in.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="operationMode">The Cia402 operation mode.</param>
        /// <returns>True when successful</returns>
        public bool SetOperationMode(Guid guid, Cia402OperationMode operationMode)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.SetOperationMode(guid, (int)operationMode))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Sets how many times the sequence is run.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="value">The number of sequences.</param>
        /// <returns>True when successful</returns>
        public bool SetNumberOfSequences(Guid guid, long value)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.SetNumberOfSequences(guid, value))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Adds a current target.
        /// </summary>
        /// <returns>The index of the new target, -1 without a callback</returns>
        public int AddTarget(Guid guid, long targetCurrent, long pulseWidth)
        {
            int targetIndex = -1;

            if (this._proxyCallback != null)
            {
                targetIndex = this._proxyCallback.AddTarget(guid, targetCurrent, pulseWidth);
            }

            return targetIndex;
        }

        /// <summary>
        /// Adds a velocity target.
        /// </summary>
        /// <returns>The index of the new target, -1 without a callback</returns>
        public int AddTarget(Guid guid, long targetVelocity, long acceleration, long deceleration, long plateauTime)
        {
            int targetIndex = -1;

            if (this._proxyCallback != null)
            {
                targetIndex = this._proxyCallback.AddTarget(guid, targetVelocity, acceleration, deceleration, plateauTime);
            }

            return targetIndex;
        }

        /// <summary>
        /// Adds a position target.
        /// </summary>
        /// <returns>The index of the new target, -1 without a callback</returns>
        public int AddTarget(Guid guid, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime)
        {
            int targetIndex = -1;

            if (this._proxyCallback != null)
            {
                targetIndex = this._proxyCallback.AddTarget(guid, targetPosition, targetType, profileType, velocity, acceleration, deceleration, plateauTime);
            }

            return targetIndex;
        }

        /// <summary>
        /// Changes a current target added before.
        /// </summary>
        /// <returns>True when successful</returns>
        public bool ChangeTarget(Guid guid, int targetIndex, long targetCurrent, long pulseWidth)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.ChangeTarget(guid, targetIndex, targetCurrent, pulseWidth))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Changes a velocity target added before.
        /// </summary>
        /// <returns>True when successful</returns>
        public bool ChangeTarget(Guid guid, int targetIndex, long targetVelocity, long acceleration, long deceleration, long plateauTime)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.ChangeTarget(guid, targetIndex, targetVelocity, acceleration, deceleration, plateauTime))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Changes a position target added before.
        /// </summary>
        /// <returns>True when successful</returns>
        public bool ChangeTarget(Guid guid, int targetIndex, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.ChangeTarget(guid, targetIndex, targetPosition, targetType, profileType, velocity, acceleration, deceleration, plateauTime))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Fills the lists with the data recorded during the last sequence.
        /// </summary>
        /// <returns>True when successful</returns>
        public bool GetRecordedData(List<int> demandValue, List<int> actualValue, List<int> errorValue, List<int> timeStamp)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.GetRecordedData(demandValue, actualValue, errorValue, timeStamp))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Starts the sequence.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <param name="recordData">True to record demand, actual and error values.</param>
        /// <param name="dummySequence">True to run the sequence without moving.</param>
        /// <returns>True when successful</returns>
        public bool StartSequence(Guid guid, bool recordData, bool dummySequence = false)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.StartSequence(guid, recordData, dummySequence))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Stops the sequence.
        /// </summary>
        /// <param name="guid">The guid which was previously used for locking</param>
        /// <returns>True when successful</returns>
        public bool StopSequence(Guid guid)
        {
            bool success = false;

            if (this._proxyCallback != null && this._proxyCallback.StopSequence(guid))
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Converts the to target sequence manager state.
        /// </summary>
        /// <param name="value">Input value</param>
        /// <returns>TargetSequenceManagerState instance</returns>
        public static TargetSequenceManagerState ConvertToTargetSequenceManagerState(int value)
        {
            TargetSequenceManagerState state = TargetSequenceManagerState.Stopped;

            // Values outside the enum map to Stopped.
            switch ((TargetSequenceManagerState)value)
            {
                case TargetSequenceManagerState.Stopped:
                case TargetSequenceManagerState.Running:
                    state = (TargetSequenceManagerState)value;
                    break;
                default:
                    break;
            }

            return state;
        }

        /// <summary>
        /// Called when [state change].
        /// </summary>
        /// <param name="stateValue">The state value.</param>
        public virtual void OnTargetSequenceManagerStateChange(int stateValue)
        {
            EventHandler<StateChangedEventArgs> handler = this.StateChange;
            if (handler != null)
            {
                handler(this, new StateChangedEventArgs(ConvertToTargetSequenceManagerState(stateValue)));
            }
        }
    }
}
