namespace CommonNetLib.ManagedProxy.StatusManager.Definitions
{
    /// <summary>
    /// Definition of the communication states of the CommunicationStatusManager.
    /// </summary>
    public enum CommunicationStatus
    {
        /// <summary>
        /// No device connected.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Communication is paused.
        /// Usage e.g. in streaming devices.
        /// </summary>
        Paused,
        /// <summary>
        /// The last known status is offline.
        /// </summary>
        Offline,
        /// <summary>
        /// The last known status is online.
        /// </summary>
        Online,
        /// <summary>
        /// The last known status is info.
        /// </summary>
        Info,
        /// <summary>
        /// The last known status is warning.
        /// </summary>
        Warning,
        /// <summary>
        /// The last known status is error.
        /// </summary>
        Error,
    };
}
