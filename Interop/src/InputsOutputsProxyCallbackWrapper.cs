using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IInputsOutputsProxyCallback</summary>
internal unsafe class InputsOutputsProxyCallbackWrapper : InteropCallbackWrapper, IInputsOutputsProxyCallback {
  /// <summary>Constructor</summary>
  public InputsOutputsProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy) {
    return Fn<BoolCallbackPtr>(Table<CIInputsOutputsProxyCallback>().m_pFnConnectParameterDictionary)?.Invoke(Self, new IntPtr(Module1.GetParameterDictionaryInteropWrapper(parameterDictionaryProxy))) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IInputsOutputsProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIInputsOutputsProxyCallback {
  public IntPtr m_pFnConnectParameterDictionary;
}
