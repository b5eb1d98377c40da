using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.TargetSequenceManager.Interfaces;

/// <summary>Callback Wrapper Class for ITargetSequenceManagerProxyCallback</summary>
internal class TargetSequenceManagerProxyCallbackWrapper : InteropCallbackWrapper, ITargetSequenceManagerProxyCallback {
  /// <summary>Constructor</summary>
  public TargetSequenceManagerProxyCallbackWrapper(){
  }
}
