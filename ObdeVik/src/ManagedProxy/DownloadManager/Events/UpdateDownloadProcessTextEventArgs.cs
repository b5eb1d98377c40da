/*
 * Event arguments carrying one unsigned process id, set by the constructor and read-only outside
 * the class.
 */
using System;

namespace ObdeVik.ManagedProxy.DownloadManager.Events
{
    public class UpdateDownloadProcessTextEventArgs: EventArgs
    {
        public UpdateDownloadProcessTextEventArgs(uint processId)
        {
            ProcessId = processId;
        }

        public uint ProcessId { get; private set; }
    }
}
