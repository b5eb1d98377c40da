using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

/// <summary>Callback Wrapper Class for IParameterPhysicalQuantityProxyCallback</summary>
public class ParameterPhysicalQuantityProxyCallbackWrapper : InteropCallbackWrapper, IParameterPhysicalQuantityProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterPhysicalQuantityProxyCallbackWrapper(){
  }
}
