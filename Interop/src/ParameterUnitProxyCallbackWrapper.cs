/*
 * Reads a native parameter unit's id, label and conversion values (multiplier, offset, decimal
 * places), plus its supported and configured flags, and can activate its configuration. All calls
 * go through CIParameterUnitProxyCallback, with null, 0 or false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

/// <summary>Callback Wrapper Class for IParameterUnitProxyCallback</summary>
public unsafe class ParameterUnitProxyCallbackWrapper : InteropCallbackWrapper, IParameterUnitProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterUnitProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    return Fn<StringCallback>(Table<CIParameterUnitProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetLabel() {
    return Fn<StringCallback>(Table<CIParameterUnitProxyCallback>().m_pFnGetLabel)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual double GetMultiplier() {
    // With no delegate the multiplier is 0, so scaling 5.0 by it gives 0; this fallback is not a
    // neutral factor.
    return Fn<DoubleCallback>(Table<CIParameterUnitProxyCallback>().m_pFnGetMultiplier)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual double GetOffset() {
    // The offset also falls back to 0.
    return Fn<DoubleCallback>(Table<CIParameterUnitProxyCallback>().m_pFnGetOffset)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual uint GetDecimalPlaces() {
    // Decimal places is a uint; 0 also covers a missing delegate.
    return Fn<UIntCallback>(Table<CIParameterUnitProxyCallback>().m_pFnGetDecimalPlaces)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool IsSupported() {
    return Fn<BoolCallback>(Table<CIParameterUnitProxyCallback>().m_pFnIsSupported)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsConfigured() {
    return Fn<BoolCallback>(Table<CIParameterUnitProxyCallback>().m_pFnIsConfigured)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ActivateConfiguration() {
    // Activation returns only the native bool; nothing here records which unit is active.
    return Fn<BoolCallback>(Table<CIParameterUnitProxyCallback>().m_pFnActivateConfiguration)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterUnitProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterUnitProxyCallback {
  /// <summary>
  /// Eight slots in method order.
  /// </summary>
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetLabel;
  public IntPtr m_pFnGetMultiplier;
  public IntPtr m_pFnGetOffset;
  public IntPtr m_pFnGetDecimalPlaces;
  public IntPtr m_pFnIsSupported;
  public IntPtr m_pFnIsConfigured;
  public IntPtr m_pFnActivateConfiguration;
}
