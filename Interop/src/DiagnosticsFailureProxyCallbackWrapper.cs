/*
 * Reads one diagnostics failure's texts (reason, common reaction and specific reaction) and its
 * selected flag from a native object via the CIDiagnosticsFailureProxyCallback table. Texts are
 * null and the flag is false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsFailureProxyCallback</summary>
internal unsafe class DiagnosticsFailureProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsFailureProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsFailureProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetReasonText() {
    return Fn<StringCallback>(Table<CIDiagnosticsFailureProxyCallback>().m_pFnGetReasonText)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetReactionCommonText() {
    // The common reaction text and the specific reaction text come from separate slots and are not
    // combined here.
    return Fn<StringCallback>(Table<CIDiagnosticsFailureProxyCallback>().m_pFnGetReactionCommonText)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetReactionText() {
    return Fn<StringCallback>(Table<CIDiagnosticsFailureProxyCallback>().m_pFnGetReactionText)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool IsSelected() {
    // false stands for both an unselected failure and a missing delegate.
    return Fn<BoolCallback>(Table<CIDiagnosticsFailureProxyCallback>().m_pFnIsSelected)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsFailureProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsFailureProxyCallback {
  public IntPtr m_pFnGetReasonText;
  public IntPtr m_pFnGetReactionCommonText;
  public IntPtr m_pFnGetReactionText;
  public IntPtr m_pFnIsSelected;
}
