/*
 * Event data for a change of communication status, holding the status before and after; both are
 * set only by the constructor and never change afterwards.
 */
using System;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace CommonNetLib.ManagedProxy.StatusManager.Events
{
    public class CommunicationStatusChangedEventArgs : EventArgs
    {
        public CommunicationStatusChangedEventArgs(CommunicationStatus oldStatus, CommunicationStatus newStatus)
        {
            this.OldStatus = oldStatus;
            this.NewStatus = newStatus;
        }

        public CommunicationStatus OldStatus { get; private set; }

        public CommunicationStatus NewStatus { get; private set; }
    }
}
