using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IParameterUnitsProxyCallback</summary>
internal class ParameterUnitsProxyCallbackWrapper : InteropCallbackWrapper, IParameterUnitsProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterUnitsProxyCallbackWrapper(){
  }
}
