using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IParameterUnitsProxyCallback</summary>
internal unsafe class ParameterUnitsProxyCallbackWrapper : InteropCallbackWrapper, IParameterUnitsProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterUnitsProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy) {
    return Fn<BoolCallbackPtr>(Table<CIParameterUnitsProxyCallback>().m_pFnConnectParameterDictionary)?.Invoke(Self, new IntPtr(Module1.GetParameterDictionaryInteropWrapper(parameterDictionaryProxy))) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterUnitsProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterUnitsProxyCallback {
  public IntPtr m_pFnConnectParameterDictionary;
}
