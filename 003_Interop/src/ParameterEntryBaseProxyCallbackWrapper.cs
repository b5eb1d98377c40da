using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

/// <summary>Callback Wrapper Class for IParameterEntryBaseProxyCallback</summary>
public class ParameterEntryBaseProxyCallbackWrapper : InteropCallbackWrapper, IParameterEntryBaseProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterEntryBaseProxyCallbackWrapper(){
  }
}
