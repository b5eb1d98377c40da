using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Interfaces;

/// <summary>Callback Wrapper Class for IParameterViewConnectionManagerProxyCallback</summary>
internal class ParameterViewConnectionManagerProxyCallbackWrapper : InteropCallbackWrapper, IParameterViewConnectionManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterViewConnectionManagerProxyCallbackWrapper(){
  }
}
