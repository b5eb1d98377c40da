using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsSystemUnitProxyCallback</summary>
internal unsafe class DiagnosticsSystemUnitProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsSystemUnitProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsSystemUnitProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CIDiagnosticsSystemUnitProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetQualifier() {
    return Fn<StringCallback>(Table<CIDiagnosticsSystemUnitProxyCallback>().m_pFnGetQualifier)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsSystemUnitProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsSystemUnitProxyCallback {
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetQualifier;
}
