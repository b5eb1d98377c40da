using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;

/// <summary>Callback Wrapper Class for IDigitalInputProxyCallback</summary>
public class DigitalInputProxyCallbackWrapper : InteropCallbackWrapper, IDigitalInputProxyCallback {
  /// <summary>Constructor</summary>
  public DigitalInputProxyCallbackWrapper(){
  }
}
