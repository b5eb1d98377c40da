using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerConfigurationProxyCallback</summary>
internal class TriggerConfigurationProxyCallbackWrapper : InteropCallbackWrapper, ITriggerConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerConfigurationProxyCallbackWrapper(){
  }
}
