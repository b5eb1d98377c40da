using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsFailureSetProxyCallback</summary>
internal unsafe class DiagnosticsFailureSetProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsFailureSetProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsFailureSetProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetFailures(List<DiagnosticsFailureProxy> failures) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDiagnosticsFailureSetProxyCallback>().m_pFnGetFailures);
    if (fn == null) { return false; }
    IntPtr h_failures = Pin(failures);
    bool result = fn(Self, h_failures);
    Unpin(h_failures);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsFailureSetProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsFailureSetProxyCallback {
  public IntPtr m_pFnGetFailures;
}
