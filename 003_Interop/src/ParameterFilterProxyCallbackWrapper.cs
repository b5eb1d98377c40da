using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

/// <summary>Callback Wrapper Class for IParameterFilterProxyCallback</summary>
internal class ParameterFilterProxyCallbackWrapper : InteropCallbackWrapper, IParameterFilterProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterFilterProxyCallbackWrapper(){
  }
}
