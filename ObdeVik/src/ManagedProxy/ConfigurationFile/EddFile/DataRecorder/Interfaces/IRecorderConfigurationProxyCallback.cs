/*
 * Callback for a named recorder configuration. The lists are passed without ref, so the
 * implementer can only fill the caller's list objects and cannot replace them.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface IRecorderConfigurationProxyCallback
    {
        string GetName();

        bool GetUniqueIds(List<string> parameterUniqueIds);

        bool ReadParameters(List<ParameterEntryProxy> parameterList);
    }
}
