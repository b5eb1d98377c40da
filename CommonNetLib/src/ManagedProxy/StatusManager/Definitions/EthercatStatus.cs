namespace CommonNetLib.ManagedProxy.StatusManager.Definitions
{
    /// <summary>
    /// Definition of the Ethercat states.
    /// </summary>
    public enum EthercatStatus
    {
        /// <summary>
        /// Bootstrap sits between PreOperational and SafeOperational, so ordinal range checks
        /// include it.
        /// </summary>
        Unknown,
        Init,
        PreOperational,
        Bootstrap,
        SafeOperational,
        Operational,
    }
}
