using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;

/// <summary>Callback Wrapper Class for IDigitalOutputProxyCallback</summary>
public class DigitalOutputProxyCallbackWrapper : InteropCallbackWrapper, IDigitalOutputProxyCallback {
  /// <summary>Constructor</summary>
  public DigitalOutputProxyCallbackWrapper(){
  }
}
