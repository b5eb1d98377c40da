using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterFilterManager.Interfaces;

/// <summary>Callback Wrapper Class for IParameterFilterManagerProxyCallback</summary>
internal class ParameterFilterManagerProxyCallbackWrapper : InteropCallbackWrapper, IParameterFilterManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterFilterManagerProxyCallbackWrapper(){
  }
}
