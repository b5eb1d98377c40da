/*
 * Lists drive device states with explicit values 0 to 4; Unknown is 0 and therefore the default
 * value.
 */
namespace ObdeVik.ManagedProxy.DtmAxis.Definitions
{
    public enum Cia402DeviceState
    {
        Unknown  = 0,
        Disabled = 1,
        Enabled  = 2,
        Stopped  = 3,
        Fault    = 4
    }
}
