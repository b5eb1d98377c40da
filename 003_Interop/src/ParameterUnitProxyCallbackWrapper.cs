using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

/// <summary>Callback Wrapper Class for IParameterUnitProxyCallback</summary>
public class ParameterUnitProxyCallbackWrapper : InteropCallbackWrapper, IParameterUnitProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterUnitProxyCallbackWrapper(){
  }
}
