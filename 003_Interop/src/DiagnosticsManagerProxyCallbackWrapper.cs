using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsManagerProxyCallback</summary>
internal class DiagnosticsManagerProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsManagerProxyCallbackWrapper(){
  }
}
