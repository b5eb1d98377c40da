/*
 * Callback for the inputs and outputs section with a single step, linking it to a
 * ParameterDictionaryProxy.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces
{
    public interface IInputsOutputsProxyCallback
    {
        bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy);
    }
}
