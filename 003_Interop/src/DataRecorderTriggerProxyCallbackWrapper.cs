using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderTriggerProxyCallback</summary>
internal class DataRecorderTriggerProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderTriggerProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderTriggerProxyCallbackWrapper(){
  }
}
