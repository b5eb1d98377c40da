using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IInputsOutputsProxyCallback</summary>
internal class InputsOutputsProxyCallbackWrapper : InteropCallbackWrapper, IInputsOutputsProxyCallback {
  /// <summary>Constructor</summary>
  public InputsOutputsProxyCallbackWrapper(){
  }
}
