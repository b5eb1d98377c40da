namespace CommonNetLib.ManagedProxy.StatusManager.Definitions
{
    /// <summary>
    /// Definition of the most relevant Statusword bits.
    /// <see cref="CommonNetLib.ManagedProxy.StatusManager.Cia402StatusManager"/>.
    /// </summary>
    public enum StatuswordBits
    {
        /// <summary>
        /// These are bit patterns, not bit indices: 39 sets bits 0, 1, 2 and 5 and contains all of
        /// 7's bits.
        /// </summary>
        NotReadyToSwitchOn = 0,
        SwitchOnDisabled = 64,
        ReadyToSwitchOn = 33,
        SwitchedOn = 35,
        OperationEnabled = 39,
        QuickStopActive = 7,
        FaultReactionActive = 15,
        Fault = 8,
        TargetReached = 1024,
    }
}
