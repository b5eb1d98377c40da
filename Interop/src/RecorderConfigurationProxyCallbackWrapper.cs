/*
 * Reads a native recorder configuration's name and parameter unique ids, and asks it to read a
 * list of parameters, through CIRecorderConfigurationProxyCallback. Both list methods pin their
 * list for the call and return false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderConfigurationProxyCallback</summary>
internal unsafe class RecorderConfigurationProxyCallbackWrapper : InteropCallbackWrapper, IRecorderConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderConfigurationProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    // null when there is no delegate.
    return Fn<StringCallback>(Table<CIRecorderConfigurationProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool GetUniqueIds(List<string> parameterUniqueIds) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderConfigurationProxyCallback>().m_pFnGetUniqueIds);
    if (fn == null) { return false; }
    // The id list isn't ref, so Unpin's return is dropped and the caller's list object is the one
    // native code sees.
    IntPtr h_parameterUniqueIds = Pin(parameterUniqueIds);
    bool result = fn(Self, h_parameterUniqueIds);
    Unpin(h_parameterUniqueIds);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool ReadParameters(List<ParameterEntryProxy> parameterList) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderConfigurationProxyCallback>().m_pFnReadParameters);
    if (fn == null) { return false; }
    // ReadParameters hands over its list the same way: pinned before the call and released after.
    IntPtr h_parameterList = Pin(parameterList);
    bool result = fn(Self, h_parameterList);
    Unpin(h_parameterList);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IRecorderConfigurationProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIRecorderConfigurationProxyCallback {
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetUniqueIds;
  public IntPtr m_pFnReadParameters;
}
