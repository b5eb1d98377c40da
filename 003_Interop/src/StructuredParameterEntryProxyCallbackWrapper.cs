using System;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

/// <summary>Callback Wrapper Class for IStructuredParameterEntryProxyCallback</summary>
internal class StructuredParameterEntryProxyCallbackWrapper : ParameterEntryBaseProxyCallbackWrapper, IStructuredParameterEntryProxyCallback {
  /// <summary>Constructor</summary>
  public StructuredParameterEntryProxyCallbackWrapper(){
  }
  /// <summary>
  /// Virtual default that finds no parameter and returns null, so callers must handle null.
  /// </summary>
  public virtual ParameterEntryBaseProxy SearchParameter(String p_ParamIDRef) {
    return null;
  }

  /// <summary>
  /// By default the entry reports zero sub-parameters.
  /// </summary>
  public virtual int GetNumberOfSubParameters() {
    return 0;
  }
}
