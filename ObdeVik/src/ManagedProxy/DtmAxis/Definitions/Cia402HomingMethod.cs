namespace ObdeVik.ManagedProxy.DtmAxis.Definitions
{
    /// <summary>
    /// Homing methods used by FindHome. Negative values are the current threshold methods, positive
    /// values follow the methods named in each entry, and 0 is unknown. The values are not in
    /// order: ActualPosition (37) is listed before IndexNegativeSpeed (33), so sorting or range
    /// checks must use the values, not the order of the entries.
    /// </summary>
    public enum Cia402HomingMethod
    {
        // Homing method defined by current threshold and negative speed
        CurrentThresholdNegativeSpeed = -4,

        // Homing method defined by current threshold and positive speed
        CurrentThresholdPositiveSpeed = -3,
                	
        // Homing method defined by current threshold and negative speed and index	
        CurrentThresholdNegativeSpeedIndex = -2,
        
        // Homing method defined by current threshold and positive speed and index 
        CurrentThresholdPositiveSpeedIndex = -1,

        // Unknown method
        Unknown = 0,

        // Homing on negative limit switch and index pulse
        NegativeLimitSwitchIndex = 1,

        // Homing on positive limit switch and index pulse
        PositiveLimitSwitchIndex = 2,
                	
        // Homing on home switch and index pulse, which is positive movement for homing
        HomeSwitchPositiveSpeedIndex = 7,
                	
        // Homing on home switch and index pulse, which is negative movement for homing
        HomeSwitchNegativeSpeedIndex = 11,
                	
        // Homing on negative limit switch
        NegativeLimitSwitch = 17,
                	
        // Homing on positive limit switch
        PositiveLimitSwitch = 18,
                	
        // Homing on home switch, which is positive movement for homing
        HomeSwitchPositiveSpeed = 23,
                	
        // Homing on home switch, which is negative movement for homing
        HomeSwitchNegativeSpeed = 27,
                	
        // Actual position is redefined as home position
        ActualPosition = 37,
                	
        // Homing on index pulse, which is negative movement for homing
        IndexNegativeSpeed = 33,
                	
        // Homing on index pulse, which is positive movement for homing
        IndexPositiveSpeed = 34
    }
}
