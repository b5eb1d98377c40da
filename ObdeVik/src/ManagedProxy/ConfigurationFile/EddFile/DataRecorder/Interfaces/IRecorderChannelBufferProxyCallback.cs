/*
 * Callback for the buffer of a single channel. It exposes only the buffer size and the parameter
 * entries of the buffer, which come back through a ref list.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface IRecorderChannelBufferProxyCallback
    {
        uint GetBufferSize();

        bool GetBufferParameters(ref List<ParameterEntryProxy> parameterEntryProxies);
    }
}
