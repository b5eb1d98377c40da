/*
 * Builds and runs target sequences on a native object. Nearly every call is tagged by a Guid:
 * locking, resetting, and setting the operation mode, sequence count and recorder period. Others
 * add or change targets in three forms (current pulse, velocity profile, position profile), start
 * and stop the sequence, and read the recorded data into four int lists. Calls read
 * CITargetSequenceManagerProxyCallback; bool methods return false and the int or uint ones 0 when
 * Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.TargetSequenceManager.Interfaces;

/// <summary>Callback Wrapper Class for ITargetSequenceManagerProxyCallback</summary>
internal unsafe class TargetSequenceManagerProxyCallbackWrapper : InteropCallbackWrapper, ITargetSequenceManagerProxyCallback {
  /// <summary>Constructor</summary>
  public TargetSequenceManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool Lock(Guid guid) {
    // Lock and Unlock take only the Guid; nothing here tracks whether a lock is held.
    return Fn<BoolCallbackGuid>(Table<CITargetSequenceManagerProxyCallback>().m_pFnLock)?.Invoke(Self, guid) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Unlock(Guid guid) {
    return Fn<BoolCallbackGuid>(Table<CITargetSequenceManagerProxyCallback>().m_pFnUnlock)?.Invoke(Self, guid) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetSequence(Guid guid) {
    return Fn<BoolCallbackGuid>(Table<CITargetSequenceManagerProxyCallback>().m_pFnResetSequence)?.Invoke(Self, guid) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOperationMode(Guid guid, int operationMode) {
    // The operation mode is a bare int.
    return Fn<BoolCallbackGuidInt>(Table<CITargetSequenceManagerProxyCallback>().m_pFnSetOperationMode)?.Invoke(Self, guid, operationMode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetNumberOfSequences(Guid guid, long value) {
    // The number of sequences is a long while the recorder time period is an int.
    return Fn<BoolCallbackGuidLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnSetNumberOfSequences)?.Invoke(Self, guid, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetRecorderTimePeriod(Guid guid, int value) {
    return Fn<BoolCallbackGuidInt>(Table<CITargetSequenceManagerProxyCallback>().m_pFnSetRecorderTimePeriod)?.Invoke(Self, guid, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual int AddTarget(Guid guid, long targetCurrent, long pulseWidth) {
    // AddTarget returns the native int; with no delegate it is 0, which is also a valid int for
    // ChangeTarget's targetIndex.
    return Fn<IntCallbackGuidLongLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnAddTarget)?.Invoke(Self, guid, targetCurrent, pulseWidth) ?? 0;
  }
  /// <inheritdoc/>
  public virtual int AddTarget(Guid guid, long targetVelocity, long acceleration, long deceleration, long plateauTime) {
    // The velocity form uses m_pFnAddTarget2 and the position form m_pFnAddTarget3; the overload
    // is chosen by argument count and types.
    return Fn<IntCallbackGuidLongLongLongLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnAddTarget2)?.Invoke(Self, guid, targetVelocity, acceleration, deceleration, plateauTime) ?? 0;
  }
  /// <inheritdoc/>
  public virtual int AddTarget(Guid guid, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime) {
    // Seven numeric values plus a bool go in declared order; several are longs, so swapped
    // arguments would compile.
    return Fn<IntCallbackGuidLongBoolLongLongLongLongLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnAddTarget3)?.Invoke(Self, guid, targetPosition, targetType, profileType, velocity, acceleration, deceleration, plateauTime) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool ChangeTarget(Guid guid, int targetIndex, long targetCurrent, long pulseWidth) {
    // ChangeTarget mirrors AddTarget's three forms, with targetIndex inserted after the Guid, in
    // slots ChangeTarget to ChangeTarget3.
    return Fn<BoolCallbackGuidIntLongLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnChangeTarget)?.Invoke(Self, guid, targetIndex, targetCurrent, pulseWidth) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ChangeTarget(Guid guid, int targetIndex, long targetVelocity, long acceleration, long deceleration, long plateauTime) {
    return Fn<BoolCallbackGuidIntLongLongLongLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnChangeTarget2)?.Invoke(Self, guid, targetIndex, targetVelocity, acceleration, deceleration, plateauTime) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ChangeTarget(Guid guid, int targetIndex, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime) {
    // The position form of ChangeTarget carries nine values after Self.
    return Fn<BoolCallbackGuidIntLongBoolLongLongLongLongLong>(Table<CITargetSequenceManagerProxyCallback>().m_pFnChangeTarget3)?.Invoke(Self, guid, targetIndex, targetPosition, targetType, profileType, velocity, acceleration, deceleration, plateauTime) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRecordedData(List<int> demandValue, List<int> actualValue, List<int> errorValue, List<int> timeStamp) {
    BoolCallbackPtrPtrPtrPtr fn = Fn<BoolCallbackPtrPtrPtrPtr>(Table<CITargetSequenceManagerProxyCallback>().m_pFnGetRecordedData);
    if (fn == null) { return false; }
    // Four lists are pinned in order and unpinned in the same order after one call. None is ref,
    // so the caller's four list objects are what native code receives.
    IntPtr h_demandValue = Pin(demandValue);
    IntPtr h_actualValue = Pin(actualValue);
    IntPtr h_errorValue = Pin(errorValue);
    IntPtr h_timeStamp = Pin(timeStamp);
    bool result = fn(Self, h_demandValue, h_actualValue, h_errorValue, h_timeStamp);
    // Each Unpin runs after fn returns, so all four pointers stay valid throughout the call.
    Unpin(h_demandValue);
    Unpin(h_actualValue);
    Unpin(h_errorValue);
    Unpin(h_timeStamp);
    return result;
  }
  /// <inheritdoc/>
  public virtual uint GetSequenceCount() {
    // The sequence count takes no Guid, unlike every other method here.
    return Fn<UIntCallback>(Table<CITargetSequenceManagerProxyCallback>().m_pFnGetSequenceCount)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool StartSequence(Guid guid, bool recordData, bool dummySequence) {
    // recordData and dummySequence are two bools in that order; swapping them compiles.
    return Fn<BoolCallbackGuidBoolBool>(Table<CITargetSequenceManagerProxyCallback>().m_pFnStartSequence)?.Invoke(Self, guid, recordData, dummySequence) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StopSequence(Guid guid) {
    // Stop takes only the Guid.
    return Fn<BoolCallbackGuid>(Table<CITargetSequenceManagerProxyCallback>().m_pFnStopSequence)?.Invoke(Self, guid) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind ITargetSequenceManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CITargetSequenceManagerProxyCallback {
  /// <summary>
  /// Sixteen slots in method order; the AddTarget and ChangeTarget forms occupy three adjacent
  /// slots each.
  /// </summary>
  public IntPtr m_pFnLock;
  public IntPtr m_pFnUnlock;
  public IntPtr m_pFnResetSequence;
  public IntPtr m_pFnSetOperationMode;
  public IntPtr m_pFnSetNumberOfSequences;
  public IntPtr m_pFnSetRecorderTimePeriod;
  public IntPtr m_pFnAddTarget;
  public IntPtr m_pFnAddTarget2;
  public IntPtr m_pFnAddTarget3;
  public IntPtr m_pFnChangeTarget;
  public IntPtr m_pFnChangeTarget2;
  public IntPtr m_pFnChangeTarget3;
  public IntPtr m_pFnGetRecordedData;
  public IntPtr m_pFnGetSequenceCount;
  public IntPtr m_pFnStartSequence;
  public IntPtr m_pFnStopSequence;
}
