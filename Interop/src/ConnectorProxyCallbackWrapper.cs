/*
 * Exposes a native connector's identity fields to managed code by calling through the
 * CIConnectorProxyCallback table. String getters return null and numeric ones 0 when Fn returns
 * null.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Interfaces;

/// <summary>Callback Wrapper Class for IConnectorProxyCallback</summary>
public unsafe class ConnectorProxyCallbackWrapper : InteropCallbackWrapper, IConnectorProxyCallback {
  /// <summary>Constructor</summary>
  public ConnectorProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIConnectorProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetId() {
    return Fn<StringCallback>(Table<CIConnectorProxyCallback>().m_pFnGetId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  ConnectorType IConnectorProxyCallback.GetType() {
    // Implemented explicitly so it doesn't clash with object.GetType. The native int is cast to
    // ConnectorType, and with no delegate the result is (ConnectorType)0.
    return (ConnectorType)(Fn<IntCallback>(Table<CIConnectorProxyCallback>().m_pFnGetType)?.Invoke(Self) ?? 0);
  }
  /// <inheritdoc/>
  public virtual int GetIndex() {
    // 0 is both a plausible index and the fallback when there is no delegate.
    return Fn<IntCallback>(Table<CIConnectorProxyCallback>().m_pFnGetIndex)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual string GetLabel() {
    return Fn<StringCallback>(Table<CIConnectorProxyCallback>().m_pFnGetLabel)?.Invoke(Self);
  }
}

/// <summary>
/// Callback table of the native object behind IConnectorProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIConnectorProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetId;
  public IntPtr m_pFnGetType;
  public IntPtr m_pFnGetIndex;
  public IntPtr m_pFnGetLabel;
}
