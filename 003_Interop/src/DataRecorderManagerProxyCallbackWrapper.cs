using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderManagerProxyCallback</summary>
internal class DataRecorderManagerProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderManagerProxyCallbackWrapper(){
  }
  /// <summary>
  /// Result crosses to native code as one byte; by default this always reports false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool ReleaseConfigurations() {
    return false;
  }
}
