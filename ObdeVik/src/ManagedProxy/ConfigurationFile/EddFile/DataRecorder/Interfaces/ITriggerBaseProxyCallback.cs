/*
 * Minimal callback for a trigger base proxy that exposes only a name.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface ITriggerBaseProxyCallback
    {
        string GetName();
    }
}
