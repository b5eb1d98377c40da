using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for IRecorderParametersProxyCallback</summary>
internal class RecorderParametersProxyCallbackWrapper : InteropCallbackWrapper, IRecorderParametersProxyCallback {
  /// <summary>Constructor</summary>
  public RecorderParametersProxyCallbackWrapper(){
  }
}
