/*
 * Works with one native recorder channel. It gets the parameter it records, gets the selection of
 * parameters offered for a user level, and sets or resets the recorded variable. It reads or
 * writes individual samples with their units and times, and reads the channel's id, index and
 * name. Calls read CIRecorderChannelProxyCallback and fall back to null, 0 or false when Fn
 * returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderChannelProxyCallback</summary>
internal unsafe class RecorderChannelProxyCallbackWrapper : InteropCallbackWrapper, IRecorderChannelProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderChannelProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual ParameterEntryProxy GetRecorderVariable() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIRecorderChannelProxyCallback>().m_pFnGetRecorderVariable);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // The returned pointer is converted by Module1.GetParameterEntryProxyFromPointer without a
    // zero check.
    return Module1.GetParameterEntryProxyFromPointer(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool GetRecorderVariableSelection(ref List<ParameterEntryProxy> parameterEntryProxies, string userLevel) {
    BoolCallbackPtrString fn = Fn<BoolCallbackPtrString>(Table<CIRecorderChannelProxyCallback>().m_pFnGetRecorderVariableSelection);
    if (fn == null) { return false; }
    // The pinned list goes first and userLevel second, matching the delegate. The caller's
    // variable is replaced by Unpin's return, cast to List<ParameterEntryProxy>.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies, userLevel);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetRecorderVariable(ParameterEntryProxy parameterEntry) {
    // The proxy overload converts through Module1.GetParameterEntryCallbackWrapper; the string
    // overload below sends index and subIndex as text in the SetRecorderVariable2 slot.
    return Fn<BoolCallbackPtr>(Table<CIRecorderChannelProxyCallback>().m_pFnSetRecorderVariable)?.Invoke(Self, new IntPtr(Module1.GetParameterEntryCallbackWrapper(parameterEntry))) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetRecorderVariable(string index, string subIndex) {
    return Fn<BoolCallbackStringString>(Table<CIRecorderChannelProxyCallback>().m_pFnSetRecorderVariable2)?.Invoke(Self, index, subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetRecorderVariable() {
    // Resetting takes no arguments and returns only the native bool.
    return Fn<BoolCallback>(Table<CIRecorderChannelProxyCallback>().m_pFnResetRecorderVariable)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual int GetNbOfSamples() {
    // sampleIndex in the sample methods below is passed without a range check. This count is 0
    // when there is no delegate.
    return Fn<IntCallback>(Table<CIRecorderChannelProxyCallback>().m_pFnGetNbOfSamples)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetSampleValue(int sampleIndex, ref double value, ref string valueUnit, ref double time, ref string timeUnit) {
    // The numeric overload returns value and time as doubles, each with its own unit string. With
    // no delegate all four keep the caller's values.
    return Fn<BoolCallbackIntRefDoubleRefStringRefDoubleRefString>(Table<CIRecorderChannelProxyCallback>().m_pFnGetSampleValue)?.Invoke(Self, sampleIndex, ref value, ref valueUnit, ref time, ref timeUnit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetSampleValue(int sampleIndex, ref string value, ref string valueUnit, ref string time, ref string timeUnit) {
    // The text overload returns the same four outputs as strings, in the GetSampleValue2 slot.
    return Fn<BoolCallbackIntRefStringRefStringRefStringRefString>(Table<CIRecorderChannelProxyCallback>().m_pFnGetSampleValue2)?.Invoke(Self, sampleIndex, ref value, ref valueUnit, ref time, ref timeUnit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetSampleValue(int sampleIndex, string value) {
    // Only a string form is offered for writing a sample.
    return Fn<BoolCallbackIntString>(Table<CIRecorderChannelProxyCallback>().m_pFnSetSampleValue)?.Invoke(Self, sampleIndex, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIRecorderChannelProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual int GetChannelIndex() {
    // The channel index is an int, and 0 also without a delegate.
    return Fn<IntCallback>(Table<CIRecorderChannelProxyCallback>().m_pFnGetChannelIndex)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CIRecorderChannelProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind IRecorderChannelProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIRecorderChannelProxyCallback {
  /// <summary>
  /// Twelve slots in method order.
  /// </summary>
  public IntPtr m_pFnGetRecorderVariable;
  public IntPtr m_pFnGetRecorderVariableSelection;
  public IntPtr m_pFnSetRecorderVariable;
  public IntPtr m_pFnSetRecorderVariable2;
  public IntPtr m_pFnResetRecorderVariable;
  public IntPtr m_pFnGetNbOfSamples;
  public IntPtr m_pFnGetSampleValue;
  public IntPtr m_pFnGetSampleValue2;
  public IntPtr m_pFnSetSampleValue;
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetChannelIndex;
  public IntPtr m_pFnGetName;
}
