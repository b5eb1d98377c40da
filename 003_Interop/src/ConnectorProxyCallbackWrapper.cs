using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Interfaces;

/// <summary>Callback Wrapper Class for IConnectorProxyCallback</summary>
public class ConnectorProxyCallbackWrapper : InteropCallbackWrapper, IConnectorProxyCallback {
  /// <summary>Constructor</summary>
  public ConnectorProxyCallbackWrapper(){
  }
}
