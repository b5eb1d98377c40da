using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderChannelProxyCallback</summary>
internal class RecorderChannelProxyCallbackWrapper : InteropCallbackWrapper, IRecorderChannelProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderChannelProxyCallbackWrapper(){
  }
}
