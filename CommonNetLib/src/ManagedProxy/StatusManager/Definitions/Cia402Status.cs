namespace CommonNetLib.ManagedProxy.StatusManager.Definitions
{
    /// <summary>
    /// Definition of the Cia402Status states.
    /// </summary>
    public enum Cia402Status
    {
        /// <summary>
        /// Unknown is 0, so a default-initialised status reads as Unknown.
        /// </summary>
        Unknown,
        Disabled,
        Enabled,
        Fault,
        Referencing,
        RespondingToTarget,
        SmInhibited,
    }
}
