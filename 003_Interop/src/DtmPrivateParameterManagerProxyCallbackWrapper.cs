using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Interfaces;

/// <summary>Callback Wrapper Class for IDtmPrivateParameterManagerProxyCallback</summary>
internal class DtmPrivateParameterManagerProxyCallbackWrapper : InteropCallbackWrapper, IDtmPrivateParameterManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DtmPrivateParameterManagerProxyCallbackWrapper(){
  }
}
