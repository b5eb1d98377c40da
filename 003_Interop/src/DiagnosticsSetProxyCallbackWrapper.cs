using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsSetProxyCallback</summary>
internal class DiagnosticsSetProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsSetProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsSetProxyCallbackWrapper(){
  }
}
