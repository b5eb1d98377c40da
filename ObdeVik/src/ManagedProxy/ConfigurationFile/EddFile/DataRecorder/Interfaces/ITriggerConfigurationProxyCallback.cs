namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    /// <summary>
    /// Callback of a trigger configuration. The trigger attributes are held by the proxy itself,
    /// so the proxy asks nothing of it yet.
    /// </summary>
    public interface ITriggerConfigurationProxyCallback
    {
    }
}
