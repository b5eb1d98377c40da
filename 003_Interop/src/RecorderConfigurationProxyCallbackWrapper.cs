using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderConfigurationProxyCallback</summary>
internal class RecorderConfigurationProxyCallbackWrapper : InteropCallbackWrapper, IRecorderConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderConfigurationProxyCallbackWrapper(){
  }
}
