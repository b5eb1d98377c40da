/*
 * Event arguments carrying one unsigned progress value named per mille, set by the constructor and
 * read-only outside.
 */
using System;

namespace ObdeVik.ManagedProxy.ParameterExportImport.Events
{
    public class UpdateExportImportProgressEventArgs: EventArgs
    {
        public UpdateExportImportProgressEventArgs(uint progressPerMille)
        {
            ProgressPerMille = progressPerMille;
        }

        public uint ProgressPerMille { get; private set; }
    }
}
