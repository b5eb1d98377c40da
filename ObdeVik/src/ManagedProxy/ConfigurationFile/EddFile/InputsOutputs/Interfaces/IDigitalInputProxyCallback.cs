/*
 * Callback for one digital input that returns its unique id, id and label as strings.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces
{
    public interface IDigitalInputProxyCallback
    {
        string GetUniqueId();

        string GetId();

        string GetLabel();
    }
}
