using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;

/// <summary>Callback Wrapper Class for IAxisStatusManagerProxyCallback</summary>
internal class AxisStatusManagerProxyCallbackWrapper : InteropCallbackWrapper, IAxisStatusManagerProxyCallback {
  /// <summary>Constructor</summary>
  public AxisStatusManagerProxyCallbackWrapper(){
  }
}
