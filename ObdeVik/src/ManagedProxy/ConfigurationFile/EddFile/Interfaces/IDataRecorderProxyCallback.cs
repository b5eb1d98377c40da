/*
 * Callback for the whole data recorder. It links to a parameter dictionary and returns five
 * parameter groups through ref lists: all parameters, buffer, configuration, trigger and preceding
 * samples ratio. It also counts the active channels and reads or writes the selected trigger as a
 * group, base and mode triple.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces
{
    public interface IDataRecorderProxyCallback
    {
        /// <summary>
        /// The inputs outputs and parameter units callbacks declare the same method, so each of
        /// them is linked to a ParameterDictionaryProxy in the same way.
        /// </summary>
        bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy);

        bool GetParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetBufferParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetTriggerParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetPrecedingSamplesRatioParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        int GetNbOfActiveChannels();

        /// <summary>
        /// All three proxies are passed by ref, so one call returns the complete selection.
        /// SetSelectedTrigger takes the same triple by value.
        /// </summary>
        bool GetSelectedTrigger(ref TriggerGroupProxy triggerGroupProxy, ref TriggerBaseProxy triggerBaseProxy, ref TriggerModeProxy triggerModeProxy);

        bool SetSelectedTrigger(TriggerGroupProxy triggerGroupProxy, TriggerBaseProxy triggerBaseProxy, TriggerModeProxy triggerModeProxy);
    }
}
