namespace ObdeVik.ManagedProxy.DownloadManager.Events
{
    using System;

    /// <summary>
    /// UpdateDownloadProgressEventArgs
    /// </summary>
    public class UpdateDownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDownloadProgressEventArgs" /> class.
        /// </summary>
        /// <param name="progressPerMille">The current device access progress per mille.</param>
        public UpdateDownloadProgressEventArgs(uint progressPerMille)
        {
            this.ProgressPerMille = progressPerMille;
        }

        #region Properties

        /// <summary>
        /// Gets the progress per mille.
        /// </summary>
        /// <value>The progress per mille.</value>
        public uint ProgressPerMille { get; private set; }
        #endregion
    }
}
