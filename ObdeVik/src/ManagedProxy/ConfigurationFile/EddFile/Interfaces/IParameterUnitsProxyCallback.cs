/*
 * Callback for the parameter units section with a single step, linking it to a
 * ParameterDictionaryProxy.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces
{
    public interface IParameterUnitsProxyCallback
    {
        bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy);
    }
}
