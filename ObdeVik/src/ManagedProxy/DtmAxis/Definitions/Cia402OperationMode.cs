/*
 * Lists drive operation modes by explicit, non-contiguous codes, some of them negative. Casting a
 * member to int yields its code, not its position, and Unknown, being 0, is the default value.
 */
namespace ObdeVik.ManagedProxy.DtmAxis.Definitions
{
    public enum Cia402OperationMode
    {
        Unknown                 = 0,
        ProfilePositionMode     = 1,
        ProfileVelocityMode     = 3,
        HomingMode              = 6,
        CyclicSyncPositionMode  = 8,
        CyclicSyncVelocitiyMode = 9,
        CyclicSynchTorqueMode   = 10,
        PositionTuningMode      = -11,
        CurrentTuningMode       = -12,
        CurrentPulseMode        = -21
    }
}
