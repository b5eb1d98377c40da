using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerModeProxyCallback</summary>
internal class TriggerModeProxyCallbackWrapper : InteropCallbackWrapper, ITriggerModeProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerModeProxyCallbackWrapper(){
  }
}
