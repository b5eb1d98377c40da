using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IConnectorsProxyCallback</summary>
internal class ConnectorsProxyCallbackWrapper : InteropCallbackWrapper, IConnectorsProxyCallback {
  /// <summary>Constructor</summary>
  public ConnectorsProxyCallbackWrapper(){
  }
}
