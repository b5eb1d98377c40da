/*
 * Event data that carries only an unsigned process id, which is set once by the constructor and
 * read-only outside the class.
 */
using System;

namespace ObdeVik.ManagedProxy.ParameterExportImport.Events
{
    public class UpdateExportImportProcessTextEventArgs : EventArgs
    {
        #region Public/internal API

        public UpdateExportImportProcessTextEventArgs(uint processId)
        {
            ProcessId = processId;
        }

        public uint ProcessId { get; private set; }

        #endregion
    }
}
