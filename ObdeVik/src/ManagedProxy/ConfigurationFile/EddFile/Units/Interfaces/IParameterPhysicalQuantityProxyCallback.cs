/*
 * Callback for one physical quantity: its unique id, label and PhysicalQuantityType. GetType
 * returns the enum and hides object.GetType in implementing classes, as it does in the connector
 * callback.
 */
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces
{
    public interface IParameterPhysicalQuantityProxyCallback
    {
        string GetUniqueId();

        PhysicalQuantityType GetType();

        string GetLabel();
    }
}
