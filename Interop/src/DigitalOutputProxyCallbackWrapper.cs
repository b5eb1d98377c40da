using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;

/// <summary>Callback Wrapper Class for IDigitalOutputProxyCallback</summary>
public unsafe class DigitalOutputProxyCallbackWrapper : InteropCallbackWrapper, IDigitalOutputProxyCallback {
  /// <summary>Constructor</summary>
  public DigitalOutputProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIDigitalOutputProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetId() {
    return Fn<StringCallback>(Table<CIDigitalOutputProxyCallback>().m_pFnGetId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetLabel() {
    return Fn<StringCallback>(Table<CIDigitalOutputProxyCallback>().m_pFnGetLabel)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind IDigitalOutputProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDigitalOutputProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetId;
  public IntPtr m_pFnGetLabel;
}
