using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderTriggerAttributeProxyCallback</summary>
internal class DataRecorderTriggerAttributeProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderTriggerAttributeProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderTriggerAttributeProxyCallbackWrapper(){
  }
}
