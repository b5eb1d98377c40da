/*
 * Reads a native parameter entry's base data (unique id, index, name and visibility) through
 * CIParameterEntryBaseProxyCallback. Returns null, 0 or false when Fn returns null; the derived
 * entry wrappers inherit these methods.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

/// <summary>Callback Wrapper Class for IParameterEntryBaseProxyCallback</summary>
public unsafe class ParameterEntryBaseProxyCallbackWrapper : InteropCallbackWrapper, IParameterEntryBaseProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterEntryBaseProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIParameterEntryBaseProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual ushort GetIndex() {
    // The index is a ushort; 0 also comes back when there is no delegate.
    return Fn<UShortCallback>(Table<CIParameterEntryBaseProxyCallback>().m_pFnGetIndex)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual string GetParameterName() {
    return Fn<StringCallback>(Table<CIParameterEntryBaseProxyCallback>().m_pFnGetParameterName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool IsVisible() {
    return Fn<BoolCallback>(Table<CIParameterEntryBaseProxyCallback>().m_pFnIsVisible)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterEntryBaseProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterEntryBaseProxyCallback {
  /// <summary>
  /// The derived tables repeat these four fields first, so inherited methods find the same slots
  /// whichever table the native object supplies.
  /// </summary>
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetIndex;
  public IntPtr m_pFnGetParameterName;
  public IntPtr m_pFnIsVisible;
}
