using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;

/// <summary>Callback Wrapper Class for IControllerStatusManagerProxyCallback</summary>
internal class ControllerStatusManagerProxyCallbackWrapper : InteropCallbackWrapper, IControllerStatusManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ControllerStatusManagerProxyCallbackWrapper(){
  }
}
