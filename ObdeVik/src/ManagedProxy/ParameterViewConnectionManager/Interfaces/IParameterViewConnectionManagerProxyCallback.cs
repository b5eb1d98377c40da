/*
 * Manages parameters addressed by index and subindex. The calls connect and disconnect
 * ViewConnectedParameterProxy objects, start and stop those connections, and create and delete
 * dictionaries and entries. They also check whether a parameter is supported, readable or
 * writable, and read or write single entries or lists. Reads take a ReadAccessMode and writes a
 * WriteAccessMode.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager.Interfaces
{
    public interface IParameterViewConnectionManagerProxyCallback
    {
        /// <summary>
        /// Being out, connectedParameter must be assigned by the implementation before it returns
        /// normally, whatever the bool result.
        /// </summary>
        bool ConnectParameter(ushort index, byte subIndex, out ViewConnectedParameterProxy connectedParameter);
        bool DisconnectParameter(ViewConnectedParameterProxy connectedParameter);
        bool StartParameterConnections();
        bool StopParameterConnections();

        /// <summary>
        /// Create calls return the proxy directly, and each has a Delete counterpart that takes it
        /// back.
        /// </summary>
        ParameterDictionaryProxy CreateParameterDictionary();
        bool DeleteParameterDictionary(ParameterDictionaryProxy parameterDictionary);

        ParameterEntryProxy CreateParameter(ushort index, byte subIndex);
        bool DeleteParameter(ParameterEntryProxy parameterEntry);

        bool IsParameterSupported(ushort index, byte subIndex);
        bool IsParameterWritable(ushort index, byte subIndex);
        bool IsParameterReadable(ushort index, byte subIndex);

        bool ReadParameters(List<ParameterEntryProxy> parameterList, ReadAccessMode accessMode);
        bool ReadParameter(ParameterEntryProxy parameter, ReadAccessMode accessMode);
        bool WriteParameters(List<ParameterEntryProxy> parameterList, WriteAccessMode accessMode);
        bool WriteParameter(ParameterEntryProxy parameter, WriteAccessMode accessMode);
    }
}
