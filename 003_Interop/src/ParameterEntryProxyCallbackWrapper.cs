using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

/// <summary>Callback Wrapper Class for IParameterEntryProxyCallback</summary>
internal class ParameterEntryProxyCallbackWrapper : ParameterEntryBaseProxyCallbackWrapper, IParameterEntryProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterEntryProxyCallbackWrapper(){
  }
}
