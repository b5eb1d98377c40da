using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsTestProxyCallback</summary>
internal class DiagnosticsTestProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsTestProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsTestProxyCallbackWrapper(){
  }
}
