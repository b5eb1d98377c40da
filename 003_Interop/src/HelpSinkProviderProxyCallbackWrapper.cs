using CommonWinNetLib.InteropFramework;
using CommonNetLib.HelpFramework.Interfaces;

/// <summary>Callback Wrapper Class for IHelpSinkProviderProxyCallback</summary>
internal class HelpSinkProviderProxyCallbackWrapper : InteropCallbackWrapper, IHelpSinkProviderProxyCallback {
  /// <summary>Constructor</summary>
  public HelpSinkProviderProxyCallbackWrapper(){
  }
}
