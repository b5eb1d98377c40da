/*
 * Configures a native recorder's trigger by name: the preceding time or ratio, the active trigger
 * group, trigger and trigger mode, and the attribute list. Getters of the active selection return
 * strings by ref, the matching *Selection methods fill a caller-supplied List<string> through a
 * pinned pointer, and setters pass the chosen string back. All calls read
 * CIDataRecorderTriggerProxyCallback and return false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderTriggerProxyCallback</summary>
internal unsafe class DataRecorderTriggerProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderTriggerProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderTriggerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingTime(ref double precedingTime, ref string unit, ref uint decimalPlaces) {
    // Preceding time, its unit and its decimal places come back in one call. With no delegate all
    // three stay as passed.
    return Fn<BoolCallbackRefDoubleRefStringRefUInt>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetPrecedingTime)?.Invoke(Self, ref precedingTime, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetPrecedingTime(double precedingTime, string unit, uint decimalPlaces) {
    // The three-argument setter uses m_pFnSetPrecedingTime and the value-only one below uses
    // m_pFnSetPrecedingTime2, so each overload is bound to its own slot.
    return Fn<BoolCallbackDoubleStringUInt>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnSetPrecedingTime)?.Invoke(Self, precedingTime, unit, decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetPrecedingTime(double precedingTime) {
    return Fn<BoolCallbackDouble>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnSetPrecedingTime2)?.Invoke(Self, precedingTime) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetPrecedingSamplesRatio(ref double precedingSamplesRatio) {
    // The ratio is a separate double from the preceding time; this wrapper doesn't derive one from
    // the other.
    return Fn<BoolCallbackRefDouble>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetPrecedingSamplesRatio)?.Invoke(Self, ref precedingSamplesRatio) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetPrecedingSamplesRatio(double precedingSamplesRatio) {
    // The ratio setter takes the value alone, with no range check here.
    return Fn<BoolCallbackDouble>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnSetPrecedingSamplesRatio)?.Invoke(Self, precedingSamplesRatio) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetActiveTriggerGroup(ref string triggerGroup) {
    return Fn<BoolCallbackRefString>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetActiveTriggerGroup)?.Invoke(Self, ref triggerGroup) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetActiveTriggerGroup(string triggerGroup) {
    // The group is named by a string, which is passed unchecked.
    return Fn<BoolCallbackString>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnSetActiveTriggerGroup)?.Invoke(Self, triggerGroup) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTriggerGroupSelection(List<string> triggerGroupList) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetTriggerGroupSelection);
    if (fn == null) { return false; }
    // triggerGroupList isn't ref, so Unpin's return is dropped and the caller keeps the list
    // object it passed. Unpin runs after fn so the pointer stays valid for the whole call.
    IntPtr h_triggerGroupList = Pin(triggerGroupList);
    bool result = fn(Self, h_triggerGroupList);
    Unpin(h_triggerGroupList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetActiveTrigger(ref string trigger) {
    // The active trigger and the active trigger mode follow the same ref-string and string-setter
    // pattern as the group.
    return Fn<BoolCallbackRefString>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetActiveTrigger)?.Invoke(Self, ref trigger) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetActiveTrigger(string trigger) {
    return Fn<BoolCallbackString>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnSetActiveTrigger)?.Invoke(Self, trigger) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTriggerSelection(List<string> triggerList) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetTriggerSelection);
    if (fn == null) { return false; }
    // Same pinned-list pattern for trigger names.
    IntPtr h_triggerList = Pin(triggerList);
    bool result = fn(Self, h_triggerList);
    Unpin(h_triggerList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetActiveTriggerMode(ref string triggerMode) {
    return Fn<BoolCallbackRefString>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetActiveTriggerMode)?.Invoke(Self, ref triggerMode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetActiveTriggerMode(string triggerMode) {
    return Fn<BoolCallbackString>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnSetActiveTriggerMode)?.Invoke(Self, triggerMode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTriggerModeSelection(List<string> triggerModeList) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetTriggerModeSelection);
    if (fn == null) { return false; }
    // And again for trigger mode names.
    IntPtr h_triggerModeList = Pin(triggerModeList);
    bool result = fn(Self, h_triggerModeList);
    Unpin(h_triggerModeList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetAttributeList(List<DataRecorderTriggerAttributeProxy> attributeList) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnGetAttributeList);
    if (fn == null) { return false; }
    // Attributes arrive as DataRecorderTriggerAttributeProxy items in the pinned list rather than
    // as strings.
    IntPtr h_attributeList = Pin(attributeList);
    bool result = fn(Self, h_attributeList);
    Unpin(h_attributeList);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool UpdateAttributes() {
    // UpdateAttributes takes no arguments. false covers both a native failure and a missing
    // delegate.
    return Fn<BoolCallback>(Table<CIDataRecorderTriggerProxyCallback>().m_pFnUpdateAttributes)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderTriggerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderTriggerProxyCallback {
  /// <summary>
  /// Set overloads take adjacent slots, the unit form first and the value-only form as ...2. Field
  /// position, not name, picks the native function.
  /// </summary>
  public IntPtr m_pFnGetPrecedingTime;
  public IntPtr m_pFnSetPrecedingTime;
  public IntPtr m_pFnSetPrecedingTime2;
  public IntPtr m_pFnGetPrecedingSamplesRatio;
  public IntPtr m_pFnSetPrecedingSamplesRatio;
  public IntPtr m_pFnGetActiveTriggerGroup;
  public IntPtr m_pFnSetActiveTriggerGroup;
  public IntPtr m_pFnGetTriggerGroupSelection;
  public IntPtr m_pFnGetActiveTrigger;
  public IntPtr m_pFnSetActiveTrigger;
  public IntPtr m_pFnGetTriggerSelection;
  public IntPtr m_pFnGetActiveTriggerMode;
  public IntPtr m_pFnSetActiveTriggerMode;
  public IntPtr m_pFnGetTriggerModeSelection;
  public IntPtr m_pFnGetAttributeList;
  public IntPtr m_pFnUpdateAttributes;
}
