/*
 * Callback for one recorder channel in a data recorder configuration. It sets or gets the channel
 * index, manages the active variable and the list of candidate variables, and sets or reads the
 * active state.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces
{
    public interface IDataRecorderChannelProxyCallback
    {
        bool SetChannelIndex(uint channelIndex);
        /// <summary>
        /// Values come back through ref, so the bool return is free to be the result of the call
        /// itself.
        /// </summary>
        bool GetChannelIndex(ref uint channelIndex);

        bool SetActiveVariable(DataRecorderChannelVariableProxy activeVariable);
        bool ResetActiveVariable();
        bool GetActiveVariable(ref DataRecorderChannelVariableProxy activeVariable);

        bool AddVariable(DataRecorderChannelVariableProxy variable);
        /// <summary>
        /// The list is passed without ref, so the implementer fills the caller's list and cannot
        /// replace it.
        /// </summary>
        bool GetVariableList(List<DataRecorderChannelVariableProxy> variableList);

        /// <summary>
        /// Reads the active state through ref, paired with SetActive below.
        /// </summary>
        bool IsActive(ref bool active);
        bool SetActive(bool active);
    }
}
