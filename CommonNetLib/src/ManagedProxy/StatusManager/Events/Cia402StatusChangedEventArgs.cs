/*
 * Event data for a CiA 402 status transition, holding the status before and after the change; both
 * are fixed at construction because their setters are private.
 */
using System;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace CommonNetLib.ManagedProxy.StatusManager.Events
{
    public class Cia402StatusChangedEventArgs : EventArgs
    {
        public Cia402StatusChangedEventArgs(Cia402Status oldStatus, Cia402Status newStatus)
        {
            this.OldStatus = oldStatus;
            this.NewStatus = newStatus;
        }

        public Cia402Status OldStatus { get; private set; }

        public Cia402Status NewStatus { get; private set; }
    }
}
