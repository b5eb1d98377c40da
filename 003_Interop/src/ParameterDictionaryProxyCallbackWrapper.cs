using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IParameterDictionaryProxyCallback</summary>
internal class ParameterDictionaryProxyCallbackWrapper : InteropCallbackWrapper, IParameterDictionaryProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterDictionaryProxyCallbackWrapper(){
  }
}
