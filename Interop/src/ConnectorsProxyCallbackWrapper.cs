using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

/// <summary>Callback Wrapper Class for IConnectorsProxyCallback</summary>
internal unsafe class ConnectorsProxyCallbackWrapper : InteropCallbackWrapper, IConnectorsProxyCallback {
  /// <summary>Constructor</summary>
  public ConnectorsProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy) {
    return Fn<BoolCallbackPtr>(Table<CIConnectorsProxyCallback>().m_pFnConnectParameterDictionary)?.Invoke(Self, new IntPtr(Module1.GetParameterDictionaryInteropWrapper(parameterDictionaryProxy))) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IConnectorsProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIConnectorsProxyCallback {
  public IntPtr m_pFnConnectParameterDictionary;
}
