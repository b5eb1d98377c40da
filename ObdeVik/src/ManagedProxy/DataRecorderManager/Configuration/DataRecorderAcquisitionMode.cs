/*
 * Recorder acquisition modes. Undefined is -1, so the first real mode, SingleTrigger, is 0,
 * followed by Continuous at 1 and ForceTrigger at 2.
 */
namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration
{
    public enum DataRecorderAcquisitionMode
    {
        Undefined = -1,
        SingleTrigger = 0,
        Continuous,
        ForceTrigger
    }
}
