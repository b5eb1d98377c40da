using System.Runtime.InteropServices;
using System;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

/// <summary>Callback Wrapper Class for IStructuredParameterEntryProxyCallback</summary>
internal unsafe class StructuredParameterEntryProxyCallbackWrapper : ParameterEntryBaseProxyCallbackWrapper, IStructuredParameterEntryProxyCallback {
  /// <summary>Constructor</summary>
  public StructuredParameterEntryProxyCallbackWrapper(){
  }
  /// <summary>
  /// Without a native object no parameter is found and null is returned, so callers must handle
  /// null.
  /// </summary>
  public virtual ParameterEntryBaseProxy SearchParameter(String p_ParamIDRef) {
    PtrCallbackString fn = Fn<PtrCallbackString>(Table<CIStructuredParameterEntryProxyCallback>().m_pFnSearchParameter);
    if (fn == null) { return null; }
    IntPtr result = fn(Self, p_ParamIDRef);
    return Module1.GetParameterEntryBaseProxy(null, (void*)result);
  }

  /// <summary>
  /// Without a native object the entry reports zero sub-parameters.
  /// </summary>
  public virtual int GetNumberOfSubParameters() {
    return Fn<IntCallback>(Table<CIStructuredParameterEntryProxyCallback>().m_pFnGetNumberOfSubParameters)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual ParameterEntryProxy SearchParameter(ushort index, ushort subIndex) {
    PtrCallbackUShortUShort fn = Fn<PtrCallbackUShortUShort>(Table<CIStructuredParameterEntryProxyCallback>().m_pFnSearchParameter2);
    if (fn == null) { return null; }
    IntPtr result = fn(Self, index, subIndex);
    return Module1.GetParameterEntryProxyFromPointer(null, (void*)result);
  }
}

/// <summary>
/// Callback table of the native object behind IStructuredParameterEntryProxyCallback:
/// one function pointer per member, in interface order (the base interface's first).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIStructuredParameterEntryProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetIndex;
  public IntPtr m_pFnGetParameterName;
  public IntPtr m_pFnIsVisible;
  public IntPtr m_pFnSearchParameter;
  public IntPtr m_pFnSearchParameter2;
  public IntPtr m_pFnGetNumberOfSubParameters;
}
