/*
 * Callback for one data recorder configuration: it gets and sets the id and label, tells whether
 * the configuration is predefined, and gets and sets the acquisition mode.
 */
namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Interfaces
{
    public interface IDataRecorderConfigurationProxyCallback
    {
        string GetUniqueId();
        string GetLabel();

        bool SetUniqueId(string uniqueId);
        bool SetLabel(string label);

        bool IsPredefined();

        /// <summary>
        /// The mode travels as a plain int rather than an enum, so the signature itself puts no
        /// limit on its range.
        /// </summary>
        int GetAcquisitionMode();
        bool SetAcquisitionMode(int mode);
    }
}
