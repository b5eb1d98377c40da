/*
 * Callback for one unit. It gives the unit's id, label, multiplier, offset and decimal places,
 * checks whether the unit is supported and configured, and has a call to activate its
 * configuration.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces
{
    public interface IParameterUnitProxyCallback
    {
        string GetUniqueId();

        string GetLabel();

        double GetMultiplier();

        double GetOffset();

        uint GetDecimalPlaces();

        bool IsSupported();

        bool IsConfigured();

        bool ActivateConfiguration();
    }
}
