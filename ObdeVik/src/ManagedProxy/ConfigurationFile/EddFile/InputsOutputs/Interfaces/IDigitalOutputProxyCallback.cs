/*
 * Callback for one digital output that returns its unique id, id and label as strings.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces
{
    public interface IDigitalOutputProxyCallback
    {
        string GetUniqueId();

        string GetId();

        string GetLabel();
    }
}
