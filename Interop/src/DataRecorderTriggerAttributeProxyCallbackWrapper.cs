/*
 * Exposes one trigger attribute of a native recorder (name, default value format, value with unit,
 * range, and the index of the channel it refers to) through the
 * CIDataRecorderTriggerAttributeProxyCallback table. Methods return null or false when Fn returns
 * null.
 */
using System;
using System.Runtime.InteropServices;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderTriggerAttributeProxyCallback</summary>
internal unsafe class DataRecorderTriggerAttributeProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderTriggerAttributeProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderTriggerAttributeProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    // null when there is no delegate.
    return Fn<StringCallback>(Table<CIDataRecorderTriggerAttributeProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValueFormat(ref ValueFormat valueFormat, ref uint decimalPlaces) {
    BoolCallbackRefIntRefUInt fn = Fn<BoolCallbackRefIntRefUInt>(Table<CIDataRecorderTriggerAttributeProxyCallback>().m_pFnGetDefaultValueFormat);
    if (fn == null) { return false; }
    // Only the enum needs the copy-and-cast step; decimalPlaces is already a plain ref uint. A
    // native write of 1 gives (ValueFormat)1.
    int e_valueFormat = (int)valueFormat;
    bool result = fn(Self, ref e_valueFormat, ref decimalPlaces);
    valueFormat = (ValueFormat)e_valueFormat;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref double value, ref string unit) {
    // value and unit are written back together. With no delegate both keep the caller's values.
    return Fn<BoolCallbackRefDoubleRefString>(Table<CIDataRecorderTriggerAttributeProxyCallback>().m_pFnGetValue)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(double value) {
    // Setting takes a double only; the unit that GetValue reports is not passed back in.
    return Fn<BoolCallbackDouble>(Table<CIDataRecorderTriggerAttributeProxyCallback>().m_pFnSetValue)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref double minValue, ref double maxValue) {
    // min and max are separate ref doubles, unchecked against each other here.
    return Fn<BoolCallbackRefDoubleRefDouble>(Table<CIDataRecorderTriggerAttributeProxyCallback>().m_pFnGetRange)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetChannelIndex(ref int channelIndex) {
    // The referenced channel comes back as an int index by ref, not as a proxy.
    return Fn<BoolCallbackRefInt>(Table<CIDataRecorderTriggerAttributeProxyCallback>().m_pFnGetChannelIndex)?.Invoke(Self, ref channelIndex) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderTriggerAttributeProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderTriggerAttributeProxyCallback {
  /// <summary>
  /// Six slots in method order.
  /// </summary>
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetDefaultValueFormat;
  public IntPtr m_pFnGetValue;
  public IntPtr m_pFnSetValue;
  public IntPtr m_pFnGetRange;
  public IntPtr m_pFnGetChannelIndex;
}
