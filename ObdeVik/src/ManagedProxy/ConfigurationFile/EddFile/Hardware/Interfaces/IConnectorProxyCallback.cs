/*
 * Callback for one hardware connector: its unique id, id, type, index and label.
 */
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Interfaces
{
    public interface IConnectorProxyCallback
    {
        string GetUniqueId();

        string GetId();

        /// <summary>
        /// This shares its name with object.GetType but returns ConnectorType. Calls through the
        /// interface reach this member, while a class that implements it implicitly hides
        /// object.GetType.
        /// </summary>
        ConnectorType GetType();

        int GetIndex();

        string GetLabel();
    }
}
