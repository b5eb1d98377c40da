/*
 * Reads a native diagnostics set's name, state and unit list through
 * CIDiagnosticsSetProxyCallback, filling the list through a pinned pointer. Returns null, 0 or
 * false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsSetProxyCallback</summary>
internal unsafe class DiagnosticsSetProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsSetProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsSetProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CIDiagnosticsSetProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual int GetState() {
    // The state is a raw int, and 0 also means there was no delegate.
    return Fn<IntCallback>(Table<CIDiagnosticsSetProxyCallback>().m_pFnGetState)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetUnits(List<DiagnosticsTestProxy> units) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDiagnosticsSetProxyCallback>().m_pFnGetUnits);
    if (fn == null) { return false; }
    // units isn't ref. The caller's list object is the one handed to Pin, and Unpin's return is
    // dropped.
    IntPtr h_units = Pin(units);
    bool result = fn(Self, h_units);
    Unpin(h_units);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsSetProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsSetProxyCallback {
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetState;
  public IntPtr m_pFnGetUnits;
}
