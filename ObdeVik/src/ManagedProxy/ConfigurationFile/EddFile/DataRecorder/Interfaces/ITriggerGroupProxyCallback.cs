/*
 * Callback for a trigger group: its id, its name and its selected trigger. The selected trigger is
 * always read and written as a pair of trigger base and trigger mode.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface ITriggerGroupProxyCallback
    {
        string GetUniqueId();

        string GetName();

        bool GetSelectedTrigger(ref TriggerBaseProxy triggerBaseProxy, ref TriggerModeProxy triggerModeProxy);

        bool SetSelectedTrigger(TriggerBaseProxy triggerBaseProxy, TriggerModeProxy triggerModeProxy);

    }
}
