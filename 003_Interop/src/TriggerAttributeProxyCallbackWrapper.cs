using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerAttributeProxyCallback</summary>
internal class TriggerAttributeProxyCallbackWrapper : InteropCallbackWrapper, ITriggerAttributeProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerAttributeProxyCallbackWrapper(){
  }
}
