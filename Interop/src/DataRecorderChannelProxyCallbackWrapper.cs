/*
 * Drives one recorder channel of a native data recorder: setting its index, choosing and listing
 * the variables it records, and switching it on or off. Every method resolves its delegate from
 * CIDataRecorderChannelProxyCallback through Fn and returns false when Fn returns null. Variable
 * proxies go out as NativeOf pointers and come back through
 * Module1.GetChannelVariableProxyFromPointer. The variable list crosses as a pinned pointer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderChannelProxyCallback</summary>
internal unsafe class DataRecorderChannelProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderChannelProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderChannelProxyCallbackWrapper(){
  }
  /// <summary>
  /// U1 marshals the result as one byte, matching a one-byte native bool rather than the four-byte
  /// Win32 BOOL.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool AddVariable(DataRecorderChannelVariableProxy activeVariable) {
    // activeVariable is handed over as the pointer NativeOf returns for it. With no delegate
    // nothing is added and false comes back.
    return Fn<BoolCallbackPtr>(Table<CIDataRecorderChannelProxyCallback>().m_pFnAddVariable)?.Invoke(Self, NativeOf(activeVariable)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetChannelIndex(uint channelIndex) {
    return Fn<BoolCallbackUInt>(Table<CIDataRecorderChannelProxyCallback>().m_pFnSetChannelIndex)?.Invoke(Self, channelIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetChannelIndex(ref uint channelIndex) {
    // channelIndex is already a uint, so it passes straight by ref without the copy-back step that
    // enums need.
    return Fn<BoolCallbackRefUInt>(Table<CIDataRecorderChannelProxyCallback>().m_pFnGetChannelIndex)?.Invoke(Self, ref channelIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetActiveVariable(DataRecorderChannelVariableProxy activeVariable) {
    // Setting the active variable also passes NativeOf's pointer; ResetActiveVariable below clears
    // it through its own argument-less slot.
    return Fn<BoolCallbackPtr>(Table<CIDataRecorderChannelProxyCallback>().m_pFnSetActiveVariable)?.Invoke(Self, NativeOf(activeVariable)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetActiveVariable() {
    return Fn<BoolCallback>(Table<CIDataRecorderChannelProxyCallback>().m_pFnResetActiveVariable)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetActiveVariable(ref DataRecorderChannelVariableProxy activeVariable) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIDataRecorderChannelProxyCallback>().m_pFnGetActiveVariable);
    if (fn == null) { return false; }
    // The pointer starts at zero, and only a nonzero result is wrapped into a proxy. Otherwise
    // activeVariable keeps the caller's value, and result alone reports the outcome.
    IntPtr p_activeVariable = IntPtr.Zero;
    bool result = fn(Self, ref p_activeVariable);
    if (p_activeVariable != IntPtr.Zero) { activeVariable = Module1.GetChannelVariableProxyFromPointer(null, (void*)p_activeVariable); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetVariableList(List<DataRecorderChannelVariableProxy> variableList) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderChannelProxyCallback>().m_pFnGetVariableList);
    if (fn == null) { return false; }
    // variableList isn't ref, so Unpin's return value is dropped and the caller keeps the list
    // object it handed in. Unpin runs after fn so the pointer is valid throughout the call.
    IntPtr h_variableList = Pin(variableList);
    bool result = fn(Self, h_variableList);
    Unpin(h_variableList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool IsActive(ref bool active) {
    // active is written back by ref and is separate from the method's own bool result.
    return Fn<BoolCallbackRefBool>(Table<CIDataRecorderChannelProxyCallback>().m_pFnIsActive)?.Invoke(Self, ref active) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetActive(bool active) {
    return Fn<BoolCallbackBool>(Table<CIDataRecorderChannelProxyCallback>().m_pFnSetActive)?.Invoke(Self, active) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderChannelProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderChannelProxyCallback {
  /// <summary>
  /// AddVariable's slot comes after GetActiveVariable here although the class declares AddVariable
  /// first. Only the field position decides which native pointer each method reads.
  /// </summary>
  public IntPtr m_pFnSetChannelIndex;
  public IntPtr m_pFnGetChannelIndex;
  public IntPtr m_pFnSetActiveVariable;
  public IntPtr m_pFnResetActiveVariable;
  public IntPtr m_pFnGetActiveVariable;
  public IntPtr m_pFnAddVariable;
  public IntPtr m_pFnGetVariableList;
  public IntPtr m_pFnIsActive;
  public IntPtr m_pFnSetActive;
}
