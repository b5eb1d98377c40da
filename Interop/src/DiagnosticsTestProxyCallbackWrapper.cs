/*
 * Reads a native diagnostics test's name, state and sub-test list through
 * CIDiagnosticsTestProxyCallback. Returns null, 0 or false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsTestProxyCallback</summary>
internal unsafe class DiagnosticsTestProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsTestProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsTestProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CIDiagnosticsTestProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual int GetState() {
    // The state is a raw int; 0 also comes back without a delegate.
    return Fn<IntCallback>(Table<CIDiagnosticsTestProxyCallback>().m_pFnGetState)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetTests(List<DiagnosticsTestProxy> tests) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDiagnosticsTestProxyCallback>().m_pFnGetTests);
    if (fn == null) { return false; }
    // tests is pinned for the call and released after it. The argument isn't ref, so Unpin's
    // return is dropped and the caller keeps its list object.
    IntPtr h_tests = Pin(tests);
    bool result = fn(Self, h_tests);
    Unpin(h_tests);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsTestProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsTestProxyCallback {
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetState;
  public IntPtr m_pFnGetTests;
}
