namespace ObdeVik.CommunicationModel.Definitions
{
    /// <summary>
    /// Values of the CiA 402 modes of operation object (0x6060) that the pages look for in its
    /// range.
    /// </summary>
    public enum ModesOfOperation : long
    {
        CYCLIC_SYNCHRONOUS_VELOCITY_MODE = 9
    }
}
