using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterExportImport.Interfaces;

/// <summary>Callback Wrapper Class for IParameterExportImportManagerProxyCallback</summary>
internal class ParameterExportImportManagerProxyCallbackWrapper : InteropCallbackWrapper, IParameterExportImportManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterExportImportManagerProxyCallbackWrapper(){
  }
}
