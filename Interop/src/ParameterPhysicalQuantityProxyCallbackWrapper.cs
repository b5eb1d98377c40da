/*
 * Reads a native physical quantity's unique id, type and label through
 * CIParameterPhysicalQuantityProxyCallback. Returns null or the zero type when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

/// <summary>Callback Wrapper Class for IParameterPhysicalQuantityProxyCallback</summary>
public unsafe class ParameterPhysicalQuantityProxyCallbackWrapper : InteropCallbackWrapper, IParameterPhysicalQuantityProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterPhysicalQuantityProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIParameterPhysicalQuantityProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  PhysicalQuantityType IParameterPhysicalQuantityProxyCallback.GetType() {
    // Explicit implementation avoids clashing with object.GetType. The native int is cast to
    // PhysicalQuantityType, and with no delegate the result is (PhysicalQuantityType)0.
    return (PhysicalQuantityType)(Fn<IntCallback>(Table<CIParameterPhysicalQuantityProxyCallback>().m_pFnGetType)?.Invoke(Self) ?? 0);
  }
  /// <inheritdoc/>
  public virtual string GetLabel() {
    return Fn<StringCallback>(Table<CIParameterPhysicalQuantityProxyCallback>().m_pFnGetLabel)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind IParameterPhysicalQuantityProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterPhysicalQuantityProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  /// <summary>
  /// The type slot sits between id and label, as in the method order.
  /// </summary>
  public IntPtr m_pFnGetType;
  public IntPtr m_pFnGetLabel;
}
