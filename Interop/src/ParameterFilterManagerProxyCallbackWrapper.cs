/*
 * Manages named parameter filters on a native object: listing filter names, fetching a filter
 * proxy by name, getting or setting which filter is selected, and defining a filter. Calls read
 * CIParameterFilterManagerProxyCallback and return false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterFilterManager.Interfaces;

/// <summary>Callback Wrapper Class for IParameterFilterManagerProxyCallback</summary>
internal unsafe class ParameterFilterManagerProxyCallbackWrapper : InteropCallbackWrapper, IParameterFilterManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterFilterManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetParameterFilterNames(List<string> filterNames) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterFilterManagerProxyCallback>().m_pFnGetParameterFilterNames);
    if (fn == null) { return false; }
    // filterNames is pinned for the call and isn't ref, so the caller's list object is the one the
    // native side sees.
    IntPtr h_filterNames = Pin(filterNames);
    bool result = fn(Self, h_filterNames);
    Unpin(h_filterNames);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetParameterFilter(string filterName, ref ParameterFilterProxy parameterFilterProxy) {
    BoolCallbackStringRefPtr fn = Fn<BoolCallbackStringRefPtr>(Table<CIParameterFilterManagerProxyCallback>().m_pFnGetParameterFilter);
    if (fn == null) { return false; }
    // A zero pointer after the call leaves parameterFilterProxy as passed; only a nonzero one is
    // converted via Module1.GetParameterFilterProxy.
    IntPtr p_parameterFilterProxy = IntPtr.Zero;
    bool result = fn(Self, filterName, ref p_parameterFilterProxy);
    if (p_parameterFilterProxy != IntPtr.Zero) { parameterFilterProxy = Module1.GetParameterFilterProxy(null, (void*)p_parameterFilterProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetSelectedParameterFilter(string filterName) {
    // The selection is made by name string, unchecked here.
    return Fn<BoolCallbackString>(Table<CIParameterFilterManagerProxyCallback>().m_pFnSetSelectedParameterFilter)?.Invoke(Self, filterName) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetSelectedParameterFilter(ref string filterName) {
    // The selected filter's name comes back by ref, in the same form SetSelectedParameterFilter
    // takes.
    return Fn<BoolCallbackRefString>(Table<CIParameterFilterManagerProxyCallback>().m_pFnGetSelectedParameterFilter)?.Invoke(Self, ref filterName) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool DefineParameterFilter(ref string selectedFilterName) {
    // selectedFilterName is ref in both directions: the caller's value goes in and the native
    // value comes back.
    return Fn<BoolCallbackRefString>(Table<CIParameterFilterManagerProxyCallback>().m_pFnDefineParameterFilter)?.Invoke(Self, ref selectedFilterName) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterFilterManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterFilterManagerProxyCallback {
  public IntPtr m_pFnGetParameterFilterNames;
  public IntPtr m_pFnGetParameterFilter;
  public IntPtr m_pFnSetSelectedParameterFilter;
  public IntPtr m_pFnGetSelectedParameterFilter;
  public IntPtr m_pFnDefineParameterFilter;
}
