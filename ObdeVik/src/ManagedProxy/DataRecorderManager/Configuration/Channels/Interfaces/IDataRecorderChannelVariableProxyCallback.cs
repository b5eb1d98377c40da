/*
 * Callback for one variable of a recorder channel. It sets or gets a label and a parameter address
 * made of a ushort index and a byte subIndex. It also reads the active state and returns or resets
 * the linked ParameterEntryProxy.
 */
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces
{
    public interface IDataRecorderChannelVariableProxyCallback
    {
        bool SetLabel(string uniqueId);
        bool GetLabel(ref string uniqueId);

        /// <summary>
        /// The subIndex is a byte here, matching IParameterEntryProxyCallback.GetSubIndex.
        /// </summary>
        bool SetVariable(ushort index, byte subIndex);
        bool GetVariable(ref ushort index, ref byte subIndex);

        bool IsActive(ref bool active);

        /// <summary>
        /// Returns the entry directly rather than through ref, with no bool result.
        /// </summary>
        ParameterEntryProxy GetVariableParameter();
        bool ResetVariableParameter(); 
    }
}
