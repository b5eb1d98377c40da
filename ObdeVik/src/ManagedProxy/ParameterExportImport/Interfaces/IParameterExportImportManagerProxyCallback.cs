namespace ObdeVik.ManagedProxy.ParameterExportImport.Interfaces
{
    /// <summary>
    /// Callback of the parameter export/import manager. The native core reports progress through
    /// the ParameterExportImportManagerProxy On* methods; the proxy asks nothing of it yet.
    /// </summary>
    public interface IParameterExportImportManagerProxyCallback
    {
    }
}
