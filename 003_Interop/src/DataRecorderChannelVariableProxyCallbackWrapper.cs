using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderChannelVariableProxyCallback</summary>
internal class DataRecorderChannelVariableProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderChannelVariableProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderChannelVariableProxyCallbackWrapper(){
  }
}
