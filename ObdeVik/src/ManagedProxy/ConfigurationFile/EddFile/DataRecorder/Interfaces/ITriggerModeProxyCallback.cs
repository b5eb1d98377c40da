/*
 * Callback for a trigger mode that gives only its unique id and name.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface ITriggerModeProxyCallback
    {
        string GetUniqueId();

        string GetName();
    }
}
