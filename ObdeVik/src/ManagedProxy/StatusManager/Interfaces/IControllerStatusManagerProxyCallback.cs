/*
 * Reads a controller's communication and EtherCAT status and its history messages.
 * GetHistoryMessageCount gives how many messages there are, and GetHistoryMessage reads one by
 * index. It returns its details through ref arguments and fills the solutions into a
 * caller-supplied list.
 */
using System.Collections.Generic;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.ManagedProxy.StatusManager.Interfaces
{
    public interface IControllerStatusManagerProxyCallback
    {
        bool GetCommunicationStatus(ref CommunicationStatus          status);
        bool GetEthercatStatus     (ref EthercatStatus               status);
        int  GetHistoryMessageCount();
        bool GetHistoryMessage     (int index, ref HistoryMessageType type, ref string source, ref string message, ref string description, List<HistoryMessageSolution> solutions, ref ushort errorCode);
    }
}
