/*
 * Lets managed code work with a native data recorder's parameter groups and its trigger selection.
 * Parameter-list getters pass a pinned list and take back the object Unpin returns. The trigger
 * getter fills up to three proxies from returned pointers, and the setter turns three proxies into
 * interop-wrapper pointers. All delegates come from CIDataRecorderProxyCallback; methods give
 * false or 0 when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderProxyCallback</summary>
internal unsafe class DataRecorderProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy) {
    // The dictionary proxy goes through Module1.GetParameterDictionaryInteropWrapper and is
    // wrapped in an IntPtr, not through NativeOf as other proxy types are.
    return Fn<BoolCallbackPtr>(Table<CIDataRecorderProxyCallback>().m_pFnConnectParameterDictionary)?.Invoke(Self, new IntPtr(Module1.GetParameterDictionaryInteropWrapper(parameterDictionaryProxy))) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderProxyCallback>().m_pFnGetParameters);
    if (fn == null) { return false; }
    // The list crosses as the Pin handle. Because the parameter is ref, the caller's variable
    // afterwards holds the object Unpin returns, cast to List<ParameterEntryProxy>.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetBufferParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderProxyCallback>().m_pFnGetBufferParameters);
    if (fn == null) { return false; }
    // Same pin-and-unpin round trip as GetParameters, through the buffer-parameters slot.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderProxyCallback>().m_pFnGetConfigurationParameters);
    if (fn == null) { return false; }
    // Configuration parameters take the same route; the caller's variable again ends up holding
    // Unpin's return.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetTriggerParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderProxyCallback>().m_pFnGetTriggerParameters);
    if (fn == null) { return false; }
    // Trigger parameters likewise.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingSamplesRatioParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderProxyCallback>().m_pFnGetPrecedingSamplesRatioParameters);
    if (fn == null) { return false; }
    // And the preceding-samples-ratio parameters, last of the five list getters.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual int GetNbOfActiveChannels() {
    // 0 is returned both for no active channels and when there is no delegate.
    return Fn<IntCallback>(Table<CIDataRecorderProxyCallback>().m_pFnGetNbOfActiveChannels)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetSelectedTrigger(ref TriggerGroupProxy triggerGroupProxy, ref TriggerBaseProxy triggerBaseProxy, ref TriggerModeProxy triggerModeProxy) {
    BoolCallbackRefPtrRefPtrRefPtr fn = Fn<BoolCallbackRefPtrRefPtrRefPtr>(Table<CIDataRecorderProxyCallback>().m_pFnGetSelectedTrigger);
    if (fn == null) { return false; }
    // All three pointers start at zero and are converted independently, so the native side may
    // fill any subset. Each ref argument whose pointer stays zero keeps the caller's value.
    IntPtr p_triggerGroupProxy = IntPtr.Zero;
    IntPtr p_triggerBaseProxy = IntPtr.Zero;
    IntPtr p_triggerModeProxy = IntPtr.Zero;
    // For example, if only the group and mode pointers come back nonzero, triggerGroupProxy and
    // triggerModeProxy are replaced and triggerBaseProxy is left as passed.
    bool result = fn(Self, ref p_triggerGroupProxy, ref p_triggerBaseProxy, ref p_triggerModeProxy);
    if (p_triggerGroupProxy != IntPtr.Zero) { triggerGroupProxy = Module1.GetTriggerGroupProxyFromPointer(null, (void*)p_triggerGroupProxy); }
    if (p_triggerBaseProxy != IntPtr.Zero) { triggerBaseProxy = Module1.GetTriggerBaseProxyFromPointer(null, (void*)p_triggerBaseProxy); }
    if (p_triggerModeProxy != IntPtr.Zero) { triggerModeProxy = Module1.GetTriggerModeProxyFromPointer(null, (void*)p_triggerModeProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetSelectedTrigger(TriggerGroupProxy triggerGroupProxy, TriggerBaseProxy triggerBaseProxy, TriggerModeProxy triggerModeProxy) {
    // Each proxy is converted by its own Module1 interop-wrapper helper, in group, base, mode
    // order, matching the delegate's three pointer arguments.
    return Fn<BoolCallbackPtrPtrPtr>(Table<CIDataRecorderProxyCallback>().m_pFnSetSelectedTrigger)?.Invoke(Self, new IntPtr(Module1.GetTriggerGroupInteropWrapper(triggerGroupProxy)), new IntPtr(Module1.GetTriggerBaseInteropWrapper(triggerBaseProxy)), new IntPtr(Module1.GetTriggerModeInteropWrapper(triggerModeProxy))) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderProxyCallback {
  /// <summary>
  /// Nine slots, matching the nine methods by position.
  /// </summary>
  public IntPtr m_pFnConnectParameterDictionary;
  public IntPtr m_pFnGetParameters;
  public IntPtr m_pFnGetBufferParameters;
  public IntPtr m_pFnGetConfigurationParameters;
  public IntPtr m_pFnGetTriggerParameters;
  public IntPtr m_pFnGetPrecedingSamplesRatioParameters;
  public IntPtr m_pFnGetNbOfActiveChannels;
  public IntPtr m_pFnGetSelectedTrigger;
  public IntPtr m_pFnSetSelectedTrigger;
}
