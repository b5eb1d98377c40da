using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderSamplingProxyCallback</summary>
internal class DataRecorderSamplingProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderSamplingProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderSamplingProxyCallbackWrapper(){
  }
}
