using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderConfigurationProxyCallback</summary>
internal class DataRecorderConfigurationProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderConfigurationProxyCallbackWrapper(){
  }
}
