namespace CommonNetLib.Communication.Definitions
{
    /// <summary>
    /// Raw values of the drive's motor type parameter that the motor page tells apart.
    /// </summary>
    public enum EMotorTypeId : long
    {
        DcMotor = 1,
        EcMotor = 10
    }

    /// <summary>
    /// First byte of a parameter page's context help id: the help chapter of the wizards.
    /// </summary>
    public enum ParameterSubGroup : byte
    {
        DictionaryDeviceParameters = 48
    }

    /// <summary>
    /// Second byte of a parameter page's context help id: the startup wizard.
    /// </summary>
    public enum ParameterSetType : byte
    {
        OperationSupport = 1
    }

    /// <summary>
    /// Third byte of a parameter page's context help id: the motor page.
    /// </summary>
    public enum ParameterGroup : byte
    {
        PreDefinedConnections = 1
    }
}
