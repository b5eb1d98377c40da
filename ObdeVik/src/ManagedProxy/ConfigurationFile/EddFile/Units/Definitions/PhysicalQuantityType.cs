namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions
{
    /// <summary>
    /// This enum lists the possible physical quantity types.
    /// </summary>
    public enum PhysicalQuantityType
    {
        /// <summary>Unknown physical quantity type.</summary>
        Unknown,

        /// <summary>Current physical quantity type.</summary>
        Current,

        /// <summary>Torque physical quantity type.</summary>
        Torque,

        /// <summary>Acceleration physical quantity type.</summary>
        Acceleration,

        /// <summary>Velocity physical quantity type.</summary>
        Velocity,

        /// <summary>Position physical quantity type.</summary>
        Position,
    }
}
