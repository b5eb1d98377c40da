using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;

/// <summary>Callback Wrapper Class for IDigitalInputProxyCallback</summary>
public unsafe class DigitalInputProxyCallbackWrapper : InteropCallbackWrapper, IDigitalInputProxyCallback {
  /// <summary>Constructor</summary>
  public DigitalInputProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIDigitalInputProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetId() {
    return Fn<StringCallback>(Table<CIDigitalInputProxyCallback>().m_pFnGetId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetLabel() {
    return Fn<StringCallback>(Table<CIDigitalInputProxyCallback>().m_pFnGetLabel)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind IDigitalInputProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDigitalInputProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetId;
  public IntPtr m_pFnGetLabel;
}
