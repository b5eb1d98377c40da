using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerBaseProxyCallback</summary>
internal unsafe class TriggerBaseProxyCallbackWrapper : InteropCallbackWrapper, ITriggerBaseProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerBaseProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CITriggerBaseProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind ITriggerBaseProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CITriggerBaseProxyCallback {
  public IntPtr m_pFnGetName;
}
