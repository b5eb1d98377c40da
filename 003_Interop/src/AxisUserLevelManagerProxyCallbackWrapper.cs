using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.UserLevelManager.Interfaces;

/// <summary>Callback Wrapper Class for IAxisUserLevelManagerProxyCallback</summary>
internal class AxisUserLevelManagerProxyCallbackWrapper : InteropCallbackWrapper, IAxisUserLevelManagerProxyCallback {
  /// <summary>Constructor</summary>
  public AxisUserLevelManagerProxyCallbackWrapper(){
  }
}
