/*
 * Reads a native recorder's parameter groups and a set of single reference parameters: sampling
 * period, preceding samples, maximum sample count, buffer timestamp, recorder snapshot, control
 * word and status word. It also reads timing values and can set the total time. List getters pin
 * the caller's list and replace the ref argument with Unpin's return; reference getters convert a
 * returned pointer only when it is nonzero. All calls read CIRecorderParametersProxyCallback.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderParametersProxyCallback</summary>
internal unsafe class RecorderParametersProxyCallbackWrapper : InteropCallbackWrapper, IRecorderParametersProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderParametersProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual int GetNbOfSamples() {
    // 0 is both a real empty count and the no-delegate fallback.
    return Fn<IntCallback>(Table<CIRecorderParametersProxyCallback>().m_pFnGetNbOfSamples)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    // Unlike the reference getters, the list getters check no pointer; the list itself carries the
    // result.
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetParameters);
    if (fn == null) { return false; }
    // Because parameterEntryProxies is ref, the caller's variable afterwards holds whatever Unpin
    // returns, cast to List<ParameterEntryProxy>. Unpin runs only after fn returns.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    // This reassignment happens whether result is true or false.
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetConfigurationParameters);
    if (fn == null) { return false; }
    // Configuration parameters use their own slot with the same round trip.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingSamplesParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetPrecedingSamplesParameters);
    if (fn == null) { return false; }
    // The preceding-samples parameters follow the same Pin, call and Unpin sequence.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetSamplingPeriodReference(ref ParameterEntryProxy parameterEntryProxy) {
    // Each reference getter first fetches its delegate and, when there is none, returns false
    // without touching the ref argument.
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetSamplingPeriodReference);
    if (fn == null) { return false; }
    // The pointer starts at zero, and only a nonzero value becomes a proxy. With a zero pointer,
    // parameterEntryProxy keeps the caller's value even if result is true.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    // Example: native sets a nonzero address and returns true, so parameterEntryProxy becomes
    // Module1.GetParameterEntryProxyFromPointer of that address.
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingSamplesReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetPrecedingSamplesReference);
    if (fn == null) { return false; }
    // The same zero-checked conversion applies to the preceding-samples reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetMaxNbOfSamplesReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetMaxNbOfSamplesReference);
    if (fn == null) { return false; }
    // And to the maximum-sample-count reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetBufferTimestampReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetBufferTimestampReference);
    if (fn == null) { return false; }
    // And to the buffer timestamp reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetRecorderSnapshotReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetRecorderSnapshotReference);
    if (fn == null) { return false; }
    // And to the recorder snapshot reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetControlWordReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetControlWordReference);
    if (fn == null) { return false; }
    // And to the control word reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStatusWordReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderParametersProxyCallback>().m_pFnGetStatusWordReference);
    if (fn == null) { return false; }
    // And to the status word reference. All seven reference getters share one delegate type and
    // differ only in slot.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual int GetSamplingPeriod() {
    // The sampling period is a bare int without a unit; 0 also without a delegate.
    return Fn<IntCallback>(Table<CIRecorderParametersProxyCallback>().m_pFnGetSamplingPeriod)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingTime(ref double precedingTime, ref string unit, ref ulong decimalPlaces) {
    // Preceding time comes with its unit and a ulong decimal places count. With no delegate all
    // three keep the caller's values.
    return Fn<BoolCallbackRefDoubleRefStringRefULong>(Table<CIRecorderParametersProxyCallback>().m_pFnGetPrecedingTime)?.Invoke(Self, ref precedingTime, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTotalTime(ref double totalTime, ref string unit, ref ulong decimalPlaces) {
    // Total time has the same three-output shape.
    return Fn<BoolCallbackRefDoubleRefStringRefULong>(Table<CIRecorderParametersProxyCallback>().m_pFnGetTotalTime)?.Invoke(Self, ref totalTime, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetMinMaxTotalTime(ref double minTime, ref double maxTime, ref string timeUnit) {
    // Minimum and maximum total time share one unit string.
    return Fn<BoolCallbackRefDoubleRefDoubleRefString>(Table<CIRecorderParametersProxyCallback>().m_pFnGetMinMaxTotalTime)?.Invoke(Self, ref minTime, ref maxTime, ref timeUnit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetTotalTime(double totalTime) {
    // Total time is set by value only.
    return Fn<BoolCallbackDouble>(Table<CIRecorderParametersProxyCallback>().m_pFnSetTotalTime)?.Invoke(Self, totalTime) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IRecorderParametersProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIRecorderParametersProxyCallback {
  /// <summary>
  /// Sixteen slots in method order; the seven reference slots run from
  /// m_pFnGetSamplingPeriodReference to m_pFnGetStatusWordReference.
  /// </summary>
  public IntPtr m_pFnGetNbOfSamples;
  public IntPtr m_pFnGetParameters;
  public IntPtr m_pFnGetConfigurationParameters;
  public IntPtr m_pFnGetPrecedingSamplesParameters;
  public IntPtr m_pFnGetSamplingPeriodReference;
  public IntPtr m_pFnGetPrecedingSamplesReference;
  public IntPtr m_pFnGetMaxNbOfSamplesReference;
  /// <summary>
  /// The last four reference slots have no counterpart in the buffer table, which stops at the
  /// maximum-sample-count reference.
  /// </summary>
  public IntPtr m_pFnGetBufferTimestampReference;
  public IntPtr m_pFnGetRecorderSnapshotReference;
  public IntPtr m_pFnGetControlWordReference;
  public IntPtr m_pFnGetStatusWordReference;
  /// <summary>
  /// The timing slots follow the references in method order.
  /// </summary>
  public IntPtr m_pFnGetSamplingPeriod;
  public IntPtr m_pFnGetPrecedingTime;
  public IntPtr m_pFnGetTotalTime;
  public IntPtr m_pFnGetMinMaxTotalTime;
  /// <summary>
  /// SetTotalTime's slot is last, so adding a field before it would shift it.
  /// </summary>
  public IntPtr m_pFnSetTotalTime;
}
