using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;

/// <summary>Callback Wrapper Class for IDataRecorderSampleProxyCallback</summary>
internal class DataRecorderSampleProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderSampleProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderSampleProxyCallbackWrapper(){
  }
}
