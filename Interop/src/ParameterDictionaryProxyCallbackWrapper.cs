/*
 * Manages parameter filters on a native parameter dictionary: setting a filter directly, adding
 * filters under integer handles, reading, replacing or resetting them by handle, or resetting all.
 * Filter proxies go out through Module1.GetParameterFilterInteropWrapper and come back through
 * Module1.GetParameterFilterProxy. Calls read CIParameterDictionaryProxyCallback and return false
 * when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IParameterDictionaryProxyCallback</summary>
internal unsafe class ParameterDictionaryProxyCallbackWrapper : InteropCallbackWrapper, IParameterDictionaryProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterDictionaryProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool SetParameterFilter(ParameterFilterProxy parameterFilter) {
    return Fn<BoolCallbackPtr>(Table<CIParameterDictionaryProxyCallback>().m_pFnSetParameterFilter)?.Invoke(Self, new IntPtr(Module1.GetParameterFilterInteropWrapper(parameterFilter))) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool AddParameterFilter(ParameterFilterProxy parameterFilter, ref int parameterFilterHandle) {
    // The native side writes the new handle into parameterFilterHandle. With no delegate it keeps
    // the caller's value, so callers can't rely on it changing.
    return Fn<BoolCallbackPtrRefInt>(Table<CIParameterDictionaryProxyCallback>().m_pFnAddParameterFilter)?.Invoke(Self, new IntPtr(Module1.GetParameterFilterInteropWrapper(parameterFilter)), ref parameterFilterHandle) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetParameterFilter(int parameterFilterHandle, ref ParameterFilterProxy parameterFilter) {
    BoolCallbackIntRefPtr fn = Fn<BoolCallbackIntRefPtr>(Table<CIParameterDictionaryProxyCallback>().m_pFnGetParameterFilter);
    if (fn == null) { return false; }
    // A zero pointer after the call leaves parameterFilter as the caller passed it.
    IntPtr p_parameterFilter = IntPtr.Zero;
    bool result = fn(Self, parameterFilterHandle, ref p_parameterFilter);
    if (p_parameterFilter != IntPtr.Zero) { parameterFilter = Module1.GetParameterFilterProxy(null, (void*)p_parameterFilter); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetParameterFilter(int parameterFilterHandle, ParameterFilterProxy parameterFilter) {
    // This overload replaces the filter under a handle and uses m_pFnSetParameterFilter2; the
    // handle-less form uses m_pFnSetParameterFilter.
    return Fn<BoolCallbackIntPtr>(Table<CIParameterDictionaryProxyCallback>().m_pFnSetParameterFilter2)?.Invoke(Self, parameterFilterHandle, new IntPtr(Module1.GetParameterFilterInteropWrapper(parameterFilter))) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetParameterFilter(int parameterFilterHandle) {
    // ResetParameterFilter(int) resets one handle; the argument-less overload reads
    // m_pFnResetParameterFilter2.
    return Fn<BoolCallbackInt>(Table<CIParameterDictionaryProxyCallback>().m_pFnResetParameterFilter)?.Invoke(Self, parameterFilterHandle) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetParameterFilter() {
    return Fn<BoolCallback>(Table<CIParameterDictionaryProxyCallback>().m_pFnResetParameterFilter2)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterDictionaryProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterDictionaryProxyCallback {
  /// <summary>
  /// Overloads sit in numbered slots; the unsuffixed SetParameterFilter is the handle-less form.
  /// </summary>
  public IntPtr m_pFnSetParameterFilter;
  public IntPtr m_pFnAddParameterFilter;
  public IntPtr m_pFnGetParameterFilter;
  public IntPtr m_pFnSetParameterFilter2;
  public IntPtr m_pFnResetParameterFilter;
  public IntPtr m_pFnResetParameterFilter2;
}
