using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.Interfaces;

/// <summary>Callback Wrapper Class for IViewConnectedParameterProxyCallback</summary>
internal class ViewConnectedParameterProxyCallbackWrapper : InteropCallbackWrapper, IViewConnectedParameterProxyCallback {
  /// <summary>Constructor</summary>
  public ViewConnectedParameterProxyCallbackWrapper(){
  }
}
