/*
 * Fetches a native diagnostics system configuration's motor unit as a single proxy and its sensor
 * units as a list, through the CIDiagnosticsSystemConfigurationProxyCallback table. Both return
 * false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsSystemConfigurationProxyCallback</summary>
internal unsafe class DiagnosticsSystemConfigurationProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsSystemConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsSystemConfigurationProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetMotorUnit(ref DiagnosticsSystemUnitProxy motorUnit) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIDiagnosticsSystemConfigurationProxyCallback>().m_pFnGetMotorUnit);
    if (fn == null) { return false; }
    // The motor unit arrives as a pointer that starts at zero. Only a nonzero value is resolved
    // via Module1.ResolveSystemUnitProxy, so otherwise motorUnit stays as passed.
    IntPtr p_motorUnit = IntPtr.Zero;
    bool result = fn(Self, ref p_motorUnit);
    if (p_motorUnit != IntPtr.Zero) { motorUnit = Module1.ResolveSystemUnitProxy(null, (void*)p_motorUnit); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetSensorUnits(List<DiagnosticsSystemUnitProxy> sensorUnits) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDiagnosticsSystemConfigurationProxyCallback>().m_pFnGetSensorUnits);
    if (fn == null) { return false; }
    // Sensor units come through the pinned list instead of a single pointer; the caller's list
    // object stays the same.
    IntPtr h_sensorUnits = Pin(sensorUnits);
    bool result = fn(Self, h_sensorUnits);
    Unpin(h_sensorUnits);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsSystemConfigurationProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsSystemConfigurationProxyCallback {
  public IntPtr m_pFnGetMotorUnit;
  public IntPtr m_pFnGetSensorUnits;
}
