namespace ObdeVik.ManagedProxy.DownloadManager.Events
{
    using System;

    /// <summary>
    /// DownloadEndEventArgs
    /// </summary>
    public class DownloadEndEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadEndEventArgs" /> class.
        /// </summary>
        /// <param name="result">True, if the whole download transaction succeeded.</param>
        public DownloadEndEventArgs(bool result)
        {
            this.Result = result;
        }

        #region Properties

        /// <summary>
        /// Gets the download result.
        /// </summary>
        /// <value>True, if the download succeeded.</value>
        public bool Result { get; private set; }
        #endregion
    }
}
