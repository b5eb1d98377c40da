/*
 * Event data for a data recorder manager state change, carrying the previous and the new state,
 * both fixed at construction.
 */
using System;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Events
{
    public class DataRecorderStateChangedEventArgs : EventArgs
    {
        public DataRecorderStateChangedEventArgs(DataRecorderManagerProxy.DataRecorderManagerState oldState, DataRecorderManagerProxy.DataRecorderManagerState newState)
        {
            OldState = oldState;
            NewState = newState;
        }

        public DataRecorderManagerProxy.DataRecorderManagerState OldState { get; private set; }
        public DataRecorderManagerProxy.DataRecorderManagerState NewState { get; private set; }
    }
}
