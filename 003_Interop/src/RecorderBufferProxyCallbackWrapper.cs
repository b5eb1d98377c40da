using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderBufferProxyCallback</summary>
internal class RecorderBufferProxyCallbackWrapper : InteropCallbackWrapper, IRecorderBufferProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderBufferProxyCallbackWrapper(){
  }
}
