namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions
{
	// Access mode defines the type of write access from parameter dictionary.
	//
	// Online: Execute online write access to sensor or drive controller
	public enum  WriteAccessMode
    {
        /// <summary>
        /// Online is the only write mode, so every write goes to the device.
        /// </summary>
        Online = 0
    }
}
