using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.OptionsManager.Interfaces;

/// <summary>Callback Wrapper Class for IOptionsProviderProxyCallback</summary>
internal class OptionsProviderProxyCallbackWrapper : InteropCallbackWrapper, IOptionsProviderProxyCallback {
  /// <summary>Constructor</summary>
  public OptionsProviderProxyCallbackWrapper(){
  }
}
