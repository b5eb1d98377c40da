namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions
{
	// Access mode defines the type of read access from parameter dictionary.
	//
	// Online:        Execute online read access to drive controller
	// OnlineTryFast: Execute online access to drive controller if the device sends fast enough replies.
	//                Otherwise read access from local parameter cache is done.
	// Cache:         Read access from local parameter cache
	public enum ReadAccessMode
    {
        /// <summary>
        /// OnlineTryFast falls back to the local cache if the device is slow to reply.
        /// </summary>
        Online = 0,
        OnlineTryFast = 1,
        Cache = 2
    }
}
