/*
 * Drives regulation tuning on a native object, with every call tagged by a Guid. It locks and
 * unlocks, resets, sets the tuning control, initialises a test signal in one of two forms, and
 * starts or stops tuning. Calls read CIRegulationTuningManagerProxyCallback and return false when
 * Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.RegulationTuningManager.Interfaces;

/// <summary>Callback Wrapper Class for IRegulationTuningManagerProxyCallback</summary>
internal unsafe class RegulationTuningManagerProxyCallbackWrapper : InteropCallbackWrapper, IRegulationTuningManagerProxyCallback {
  /// <summary>Constructor</summary>
  public RegulationTuningManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool Lock(Guid guid) {
    // The Guid is passed by value on every call; this wrapper keeps no lock state of its own.
    return Fn<BoolCallbackGuid>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnLock)?.Invoke(Self, guid) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Unlock(Guid guid) {
    return Fn<BoolCallbackGuid>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnUnlock)?.Invoke(Self, guid) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetRegulationTuning(Guid guid) {
    // Reset takes only the Guid and reports the native bool.
    return Fn<BoolCallbackGuid>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnResetRegulationTuning)?.Invoke(Self, guid) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetTuningControl(Guid guid, int tuningControl) {
    // tuningControl and tuningType are bare ints here, not enums.
    return Fn<BoolCallbackGuidInt>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnSetTuningControl)?.Invoke(Self, guid, tuningControl) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool InitTestSignal(Guid guid, long period, long amplitude) {
    // The two-value form (period, amplitude) uses m_pFnInitTestSignal and the five-value position
    // form uses m_pFnInitTestSignal2.
    return Fn<BoolCallbackGuidLongLong>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnInitTestSignal)?.Invoke(Self, guid, period, amplitude) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool InitTestSignal(Guid guid, long positionOne, long positionTwo, long velocity, long acceleration, long deceleration) {
    // All five values are longs, so swapping two arguments compiles silently; the order is two
    // positions, then velocity, acceleration and deceleration.
    return Fn<BoolCallbackGuidLongLongLongLongLong>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnInitTestSignal2)?.Invoke(Self, guid, positionOne, positionTwo, velocity, acceleration, deceleration) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StartTuning(Guid guid, int tuningType) {
    return Fn<BoolCallbackGuidInt>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnStartTuning)?.Invoke(Self, guid, tuningType) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StopTuning(Guid guid) {
    // Stop takes only the Guid.
    return Fn<BoolCallbackGuid>(Table<CIRegulationTuningManagerProxyCallback>().m_pFnStopTuning)?.Invoke(Self, guid) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IRegulationTuningManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIRegulationTuningManagerProxyCallback {
  /// <summary>
  /// Eight slots; the two test-signal overloads sit next to each other, plain before ...2.
  /// </summary>
  public IntPtr m_pFnLock;
  public IntPtr m_pFnUnlock;
  public IntPtr m_pFnResetRegulationTuning;
  public IntPtr m_pFnSetTuningControl;
  public IntPtr m_pFnInitTestSignal;
  public IntPtr m_pFnInitTestSignal2;
  public IntPtr m_pFnStartTuning;
  public IntPtr m_pFnStopTuning;
}
