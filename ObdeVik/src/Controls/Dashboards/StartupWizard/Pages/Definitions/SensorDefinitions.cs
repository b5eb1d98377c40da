namespace CommonNetLib.CommunicationModel
{
    /// <summary>
    /// Raw value of the drive's motor type parameter for a brushless (EC) motor.
    /// </summary>
    public enum MotorType : long
    {
        BrushlessMotor = 10
    }

    /// <summary>
    /// Functionality value of a sensor connector that has no sensor configured.
    /// </summary>
    public enum SensorFunctionalityType : long
    {
        NoSensor = 0
    }
}
