/*
 * Reads a native recorder buffer's sample count and size and its parameter groups as lists of
 * ParameterEntryProxy. It also reads single reference parameters for sampling period,
 * preceding-samples ratio and maximum sample count, plus timing values, and can set the total
 * time. Lists cross as pinned pointers, with the ref argument replaced by Unpin's return. Single
 * references come back as pointers that are converted only when nonzero. Calls read
 * CIRecorderBufferProxyCallback and return false or 0 when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderBufferProxyCallback</summary>
internal unsafe class RecorderBufferProxyCallbackWrapper : InteropCallbackWrapper, IRecorderBufferProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderBufferProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual int GetNbOfSamples() {
    // The sample count is an int and the buffer size a uint; both fall back to 0.
    return Fn<IntCallback>(Table<CIRecorderBufferProxyCallback>().m_pFnGetNbOfSamples)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual uint GetBufferSize() {
    return Fn<UIntCallback>(Table<CIRecorderBufferProxyCallback>().m_pFnGetBufferSize)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetBufferParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderBufferProxyCallback>().m_pFnGetBufferParameters);
    if (fn == null) { return false; }
    // After the call the caller's variable holds the object Unpin returns, cast to
    // List<ParameterEntryProxy>, whether result is true or false.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderBufferProxyCallback>().m_pFnGetConfigurationParameters);
    if (fn == null) { return false; }
    // Configuration parameters take the same route through their own slot.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingSamplesRatioParameters(ref List<ParameterEntryProxy> parameterEntryProxies) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIRecorderBufferProxyCallback>().m_pFnGetPrecedingSamplesRatioParameters);
    if (fn == null) { return false; }
    // So do the preceding-samples-ratio parameters.
    IntPtr h_parameterEntryProxies = Pin(parameterEntryProxies);
    bool result = fn(Self, h_parameterEntryProxies);
    parameterEntryProxies = (List<ParameterEntryProxy>)Unpin(h_parameterEntryProxies);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetSamplingPeriodReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderBufferProxyCallback>().m_pFnGetSamplingPeriodReference);
    if (fn == null) { return false; }
    // The pointer starts at zero, and only a nonzero result becomes a ParameterEntryProxy via
    // Module1.GetParameterEntryProxyFromPointer. Otherwise parameterEntryProxy keeps the caller's
    // value, and only result reports the outcome.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    // With result true and a zero pointer, the method returns true and parameterEntryProxy is
    // unchanged.
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingSamplesRatioReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderBufferProxyCallback>().m_pFnGetPrecedingSamplesRatioReference);
    if (fn == null) { return false; }
    // The same zero-checked conversion applies to the preceding-samples-ratio reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetMaxNbOfSamplesReference(ref ParameterEntryProxy parameterEntryProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIRecorderBufferProxyCallback>().m_pFnGetMaxNbOfSamplesReference);
    if (fn == null) { return false; }
    // And to the maximum-sample-count reference.
    IntPtr p_parameterEntryProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_parameterEntryProxy);
    if (p_parameterEntryProxy != IntPtr.Zero) { parameterEntryProxy = Module1.GetParameterEntryProxyFromPointer(null, (void*)p_parameterEntryProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual int GetSamplingPeriod() {
    // The sampling period comes back as a bare int, without unit or decimal places, unlike the
    // time getters below.
    return Fn<IntCallback>(Table<CIRecorderBufferProxyCallback>().m_pFnGetSamplingPeriod)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingTime(ref double precedingTime, ref string unit, ref ulong decimalPlaces) {
    // decimalPlaces is a ulong here while the sampling wrapper uses uint for the same kind of
    // value; the delegate type must match this signature.
    return Fn<BoolCallbackRefDoubleRefStringRefULong>(Table<CIRecorderBufferProxyCallback>().m_pFnGetPrecedingTime)?.Invoke(Self, ref precedingTime, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTotalTime(ref double totalTime, ref string unit, ref ulong decimalPlaces) {
    // Total time has the same value, unit and ulong decimal places shape as preceding time.
    return Fn<BoolCallbackRefDoubleRefStringRefULong>(Table<CIRecorderBufferProxyCallback>().m_pFnGetTotalTime)?.Invoke(Self, ref totalTime, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetMinMaxTotalTime(ref double minTime, ref double maxTime, ref string timeUnit) {
    // Minimum and maximum total time share one unit string.
    return Fn<BoolCallbackRefDoubleRefDoubleRefString>(Table<CIRecorderBufferProxyCallback>().m_pFnGetMinMaxTotalTime)?.Invoke(Self, ref minTime, ref maxTime, ref timeUnit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetTotalTime(double totalTime) {
    // Total time is set by value without a unit; the unit GetTotalTime reports isn't passed back.
    return Fn<BoolCallbackDouble>(Table<CIRecorderBufferProxyCallback>().m_pFnSetTotalTime)?.Invoke(Self, totalTime) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IRecorderBufferProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIRecorderBufferProxyCallback {
  /// <summary>
  /// Thirteen slots in method order; the three reference getters sit between the list getters and
  /// the timing getters.
  /// </summary>
  public IntPtr m_pFnGetNbOfSamples;
  public IntPtr m_pFnGetBufferSize;
  public IntPtr m_pFnGetBufferParameters;
  public IntPtr m_pFnGetConfigurationParameters;
  public IntPtr m_pFnGetPrecedingSamplesRatioParameters;
  public IntPtr m_pFnGetSamplingPeriodReference;
  public IntPtr m_pFnGetPrecedingSamplesRatioReference;
  public IntPtr m_pFnGetMaxNbOfSamplesReference;
  public IntPtr m_pFnGetSamplingPeriod;
  public IntPtr m_pFnGetPrecedingTime;
  public IntPtr m_pFnGetTotalTime;
  public IntPtr m_pFnGetMinMaxTotalTime;
  public IntPtr m_pFnSetTotalTime;
}
