using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DtmAxis.Interfaces;

/// <summary>Callback Wrapper Class for IDtmAxisProxyCallback</summary>
internal class DtmAxisProxyCallbackWrapper : InteropCallbackWrapper, IDtmAxisProxyCallback {
  /// <summary>Constructor</summary>
  public DtmAxisProxyCallbackWrapper(){
  }
}
