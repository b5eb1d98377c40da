/*
 * Reads a native trigger group's id and name, and gets or sets its selected trigger as a pair of
 * base and mode proxies, through CITriggerGroupProxyCallback. Returns null or false when Fn
 * returns null.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerGroupProxyCallback</summary>
internal unsafe class TriggerGroupProxyCallbackWrapper : InteropCallbackWrapper, ITriggerGroupProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerGroupProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CITriggerGroupProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CITriggerGroupProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool GetSelectedTrigger(ref TriggerBaseProxy triggerBaseProxy, ref TriggerModeProxy triggerModeProxy) {
    BoolCallbackRefPtrRefPtr fn = Fn<BoolCallbackRefPtrRefPtr>(Table<CITriggerGroupProxyCallback>().m_pFnGetSelectedTrigger);
    if (fn == null) { return false; }
    // Both pointers start at zero and are converted independently. For example, a nonzero base and
    // a zero mode replace triggerBaseProxy and leave triggerModeProxy as passed.
    IntPtr p_triggerBaseProxy = IntPtr.Zero;
    IntPtr p_triggerModeProxy = IntPtr.Zero;
    // result comes from native code and is returned unchanged by the conversions below.
    bool result = fn(Self, ref p_triggerBaseProxy, ref p_triggerModeProxy);
    if (p_triggerBaseProxy != IntPtr.Zero) { triggerBaseProxy = Module1.GetTriggerBaseProxyFromPointer(null, (void*)p_triggerBaseProxy); }
    if (p_triggerModeProxy != IntPtr.Zero) { triggerModeProxy = Module1.GetTriggerModeProxyFromPointer(null, (void*)p_triggerModeProxy); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetSelectedTrigger(TriggerBaseProxy triggerBaseProxy, TriggerModeProxy triggerModeProxy) {
    // Base and mode proxies are converted by their own Module1 interop-wrapper helpers, base
    // first, matching the delegate's argument order.
    return Fn<BoolCallbackPtrPtr>(Table<CITriggerGroupProxyCallback>().m_pFnSetSelectedTrigger)?.Invoke(Self, new IntPtr(Module1.GetTriggerBaseInteropWrapper(triggerBaseProxy)), new IntPtr(Module1.GetTriggerModeInteropWrapper(triggerModeProxy))) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind ITriggerGroupProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CITriggerGroupProxyCallback {
  /// <summary>
  /// Four slots in method order.
  /// </summary>
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetSelectedTrigger;
  public IntPtr m_pFnSetSelectedTrigger;
}
