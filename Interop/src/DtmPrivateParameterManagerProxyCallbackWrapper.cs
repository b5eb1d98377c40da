/*
 * Manages a native object's private parameters. It counts them, reads each one's description by
 * index, and reports ranges either as numeric bounds or as string or long enumerations. It gets or
 * sets values by unique id as strings or longs. Each overload has its own slot in
 * CIDtmPrivateParameterManagerProxyCallback, and every method returns false, or 0 for the count,
 * when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Interfaces;

/// <summary>Callback Wrapper Class for IDtmPrivateParameterManagerProxyCallback</summary>
internal unsafe class DtmPrivateParameterManagerProxyCallbackWrapper : InteropCallbackWrapper, IDtmPrivateParameterManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DtmPrivateParameterManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual int GetPrivateParameterCount() {
    return Fn<IntCallback>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameterCount)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetPrivateParameterInfo(int index, ref string uniqueId, ref string label, ref EPrivateParameterType type, ref EPrivateParameterRangeType rangeType, ref bool readOnly, ref bool visible, ref bool persistent) {
    BoolCallbackIntRefStringRefStringRefIntRefIntRefBoolRefBoolRefBool fn = Fn<BoolCallbackIntRefStringRefStringRefIntRefIntRefBoolRefBoolRefBool>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameterInfo);
    if (fn == null) { return false; }
    // Two enums cross as ints and are cast back after the call, while the three bools and two
    // strings pass by ref directly. For example, native writes of 2 and 1 give type
    // (EPrivateParameterType)2 and rangeType (EPrivateParameterRangeType)1.
    int e_type = (int)type;
    int e_rangeType = (int)rangeType;
    bool result = fn(Self, index, ref uniqueId, ref label, ref e_type, ref e_rangeType, ref readOnly, ref visible, ref persistent);
    type = (EPrivateParameterType)e_type;
    rangeType = (EPrivateParameterRangeType)e_rangeType;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrivateParameterRange(int index, ref long minData, ref long maxData) {
    // The numeric range is a pair of longs read by index; with no delegate both keep the caller's
    // values.
    return Fn<BoolCallbackIntRefLongRefLong>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameterRange)?.Invoke(Self, index, ref minData, ref maxData) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetPrivateParameterRange(int index, List<string> enumData) {
    BoolCallbackIntPtr fn = Fn<BoolCallbackIntPtr>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameterRange2);
    if (fn == null) { return false; }
    // String enumeration values go through the pinned enumData. The list isn't ref, so the
    // caller's object is the one passed in.
    IntPtr h_enumData = Pin(enumData);
    bool result = fn(Self, index, h_enumData);
    Unpin(h_enumData);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetPrivateParameterRange(int index, List<long> enumData) {
    BoolCallbackIntPtr fn = Fn<BoolCallbackIntPtr>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameterRange3);
    if (fn == null) { return false; }
    // The long enumeration overload uses m_pFnGetPrivateParameterRange3 with the same pinned-list
    // handling.
    IntPtr h_enumData = Pin(enumData);
    bool result = fn(Self, index, h_enumData);
    Unpin(h_enumData);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetPrivateParameter(string uniqueId, string data) {
    // Values are set by unique id: the string overload uses m_pFnSetPrivateParameter and the long
    // overload m_pFnSetPrivateParameter2.
    return Fn<BoolCallbackStringString>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnSetPrivateParameter)?.Invoke(Self, uniqueId, data) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetPrivateParameter(string uniqueId, long data) {
    return Fn<BoolCallbackStringLong>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnSetPrivateParameter2)?.Invoke(Self, uniqueId, data) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetPrivateParameter(string uniqueId, ref string data) {
    // The getters mirror the setters, the string one by ref here and the long one in the ...2 slot
    // below.
    return Fn<BoolCallbackStringRefString>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameter)?.Invoke(Self, uniqueId, ref data) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetPrivateParameter(string uniqueId, ref long data) {
    return Fn<BoolCallbackStringRefLong>(Table<CIDtmPrivateParameterManagerProxyCallback>().m_pFnGetPrivateParameter2)?.Invoke(Self, uniqueId, ref data) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDtmPrivateParameterManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDtmPrivateParameterManagerProxyCallback {
  /// <summary>
  /// Overloads take numbered slots in declaration order: Range, then Range2 for strings and Range3
  /// for longs. Reordering them would route an overload to another's function.
  /// </summary>
  public IntPtr m_pFnGetPrivateParameterCount;
  public IntPtr m_pFnGetPrivateParameterInfo;
  public IntPtr m_pFnGetPrivateParameterRange;
  public IntPtr m_pFnGetPrivateParameterRange2;
  public IntPtr m_pFnGetPrivateParameterRange3;
  public IntPtr m_pFnSetPrivateParameter;
  public IntPtr m_pFnSetPrivateParameter2;
  public IntPtr m_pFnGetPrivateParameter;
  public IntPtr m_pFnGetPrivateParameter2;
}
