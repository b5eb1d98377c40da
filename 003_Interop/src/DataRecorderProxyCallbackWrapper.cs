using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderProxyCallback</summary>
internal class DataRecorderProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderProxyCallbackWrapper(){
  }
}
