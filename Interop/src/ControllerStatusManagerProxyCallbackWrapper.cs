/*
 * Relays controller status queries (communication state, EtherCAT state and the history message
 * list) to a native object's callback table. Each method looks up its slot in
 * CIControllerStatusManagerProxyCallback and returns a neutral value when Fn returns null. The
 * native call is bracketed either by enum-to-int copies or by a Pin/Unpin pair for the solutions
 * list.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;

/// <summary>Callback Wrapper Class for IControllerStatusManagerProxyCallback</summary>
internal unsafe class ControllerStatusManagerProxyCallbackWrapper : InteropCallbackWrapper, IControllerStatusManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ControllerStatusManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetCommunicationStatus(ref CommunicationStatus status) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIControllerStatusManagerProxyCallback>().m_pFnGetCommunicationStatus);
    if (fn == null) { return false; }
    // status is copied to an int for the ref call and cast back. A native write of 3 leaves status
    // as (CommunicationStatus)3; with no delegate the early return leaves status untouched.
    int e_status = (int)status;
    bool result = fn(Self, ref e_status);
    status = (CommunicationStatus)e_status;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEthercatStatus(ref EthercatStatus status) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIControllerStatusManagerProxyCallback>().m_pFnGetEthercatStatus);
    if (fn == null) { return false; }
    // EthercatStatus uses the same int round trip through its own slot.
    int e_status = (int)status;
    bool result = fn(Self, ref e_status);
    status = (EthercatStatus)e_status;
    return result;
  }
  /// <inheritdoc/>
  public virtual int GetHistoryMessageCount() {
    // An empty history and a missing delegate both give 0.
    return Fn<IntCallback>(Table<CIControllerStatusManagerProxyCallback>().m_pFnGetHistoryMessageCount)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetHistoryMessage(int index, ref HistoryMessageType type, ref string source, ref string message, ref string description, List<HistoryMessageSolution> solutions, ref ushort errorCode) {
    BoolCallbackIntRefIntRefStringRefStringRefStringPtrRefUShort fn = Fn<BoolCallbackIntRefIntRefStringRefStringRefStringPtrRefUShort>(Table<CIControllerStatusManagerProxyCallback>().m_pFnGetHistoryMessage);
    if (fn == null) { return false; }
    int e_type = (int)type;
    // Each Pin is matched by one Unpin after fn returns. Since solutions isn't ref, the caller
    // keeps the list object it passed.
    IntPtr h_solutions = Pin(solutions);
    bool result = fn(Self, index, ref e_type, ref source, ref message, ref description, h_solutions, ref errorCode);
    type = (HistoryMessageType)e_type;
    Unpin(h_solutions);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IControllerStatusManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIControllerStatusManagerProxyCallback {
  public IntPtr m_pFnGetCommunicationStatus;
  /// <summary>
  /// The EtherCAT slot takes second position, where the axis status table keeps its Cia402 slot.
  /// The other three positions line up between the two tables.
  /// </summary>
  public IntPtr m_pFnGetEthercatStatus;
  public IntPtr m_pFnGetHistoryMessageCount;
  public IntPtr m_pFnGetHistoryMessage;
}
