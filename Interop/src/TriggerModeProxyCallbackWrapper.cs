using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerModeProxyCallback</summary>
internal unsafe class TriggerModeProxyCallbackWrapper : InteropCallbackWrapper, ITriggerModeProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerModeProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CITriggerModeProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CITriggerModeProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind ITriggerModeProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CITriggerModeProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetName;
}
