/*
 * Exposes one native trigger attribute: its id and name, default value format and decimal places,
 * and its value as double, long or ulong with a unit. Setters, value checks and ranges come in the
 * same three types, plus the recorder channel it refers to. Each typed overload has its own slot
 * in CITriggerAttributeProxyCallback, and methods return null or false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerAttributeProxyCallback</summary>
internal unsafe class TriggerAttributeProxyCallbackWrapper : InteropCallbackWrapper, ITriggerAttributeProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerAttributeProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    // The id and name are separate strings, each null without a delegate.
    return Fn<StringCallback>(Table<CITriggerAttributeProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetName() {
    return Fn<StringCallback>(Table<CITriggerAttributeProxyCallback>().m_pFnGetName)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValueFormat(ref ValueFormat valueFormat) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CITriggerAttributeProxyCallback>().m_pFnGetDefaultValueFormat);
    if (fn == null) { return false; }
    // ValueFormat crosses as an int and is cast back; a native 3 becomes (ValueFormat)3 even if no
    // member has that value.
    int e_valueFormat = (int)valueFormat;
    bool result = fn(Self, ref e_valueFormat);
    valueFormat = (ValueFormat)e_valueFormat;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetDecimalPlaces(ref uint decimalPlaces) {
    // Decimal places come from their own slot, not from the value format.
    return Fn<BoolCallbackRefUInt>(Table<CITriggerAttributeProxyCallback>().m_pFnGetDecimalPlaces)?.Invoke(Self, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref double value, ref string unit) {
    // The typed getters use m_pFnGetValue, ...2 and ...3 for double, long and ulong; the ref
    // argument's type picks the overload at compile time.
    return Fn<BoolCallbackRefDoubleRefString>(Table<CITriggerAttributeProxyCallback>().m_pFnGetValue)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref long value, ref string unit) {
    return Fn<BoolCallbackRefLongRefString>(Table<CITriggerAttributeProxyCallback>().m_pFnGetValue2)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref ulong value, ref string unit) {
    return Fn<BoolCallbackRefULongRefString>(Table<CITriggerAttributeProxyCallback>().m_pFnGetValue3)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(double value) {
    // The setters follow the same double, long, ulong slot order; an int argument binds to the
    // long overload.
    return Fn<BoolCallbackDouble>(Table<CITriggerAttributeProxyCallback>().m_pFnSetValue)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(long value) {
    return Fn<BoolCallbackLong>(Table<CITriggerAttributeProxyCallback>().m_pFnSetValue2)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(ulong value) {
    return Fn<BoolCallbackULong>(Table<CITriggerAttributeProxyCallback>().m_pFnSetValue3)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool CheckValue(double value) {
    // CheckValue passes a candidate value and returns the native bool. false also means no
    // delegate, so a missing slot rejects every value.
    return Fn<BoolCallbackDouble>(Table<CITriggerAttributeProxyCallback>().m_pFnCheckValue)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool CheckValue(long value) {
    // The long check, for example CheckValue(100L), goes to m_pFnCheckValue2.
    return Fn<BoolCallbackLong>(Table<CITriggerAttributeProxyCallback>().m_pFnCheckValue2)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool CheckValue(ulong value) {
    // The ulong check can carry values above long.MaxValue.
    return Fn<BoolCallbackULong>(Table<CITriggerAttributeProxyCallback>().m_pFnCheckValue3)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref double minValue, ref double maxValue) {
    // Ranges come in the same three types. min and max are written back by ref and keep the
    // caller's values without a delegate.
    return Fn<BoolCallbackRefDoubleRefDouble>(Table<CITriggerAttributeProxyCallback>().m_pFnGetRange)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref long minValue, ref long maxValue) {
    return Fn<BoolCallbackRefLongRefLong>(Table<CITriggerAttributeProxyCallback>().m_pFnGetRange2)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref ulong minValue, ref ulong maxValue) {
    return Fn<BoolCallbackRefULongRefULong>(Table<CITriggerAttributeProxyCallback>().m_pFnGetRange3)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetReferencedChannel(ref RecorderChannelProxy channelProxy) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CITriggerAttributeProxyCallback>().m_pFnGetReferencedChannel);
    if (fn == null) { return false; }
    // The channel pointer starts at zero, and only a nonzero value becomes a RecorderChannelProxy
    // via Module1.GetRecorderChannelProxy; otherwise channelProxy is left as passed.
    IntPtr p_channelProxy = IntPtr.Zero;
    bool result = fn(Self, ref p_channelProxy);
    if (p_channelProxy != IntPtr.Zero) { channelProxy = Module1.GetRecorderChannelProxy(null, (void*)p_channelProxy); }
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind ITriggerAttributeProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CITriggerAttributeProxyCallback {
  /// <summary>
  /// Seventeen slots. Each typed family (GetValue, SetValue, CheckValue, GetRange) takes three
  /// adjacent slots in double, long, ulong order.
  /// </summary>
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetName;
  public IntPtr m_pFnGetDefaultValueFormat;
  public IntPtr m_pFnGetDecimalPlaces;
  public IntPtr m_pFnGetValue;
  public IntPtr m_pFnGetValue2;
  public IntPtr m_pFnGetValue3;
  public IntPtr m_pFnSetValue;
  public IntPtr m_pFnSetValue2;
  public IntPtr m_pFnSetValue3;
  public IntPtr m_pFnCheckValue;
  public IntPtr m_pFnCheckValue2;
  public IntPtr m_pFnCheckValue3;
  public IntPtr m_pFnGetRange;
  public IntPtr m_pFnGetRange2;
  public IntPtr m_pFnGetRange3;
  /// <summary>
  /// The channel reference slot comes last.
  /// </summary>
  public IntPtr m_pFnGetReferencedChannel;
}
