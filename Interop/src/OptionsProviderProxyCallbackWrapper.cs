/*
 * Reads and writes options held by a native provider, each addressed by a group and a name. It
 * handles bool, long and string values, long minimum and maximum, enum entry lists and parent
 * option info, plus event registration. Every overload has its own slot in
 * CIOptionsProviderProxyCallback and returns false when Fn returns null. Enum entry lists cross as
 * pinned pointers.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.OptionsManager.Interfaces;

/// <summary>Callback Wrapper Class for IOptionsProviderProxyCallback</summary>
internal unsafe class OptionsProviderProxyCallbackWrapper : InteropCallbackWrapper, IOptionsProviderProxyCallback {
  /// <summary>Constructor</summary>
  public OptionsProviderProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool RegisterEvents(string group, string name) {
    // Registration names one option by group and name; UnregisterEvents takes no arguments.
    return Fn<BoolCallbackStringString>(Table<CIOptionsProviderProxyCallback>().m_pFnRegisterEvents)?.Invoke(Self, group, name) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool UnregisterEvents() {
    return Fn<BoolCallback>(Table<CIOptionsProviderProxyCallback>().m_pFnUnregisterEvents)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOptionValue(string group, string name, ref bool value) {
    // The bool, long and string getters use m_pFnGetOptionValue, ...2 and ...3. The ref argument's
    // type picks the overload at compile time.
    return Fn<BoolCallbackStringStringRefBool>(Table<CIOptionsProviderProxyCallback>().m_pFnGetOptionValue)?.Invoke(Self, group, name, ref value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOptionValue(string group, string name, ref long value) {
    // A native write of 5000 lands in value as 5000; no unit or scale is applied here.
    return Fn<BoolCallbackStringStringRefLong>(Table<CIOptionsProviderProxyCallback>().m_pFnGetOptionValue2)?.Invoke(Self, group, name, ref value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOptionValue(string group, string name, ref string value) {
    return Fn<BoolCallbackStringStringRefString>(Table<CIOptionsProviderProxyCallback>().m_pFnGetOptionValue3)?.Invoke(Self, group, name, ref value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOptionValueMin(string group, string name, ref long valueMin) {
    // Min and max exist only as longs and have their own slots.
    return Fn<BoolCallbackStringStringRefLong>(Table<CIOptionsProviderProxyCallback>().m_pFnGetOptionValueMin)?.Invoke(Self, group, name, ref valueMin) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOptionValueMax(string group, string name, ref long valueMax) {
    return Fn<BoolCallbackStringStringRefLong>(Table<CIOptionsProviderProxyCallback>().m_pFnGetOptionValueMax)?.Invoke(Self, group, name, ref valueMax) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOptionEnumEntries(string group, string name, ref List<string> enumEntries) {
    BoolCallbackStringStringPtr fn = Fn<BoolCallbackStringStringPtr>(Table<CIOptionsProviderProxyCallback>().m_pFnGetOptionEnumEntries);
    if (fn == null) { return false; }
    // Because enumEntries is ref, the caller's variable is replaced by the object Unpin returns,
    // cast to List<string>.
    IntPtr h_enumEntries = Pin(enumEntries);
    bool result = fn(Self, group, name, h_enumEntries);
    enumEntries = (List<string>)Unpin(h_enumEntries);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetParentOptionInfo(string group, string name, ref string parentGroup, ref string parentName, ref string parentType) {
    // Three strings describing the parent come back by ref. With no delegate all three keep the
    // caller's values.
    return Fn<BoolCallbackStringStringRefStringRefStringRefString>(Table<CIOptionsProviderProxyCallback>().m_pFnGetParentOptionInfo)?.Invoke(Self, group, name, ref parentGroup, ref parentName, ref parentType) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOptionValue(string group, string name, bool value) {
    // The setters mirror the getters' slot numbering: bool in m_pFnSetOptionValue, long in ...2
    // and string in ...3.
    return Fn<BoolCallbackStringStringBool>(Table<CIOptionsProviderProxyCallback>().m_pFnSetOptionValue)?.Invoke(Self, group, name, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOptionValue(string group, string name, long value) {
    return Fn<BoolCallbackStringStringLong>(Table<CIOptionsProviderProxyCallback>().m_pFnSetOptionValue2)?.Invoke(Self, group, name, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOptionValue(string group, string name, string value) {
    // A null string is passed on as is; this wrapper makes no null check.
    return Fn<BoolCallbackStringStringString>(Table<CIOptionsProviderProxyCallback>().m_pFnSetOptionValue3)?.Invoke(Self, group, name, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOptionValueMin(string group, string name, long valueMin) {
    // valueMin and valueMax are set independently; nothing here checks min against max.
    return Fn<BoolCallbackStringStringLong>(Table<CIOptionsProviderProxyCallback>().m_pFnSetOptionValueMin)?.Invoke(Self, group, name, valueMin) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOptionValueMax(string group, string name, long valueMax) {
    return Fn<BoolCallbackStringStringLong>(Table<CIOptionsProviderProxyCallback>().m_pFnSetOptionValueMax)?.Invoke(Self, group, name, valueMax) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetOptionEnumEntries(string group, string name, List<string> enumEntries) {
    BoolCallbackStringStringPtr fn = Fn<BoolCallbackStringStringPtr>(Table<CIOptionsProviderProxyCallback>().m_pFnSetOptionEnumEntries);
    if (fn == null) { return false; }
    // Here enumEntries isn't ref, so Unpin's return is dropped and the caller keeps the list
    // object it passed.
    IntPtr h_enumEntries = Pin(enumEntries);
    bool result = fn(Self, group, name, h_enumEntries);
    Unpin(h_enumEntries);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IOptionsProviderProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIOptionsProviderProxyCallback {
  /// <summary>
  /// Fifteen slots in method order. Each typed overload owns a numbered slot, so the getter and
  /// setter numbering must match the native table.
  /// </summary>
  public IntPtr m_pFnRegisterEvents;
  public IntPtr m_pFnUnregisterEvents;
  public IntPtr m_pFnGetOptionValue;
  public IntPtr m_pFnGetOptionValue2;
  public IntPtr m_pFnGetOptionValue3;
  public IntPtr m_pFnGetOptionValueMin;
  public IntPtr m_pFnGetOptionValueMax;
  public IntPtr m_pFnGetOptionEnumEntries;
  public IntPtr m_pFnGetParentOptionInfo;
  public IntPtr m_pFnSetOptionValue;
  public IntPtr m_pFnSetOptionValue2;
  public IntPtr m_pFnSetOptionValue3;
  public IntPtr m_pFnSetOptionValueMin;
  public IntPtr m_pFnSetOptionValueMax;
  public IntPtr m_pFnSetOptionEnumEntries;
}
