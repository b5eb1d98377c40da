/*
 * Structured entry callback: the base members plus a search by unique id or by index and subIndex,
 * and the number of sub-parameters.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces
{
    public interface IStructuredParameterEntryProxyCallback : IParameterEntryBaseProxyCallback
    {
        ParameterEntryBaseProxy SearchParameter(string uniqueId);

        ParameterEntryProxy SearchParameter(ushort index, ushort subIndex);

        int GetNumberOfSubParameters();
    }
}
