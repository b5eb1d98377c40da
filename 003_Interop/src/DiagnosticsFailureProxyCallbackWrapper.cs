using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsFailureProxyCallback</summary>
internal class DiagnosticsFailureProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsFailureProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsFailureProxyCallbackWrapper(){
  }
}
