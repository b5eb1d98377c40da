/*
 * Wraps a native recorder-channel variable: its label, its index and sub-index, its active flag
 * and the parameter entry it refers to. Calls go through the
 * CIDataRecorderChannelVariableProxyCallback table, returning false or null when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderChannelVariableProxyCallback</summary>
internal unsafe class DataRecorderChannelVariableProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderChannelVariableProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderChannelVariableProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool SetLabel(string uniqueId) {
    return Fn<BoolCallbackString>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnSetLabel)?.Invoke(Self, uniqueId) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetLabel(ref string uniqueId) {
    return Fn<BoolCallbackRefString>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnGetLabel)?.Invoke(Self, ref uniqueId) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetVariable(ushort index, byte subIndex) {
    // index and subIndex cross as ushort and byte. The byte limits the sub-index to 0–255.
    return Fn<BoolCallbackUShortByte>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnSetVariable)?.Invoke(Self, index, subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetVariable(ref ushort index, ref byte subIndex) {
    // Both values come back by ref. With no delegate both keep the caller's values and false is
    // returned.
    return Fn<BoolCallbackRefUShortRefByte>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnGetVariable)?.Invoke(Self, ref index, ref subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsActive(ref bool active) {
    // active is written by ref, separate from the bool that reports the call.
    return Fn<BoolCallbackRefBool>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnIsActive)?.Invoke(Self, ref active) ?? false;
  }
  /// <inheritdoc/>
  public virtual ParameterEntryProxy GetVariableParameter() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnGetVariableParameter);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // With no delegate this returns null. Otherwise the returned pointer goes to
    // Module1.GetParameterEntryProxyFromPointer with no zero check, unlike the ref-pointer getters
    // elsewhere.
    return Module1.GetParameterEntryProxyFromPointer(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool ResetVariableParameter() {
    return Fn<BoolCallback>(Table<CIDataRecorderChannelVariableProxyCallback>().m_pFnResetVariableParameter)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderChannelVariableProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderChannelVariableProxyCallback {
  /// <summary>
  /// Seven slots, one per method, matched by position rather than by name.
  /// </summary>
  public IntPtr m_pFnSetLabel;
  public IntPtr m_pFnGetLabel;
  public IntPtr m_pFnSetVariable;
  public IntPtr m_pFnGetVariable;
  public IntPtr m_pFnIsActive;
  public IntPtr m_pFnGetVariableParameter;
  public IntPtr m_pFnResetVariableParameter;
}
