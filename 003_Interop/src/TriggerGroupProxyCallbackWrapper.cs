using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerGroupProxyCallback</summary>
internal class TriggerGroupProxyCallbackWrapper : InteropCallbackWrapper, ITriggerGroupProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerGroupProxyCallbackWrapper(){
  }
}
