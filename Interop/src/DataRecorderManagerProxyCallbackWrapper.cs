/*
 * Bridges the data recorder manager to a native object: starting, stopping and triggering
 * recording, reading its state and samples, and creating, loading, saving, comparing and exporting
 * recorder configurations. Every method looks up one slot in CIDataRecorderManagerProxyCallback
 * and returns false when Fn returns null. Configuration proxies go out as NativeOf pointers and
 * come back through Module1.GetConfigurationProxyFromPointer2 only when nonzero. Lists cross as
 * Pin handles released by Unpin after the call. Out values are preset so the no-delegate path
 * still assigns them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderManagerProxyCallback</summary>
internal unsafe class DataRecorderManagerProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderManagerProxyCallbackWrapper(){
  }
  /// <summary>
  /// Result crosses to native code as one byte; without a native object this reports false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool ReleaseSamples() {
    return Fn<BoolCallback>(Table<CIDataRecorderManagerProxyCallback>().m_pFnReleaseSamples)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetConfigurationParameters(ref List<ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnGetConfigurationParameters);
    if (fn == null) { return false; }
    // The list goes in as the Pin handle. Because the parameter is ref, the caller's variable then
    // holds whatever Unpin returns, cast to List<ParameterEntryProxy>.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool Start(int mode) {
    // Start passes mode as a bare int. Start and Stop return the native bool directly, with false
    // also covering a missing delegate.
    return Fn<BoolCallbackInt>(Table<CIDataRecorderManagerProxyCallback>().m_pFnStart)?.Invoke(Self, mode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Stop() {
    return Fn<BoolCallback>(Table<CIDataRecorderManagerProxyCallback>().m_pFnStop)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ForceTrigger() {
    return Fn<BoolCallback>(Table<CIDataRecorderManagerProxyCallback>().m_pFnForceTrigger)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetInhibitTime(out uint inhibitTime) {
    // inhibitTime must be assigned before the early return, so it is preset to 0. With no delegate
    // the caller gets 0 and false.
    inhibitTime = default(uint);
    BoolCallbackOutUInt fn = Fn<BoolCallbackOutUInt>(Table<CIDataRecorderManagerProxyCallback>().m_pFnGetInhibitTime);
    if (fn == null) { return false; }
    bool result = fn(Self, out inhibitTime);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetInhibitTime(uint inhibitTime) {
    return Fn<BoolCallbackUInt>(Table<CIDataRecorderManagerProxyCallback>().m_pFnSetInhibitTime)?.Invoke(Self, inhibitTime) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetState(out int state) {
    // Same preset for state: 0 with false means there was no delegate, and otherwise the native
    // call overwrites it.
    state = default(int);
    BoolCallbackOutInt fn = Fn<BoolCallbackOutInt>(Table<CIDataRecorderManagerProxyCallback>().m_pFnGetState);
    if (fn == null) { return false; }
    bool result = fn(Self, out state);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetSamples(List<ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy> samples) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnGetSamples);
    if (fn == null) { return false; }
    // samples isn't ref here, so Unpin's result is dropped and the caller's list object is the one
    // that was passed in.
    IntPtr h_samples = Pin(samples);
    bool result = fn(Self, h_samples);
    Unpin(h_samples);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool CreateRecorderConfiguration(string uniqueId, ref ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    BoolCallbackStringRefPtr fn = Fn<BoolCallbackStringRefPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnCreateRecorderConfiguration);
    if (fn == null) { return false; }
    // A zero pointer on return leaves configuration as the caller passed it. Callers should test
    // result, not whether configuration changed.
    IntPtr p_configuration = IntPtr.Zero;
    bool result = fn(Self, uniqueId, ref p_configuration);
    if (p_configuration != IntPtr.Zero) { configuration = Module1.GetConfigurationProxyFromPointer2(null, (void*)p_configuration); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetRecorderConfigurations(List<ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy> configurations) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnGetRecorderConfigurations);
    if (fn == null) { return false; }
    IntPtr h_configurations = Pin(configurations);
    bool result = fn(Self, h_configurations);
    Unpin(h_configurations);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetRecorderConfiguration(string uniqueId, ref ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    BoolCallbackStringRefPtr fn = Fn<BoolCallbackStringRefPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnGetRecorderConfiguration);
    if (fn == null) { return false; }
    // Same pattern as CreateRecorderConfiguration, but reading the GetRecorderConfiguration slot;
    // uniqueId selects which configuration.
    IntPtr p_configuration = IntPtr.Zero;
    bool result = fn(Self, uniqueId, ref p_configuration);
    if (p_configuration != IntPtr.Zero) { configuration = Module1.GetConfigurationProxyFromPointer2(null, (void*)p_configuration); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SaveRecorderConfiguration(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    // NativeOf turns the managed configuration into the pointer the native slot expects.
    return Fn<BoolCallbackPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnSaveRecorderConfiguration)?.Invoke(Self, NativeOf(configuration)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool LoadRecorderConfiguration(string uniqueId, ref ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    BoolCallbackStringRefPtr fn = Fn<BoolCallbackStringRefPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnLoadRecorderConfiguration);
    if (fn == null) { return false; }
    IntPtr p_configuration = IntPtr.Zero;
    bool result = fn(Self, uniqueId, ref p_configuration);
    // Loading returns the configuration the same way Create and Get do: a nonzero pointer becomes
    // a proxy via Module1.GetConfigurationProxyFromPointer2.
    if (p_configuration != IntPtr.Zero) { configuration = Module1.GetConfigurationProxyFromPointer2(null, (void*)p_configuration); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool InsertRecorderConfiguration(int index, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    // index is passed as given, with no range check in this wrapper.
    return Fn<BoolCallbackIntPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnInsertRecorderConfiguration)?.Invoke(Self, index, NativeOf(configuration)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool DeleteRecorderConfiguration(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    return Fn<BoolCallbackPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnDeleteRecorderConfiguration)?.Invoke(Self, NativeOf(configuration)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool UpdateCustomRecorderConfiguration(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration) {
    return Fn<BoolCallbackPtr>(Table<CIDataRecorderManagerProxyCallback>().m_pFnUpdateCustomRecorderConfiguration)?.Invoke(Self, NativeOf(configuration)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool CompareRecorderConfigurations(ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration1, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration2, ref bool equal) {
    // Both configurations go through NativeOf. equal is written back by ref and keeps the caller's
    // value when there is no delegate.
    return Fn<BoolCallbackPtrPtrRefBool>(Table<CIDataRecorderManagerProxyCallback>().m_pFnCompareRecorderConfigurations)?.Invoke(Self, NativeOf(configuration1), NativeOf(configuration2), ref equal) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsRecorderConfigurationChanged(string uniqueId, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration, ref bool changed) {
    // The bool result and changed are separate outputs. With no delegate, false comes back and
    // changed is left as passed.
    return Fn<BoolCallbackStringPtrRefBool>(Table<CIDataRecorderManagerProxyCallback>().m_pFnIsRecorderConfigurationChanged)?.Invoke(Self, uniqueId, NativeOf(configuration), ref changed) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ExportRecorderDataToCsvFile(string fileName, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.DataRecorderConfigurationProxy configuration, out int errorInfo) {
    // errorInfo is preset to 0 for the out contract, so a missing delegate gives false with
    // errorInfo 0.
    errorInfo = default(int);
    BoolCallbackStringPtrOutInt fn = Fn<BoolCallbackStringPtrOutInt>(Table<CIDataRecorderManagerProxyCallback>().m_pFnExportRecorderDataToCsvFile);
    if (fn == null) { return false; }
    bool result = fn(Self, fileName, NativeOf(configuration), out errorInfo);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool ImportRecorderDataFromCsvFile(string fileName, out int errorInfo) {
    // Import uses the same preset; only the file name and the out error value cross.
    errorInfo = default(int);
    BoolCallbackStringOutInt fn = Fn<BoolCallbackStringOutInt>(Table<CIDataRecorderManagerProxyCallback>().m_pFnImportRecorderDataFromCsvFile);
    if (fn == null) { return false; }
    bool result = fn(Self, fileName, out errorInfo);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderManagerProxyCallback {
  /// <summary>
  /// The slots start with GetConfigurationParameters. ReleaseSamples sits last although the class
  /// declares it first, and only this field order decides which native pointer each method reads.
  /// </summary>
  public IntPtr m_pFnGetConfigurationParameters;
  public IntPtr m_pFnStart;
  public IntPtr m_pFnStop;
  public IntPtr m_pFnForceTrigger;
  public IntPtr m_pFnGetInhibitTime;
  public IntPtr m_pFnSetInhibitTime;
  public IntPtr m_pFnGetState;
  public IntPtr m_pFnGetSamples;
  public IntPtr m_pFnCreateRecorderConfiguration;
  public IntPtr m_pFnGetRecorderConfigurations;
  public IntPtr m_pFnGetRecorderConfiguration;
  public IntPtr m_pFnSaveRecorderConfiguration;
  public IntPtr m_pFnLoadRecorderConfiguration;
  public IntPtr m_pFnInsertRecorderConfiguration;
  public IntPtr m_pFnDeleteRecorderConfiguration;
  public IntPtr m_pFnUpdateCustomRecorderConfiguration;
  public IntPtr m_pFnCompareRecorderConfigurations;
  public IntPtr m_pFnIsRecorderConfigurationChanged;
  public IntPtr m_pFnExportRecorderDataToCsvFile;
  public IntPtr m_pFnImportRecorderDataFromCsvFile;
  public IntPtr m_pFnReleaseSamples;
}
