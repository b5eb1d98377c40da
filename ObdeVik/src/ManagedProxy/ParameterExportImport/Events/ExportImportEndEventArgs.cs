using System;

namespace ObdeVik.ManagedProxy.ParameterExportImport.Events
{
    /// <summary>
    /// The arguments of the export import end event.
    /// </summary>
    /// <since>1.0.12.0</since>
    public class ExportImportEndEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportImportEndEventArgs"/> class.
        /// </summary>
        /// <param name="result">if set to <c>true</c> export and import was successful.</param>
        /// <param name="stopped">if set to <c>true</c> export and import was canceled by user.</param>
        /// <since>1.0.12.0</since>
        public ExportImportEndEventArgs(bool result, bool stopped)
        {
            // Both flags are stored as passed and are never checked against each other, so a
            // stopped run can still report either Result. Neither flag can change after
            // construction.
            Result = result;
            Stopped = stopped;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance has result.
        /// </summary>
        /// <value>Contains <c>true</c> if export and import was successful; otherwise, <c>false</c>.</value>
        /// <since>1.0.12.0</since>
        public bool Result { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance has been stopped.
        /// </summary>
        /// <value><c>true</c> if export and import was canceled by user; otherwise, <c>false</c>.</value>
        /// <since>1.0.12.0</since>
        public bool Stopped { get; private set; }

        #endregion
    }
}
