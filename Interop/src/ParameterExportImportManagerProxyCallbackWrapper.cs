using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterExportImport.Interfaces;

/// <summary>Callback Wrapper Class for IParameterExportImportManagerProxyCallback</summary>
internal unsafe class ParameterExportImportManagerProxyCallbackWrapper : InteropCallbackWrapper, IParameterExportImportManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterExportImportManagerProxyCallbackWrapper(){
  }
}

/// <summary>
/// Callback table of the native object behind IParameterExportImportManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterExportImportManagerProxyCallback {
}
