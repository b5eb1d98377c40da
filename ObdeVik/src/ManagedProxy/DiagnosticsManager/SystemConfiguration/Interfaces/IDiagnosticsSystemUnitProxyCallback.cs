/*
 * Returns a diagnostics system unit's name and qualifier as strings.
 */
namespace ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces
{
    public interface IDiagnosticsSystemUnitProxyCallback
    {
        string GetName();
        string GetQualifier();
    }
}
