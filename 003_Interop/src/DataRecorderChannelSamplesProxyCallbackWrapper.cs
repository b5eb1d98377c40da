using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderChannelSamplesProxyCallback</summary>
internal class DataRecorderChannelSamplesProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderChannelSamplesProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderChannelSamplesProxyCallbackWrapper(){
  }
}
