using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsSystemUnitProxyCallback</summary>
internal class DiagnosticsSystemUnitProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsSystemUnitProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsSystemUnitProxyCallbackWrapper(){
  }
}
