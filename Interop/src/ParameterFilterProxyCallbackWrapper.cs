using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

/// <summary>Callback Wrapper Class for IParameterFilterProxyCallback</summary>
internal unsafe class ParameterFilterProxyCallbackWrapper : InteropCallbackWrapper, IParameterFilterProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterFilterProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CIParameterFilterProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool GetUniqueIds(List<string> parameterUniqueIds) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterFilterProxyCallback>().m_pFnGetUniqueIds);
    if (fn == null) { return false; }
    IntPtr h_parameterUniqueIds = Pin(parameterUniqueIds);
    bool result = fn(Self, h_parameterUniqueIds);
    Unpin(h_parameterUniqueIds);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterFilterProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterFilterProxyCallback {
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetUniqueIds;
}
