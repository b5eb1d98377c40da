/*
 * Connects a view to parameters of a native device and reads or writes them. It connects and
 * disconnects single parameters by index and sub-index, starts and stops all connections, and
 * creates and deletes a parameter dictionary or parameter entries. It queries support and access,
 * and reads or writes single entries or lists under an access mode. Calls read
 * CIParameterViewConnectionManagerProxyCallback and return false or null when Fn returns null.
 * Proxies cross through Module1 helpers or NativeOf, lists through Pin and Unpin, and access modes
 * as ints.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Interfaces;

/// <summary>Callback Wrapper Class for IParameterViewConnectionManagerProxyCallback</summary>
internal unsafe class ParameterViewConnectionManagerProxyCallbackWrapper : InteropCallbackWrapper, IParameterViewConnectionManagerProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterViewConnectionManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool ConnectParameter(ushort index, byte subIndex, out ViewConnectedParameterProxy connectedParameter) {
    // An out parameter needs assignment on every path, so connectedParameter is set to null before
    // the early return; callers get null with false when there is no delegate.
    connectedParameter = null;
    BoolCallbackUShortByteOutPtr fn = Fn<BoolCallbackUShortByteOutPtr>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnConnectParameter);
    if (fn == null) { return false; }
    IntPtr p_connectedParameter = IntPtr.Zero;
    bool result = fn(Self, index, subIndex, out p_connectedParameter);
    // Unlike the ref-pointer getters elsewhere, this converts the out pointer with no zero check,
    // so connectedParameter always takes whatever Module1.GetViewConnectedProxyFromHandle returns
    // for it.
    connectedParameter = Module1.GetViewConnectedProxyFromHandle(null, (void*)p_connectedParameter);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool DisconnectParameter(ViewConnectedParameterProxy connectedParameter) {
    // Disconnecting passes the proxy back through NativeOf.
    return Fn<BoolCallbackPtr>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnDisconnectParameter)?.Invoke(Self, NativeOf(connectedParameter)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StartParameterConnections() {
    // Start and stop apply to all connections at once and take no arguments.
    return Fn<BoolCallback>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnStartParameterConnections)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StopParameterConnections() {
    return Fn<BoolCallback>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnStopParameterConnections)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual ParameterDictionaryProxy CreateParameterDictionary() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnCreateParameterDictionary);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // The returned pointer goes to Module1.GetParameterDictionaryProxy without a zero check.
    return Module1.GetParameterDictionaryProxy(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool DeleteParameterDictionary(ParameterDictionaryProxy parameterDictionary) {
    // Deletion sends the dictionary through Module1.GetParameterDictionaryInteropWrapper, the
    // converter that ConnectParameterDictionary uses in other wrappers.
    return Fn<BoolCallbackPtr>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnDeleteParameterDictionary)?.Invoke(Self, new IntPtr(Module1.GetParameterDictionaryInteropWrapper(parameterDictionary))) ?? false;
  }
  /// <inheritdoc/>
  public virtual ParameterEntryProxy CreateParameter(ushort index, byte subIndex) {
    PtrCallbackUShortByte fn = Fn<PtrCallbackUShortByte>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnCreateParameter);
    if (fn == null) { return null; }
    IntPtr result = fn(Self, index, subIndex);
    // The created entry is converted by Module1.GetParameterEntryProxyFromPointer, again without a
    // zero check.
    return Module1.GetParameterEntryProxyFromPointer(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool DeleteParameter(ParameterEntryProxy parameterEntry) {
    // Entries go back through Module1.GetParameterEntryCallbackWrapper rather than NativeOf.
    return Fn<BoolCallbackPtr>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnDeleteParameter)?.Invoke(Self, new IntPtr(Module1.GetParameterEntryCallbackWrapper(parameterEntry))) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsParameterSupported(ushort index, byte subIndex) {
    // The three Is* queries share one delegate type and take index and subIndex by value; false
    // also covers a missing delegate.
    return Fn<BoolCallbackUShortByte>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnIsParameterSupported)?.Invoke(Self, index, subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsParameterWritable(ushort index, byte subIndex) {
    return Fn<BoolCallbackUShortByte>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnIsParameterWritable)?.Invoke(Self, index, subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsParameterReadable(ushort index, byte subIndex) {
    return Fn<BoolCallbackUShortByte>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnIsParameterReadable)?.Invoke(Self, index, subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ReadParameters(List<ParameterEntryProxy> parameterList, ReadAccessMode accessMode) {
    BoolCallbackPtrInt fn = Fn<BoolCallbackPtrInt>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnReadParameters);
    if (fn == null) { return false; }
    // The list is pinned and the access mode passed as an int. parameterList isn't ref, so the
    // caller's list object is what native code sees and Unpin's return is dropped.
    IntPtr h_parameterList = Pin(parameterList);
    bool result = fn(Self, h_parameterList, (int)accessMode);
    Unpin(h_parameterList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool ReadParameter(ParameterEntryProxy parameter, ReadAccessMode accessMode) {
    // The single-entry read uses its own slot, converting the proxy with
    // Module1.GetParameterEntryCallbackWrapper and the mode to int.
    return Fn<BoolCallbackPtrInt>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnReadParameter)?.Invoke(Self, new IntPtr(Module1.GetParameterEntryCallbackWrapper(parameter)), (int)accessMode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool WriteParameters(List<ParameterEntryProxy> parameterList, WriteAccessMode accessMode) {
    BoolCallbackPtrInt fn = Fn<BoolCallbackPtrInt>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnWriteParameters);
    if (fn == null) { return false; }
    // Writes mirror reads, with WriteAccessMode in place of ReadAccessMode.
    IntPtr h_parameterList = Pin(parameterList);
    bool result = fn(Self, h_parameterList, (int)accessMode);
    Unpin(h_parameterList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool WriteParameter(ParameterEntryProxy parameter, WriteAccessMode accessMode) {
    // The single-entry write is converted the same way as ReadParameter.
    return Fn<BoolCallbackPtrInt>(Table<CIParameterViewConnectionManagerProxyCallback>().m_pFnWriteParameter)?.Invoke(Self, new IntPtr(Module1.GetParameterEntryCallbackWrapper(parameter)), (int)accessMode) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterViewConnectionManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterViewConnectionManagerProxyCallback {
  /// <summary>
  /// Fifteen slots in method order; list and single-entry reads and writes each have their own
  /// slot.
  /// </summary>
  public IntPtr m_pFnConnectParameter;
  public IntPtr m_pFnDisconnectParameter;
  public IntPtr m_pFnStartParameterConnections;
  public IntPtr m_pFnStopParameterConnections;
  public IntPtr m_pFnCreateParameterDictionary;
  public IntPtr m_pFnDeleteParameterDictionary;
  public IntPtr m_pFnCreateParameter;
  public IntPtr m_pFnDeleteParameter;
  public IntPtr m_pFnIsParameterSupported;
  public IntPtr m_pFnIsParameterWritable;
  public IntPtr m_pFnIsParameterReadable;
  public IntPtr m_pFnReadParameters;
  public IntPtr m_pFnReadParameter;
  public IntPtr m_pFnWriteParameters;
  public IntPtr m_pFnWriteParameter;
}
