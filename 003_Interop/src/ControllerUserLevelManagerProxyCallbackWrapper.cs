using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.UserLevelManager.Interfaces;

/// <summary>Callback Wrapper Class for IControllerUserLevelManagerProxyCallback</summary>
internal class ControllerUserLevelManagerProxyCallbackWrapper : InteropCallbackWrapper, IControllerUserLevelManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ControllerUserLevelManagerProxyCallbackWrapper(){
  }
}
