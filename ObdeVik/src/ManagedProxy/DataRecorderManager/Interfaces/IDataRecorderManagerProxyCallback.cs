/*
 * Defines the operations of a data recorder manager. They cover starting and stopping recording,
 * forcing a trigger, inhibit time, state and samples. They also cover recorder configurations
 * keyed by a unique id: create, get, save, load, insert, delete, compare, check for changes, and
 * CSV export and import. Every call returns a bool, and results come back through out or ref
 * arguments or by filling a caller-supplied list.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Interfaces
{
  public interface IDataRecorderManagerProxyCallback
  {
    bool GetConfigurationParameters(ref List<ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy> parameterEntryProxies);
    bool Start(int mode);
    bool Stop();
    bool ForceTrigger();
    bool GetInhibitTime(out uint inhibitTime);
    bool SetInhibitTime(uint inhibitTime);
    bool GetState(out int state);
    bool GetSamples(List<ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy> samples);
    /// <summary>
    /// configuration is passed by ref, so the implementation may assign a different instance to the
    /// caller's variable rather than only filling the one given.
    /// </summary>
    bool CreateRecorderConfiguration(string uniqueId, ref ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    bool GetRecorderConfigurations(List<ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy> configurations);
    bool GetRecorderConfiguration(string uniqueId, ref ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    bool SaveRecorderConfiguration(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    bool LoadRecorderConfiguration(string uniqueId, ref ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    bool InsertRecorderConfiguration(int index, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    bool DeleteRecorderConfiguration(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    bool UpdateCustomRecorderConfiguration(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration);
    /// <summary>
    /// The comparison outcome goes to equal, apart from the bool return, so the call's result and
    /// the equality of the two configurations are separate values.
    /// </summary>
    bool CompareRecorderConfigurations(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration1, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration2, ref bool equal);
    bool IsRecorderConfigurationChanged(string uniqueId, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration, ref bool changed);
    /// <summary>
    /// CSV export and import return an extra integer through errorInfo beside the bool; the
    /// interface gives its values no names.
    /// </summary>
    bool ExportRecorderDataToCsvFile(string fileName, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration, out int errorInfo);
    bool ImportRecorderDataFromCsvFile(string fileName, out int errorInfo);
    bool ReleaseSamples();
  }
}
