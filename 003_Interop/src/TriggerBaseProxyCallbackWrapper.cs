using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerBaseProxyCallback</summary>
internal class TriggerBaseProxyCallbackWrapper : InteropCallbackWrapper, ITriggerBaseProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerBaseProxyCallbackWrapper(){
  }
}
