using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DtmController.Interfaces;

/// <summary>Callback Wrapper Class for IDtmControllerProxyCallback</summary>
internal class DtmControllerProxyCallbackWrapper : InteropCallbackWrapper, IDtmControllerProxyCallback {
  /// <summary>Constructor</summary>
  public DtmControllerProxyCallbackWrapper(){
  }
}
