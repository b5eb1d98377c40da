namespace ObdeVik.ManagedProxy.DownloadManager.Events
{
    using System;

    /// <summary>
    /// UpdateDownloadHistoryTextEventArgs
    /// </summary>
    public class UpdateDownloadHistoryTextEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDownloadHistoryTextEventArgs" /> class.
        /// </summary>
        /// <param name="historyId">The history id.</param>
        public UpdateDownloadHistoryTextEventArgs(uint historyId)
        {
            // The history id is set once here; the setter is private.
            this.HistoryId = historyId;
        }

        #region Properties

        /// <summary>
        /// Gets the history id.
        /// </summary>
        /// <value>The history id.</value>
        public uint HistoryId { get; private set; }
        #endregion
    }
}
