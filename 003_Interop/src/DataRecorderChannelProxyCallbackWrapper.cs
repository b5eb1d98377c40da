using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderChannelProxyCallback</summary>
internal class DataRecorderChannelProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderChannelProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderChannelProxyCallbackWrapper(){
  }
  /// <summary>
  /// U1 marshals the result as one byte, matching a one-byte native bool rather than the four-byte
  /// Win32 BOOL.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool AddVariable(DataRecorderChannelVariableProxy activeVariable) {
    return false;
  }
}
