/*
 * Event data for an EthercatStatus change with the previous and the new status, both fixed when
 * the object is constructed.
 */
using System;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace CommonNetLib.ManagedProxy.StatusManager.Events
{
    public class EthercatStatusChangedEventArgs : EventArgs
    {
        public EthercatStatusChangedEventArgs(EthercatStatus oldStatus, EthercatStatus newStatus)
        {
            this.OldStatus = oldStatus;
            this.NewStatus = newStatus;
        }

        public EthercatStatus OldStatus { get; private set; }

        public EthercatStatus NewStatus { get; private set; }
    }
}
