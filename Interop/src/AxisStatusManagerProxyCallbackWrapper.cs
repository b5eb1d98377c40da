/*
 * Forwards axis status queries to a native callback table. Each method hands its
 * CIAxisStatusManagerProxyCallback slot to Fn and returns false or 0 when Fn returns null;
 * otherwise it calls the delegate with Self. Enums are copied to ints around the call, and the
 * solutions list crosses as the IntPtr that Pin returns, which is released by Unpin after the
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;

/// <summary>Callback Wrapper Class for IAxisStatusManagerProxyCallback</summary>
internal unsafe class AxisStatusManagerProxyCallbackWrapper : InteropCallbackWrapper, IAxisStatusManagerProxyCallback {
  /// <summary>Constructor</summary>
  public AxisStatusManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetCommunicationStatus(ref CommunicationStatus status) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIAxisStatusManagerProxyCallback>().m_pFnGetCommunicationStatus);
    if (fn == null) { return false; }
    // The delegate takes ref int, so status is copied into an int, passed by reference and cast
    // back. If native code writes 2, status becomes (CommunicationStatus)2 whether or not 2 names
    // a member.
    int e_status = (int)status;
    bool result = fn(Self, ref e_status);
    status = (CommunicationStatus)e_status;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetCia402Status(ref Cia402Status status) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIAxisStatusManagerProxyCallback>().m_pFnGetCia402Status);
    if (fn == null) { return false; }
    int e_status = (int)status;
    bool result = fn(Self, ref e_status);
    status = (Cia402Status)e_status;
    return result;
  }
  /// <inheritdoc/>
  public virtual int GetHistoryMessageCount() {
    // 0 comes back both for an empty history and when Fn returns null, so the count alone can't
    // tell the two apart.
    return Fn<IntCallback>(Table<CIAxisStatusManagerProxyCallback>().m_pFnGetHistoryMessageCount)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetHistoryMessage(int index, ref HistoryMessageType type, ref string source, ref string message, ref string description, List<HistoryMessageSolution> solutions, ref ushort errorCode) {
    BoolCallbackIntRefIntRefStringRefStringRefStringPtrRefUShort fn = Fn<BoolCallbackIntRefIntRefStringRefStringRefStringPtrRefUShort>(Table<CIAxisStatusManagerProxyCallback>().m_pFnGetHistoryMessage);
    if (fn == null) { return false; }
    int e_type = (int)type;
    // Unpin runs only after fn returns, so the pointer stays valid for the whole native call. The
    // parameter isn't ref, so the caller's variable still refers to the same list object.
    IntPtr h_solutions = Pin(solutions);
    bool result = fn(Self, index, ref e_type, ref source, ref message, ref description, h_solutions, ref errorCode);
    type = (HistoryMessageType)e_type;
    Unpin(h_solutions);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IAxisStatusManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIAxisStatusManagerProxyCallback {
  /// <summary>
  /// Field position alone decides which native function each method reads. Reordering fields points
  /// methods at other functions, whatever the names say.
  /// </summary>
  public IntPtr m_pFnGetCommunicationStatus;
  public IntPtr m_pFnGetCia402Status;
  public IntPtr m_pFnGetHistoryMessageCount;
  public IntPtr m_pFnGetHistoryMessage;
}
