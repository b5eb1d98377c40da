namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions
{
    /// <summary>
    /// This enum lists the possible connector types.
    /// </summary>
    public enum ConnectorType
    {
        /// <summary>Unknown type</summary>
        Unknown,

        /// <summary>General connector</summary>
        General,

        /// <summary>Sensor connector</summary>
        Sensor
    }
}
