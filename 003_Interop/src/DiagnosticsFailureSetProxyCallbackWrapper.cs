using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsFailureSetProxyCallback</summary>
internal class DiagnosticsFailureSetProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsFailureSetProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsFailureSetProxyCallbackWrapper(){
  }
}
