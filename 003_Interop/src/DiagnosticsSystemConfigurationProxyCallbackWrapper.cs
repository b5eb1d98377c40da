using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsSystemConfigurationProxyCallback</summary>
internal class DiagnosticsSystemConfigurationProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsSystemConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsSystemConfigurationProxyCallbackWrapper(){
  }
}
