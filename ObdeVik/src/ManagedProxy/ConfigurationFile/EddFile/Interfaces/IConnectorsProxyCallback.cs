/*
 * Callback for the connectors section with a single step, linking it to a
 * ParameterDictionaryProxy.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces
{
    public interface IConnectorsProxyCallback
    {
        bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy);
    }
}
