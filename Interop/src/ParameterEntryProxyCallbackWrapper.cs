/*
 * Exposes the full description and value access of one native parameter entry. That covers data
 * type, sizes, access rights, flags, unit, formatting, and current, default and raw values. It
 * also covers ranges, enumerations and value descriptions, mostly in string, double, long and
 * ulong variants, and the same operations for each member of a structured parameter, addressed by
 * the member's unique id. The class derives from ParameterEntryBaseProxyCallbackWrapper, so the
 * base getters read the first four slots of the same table. Each method takes one delegate from
 * CIParameterEntryProxyCallback, returns false, 0 or null when Fn returns null, and caches
 * nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

/// <summary>Callback Wrapper Class for IParameterEntryProxyCallback</summary>
internal unsafe class ParameterEntryProxyCallbackWrapper : ParameterEntryBaseProxyCallbackWrapper, IParameterEntryProxyCallback {
  /// <summary>Constructor</summary>
  public ParameterEntryProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual byte GetSubIndex() {
    // The sub-index is a byte, so values run from 0 to 255; 0 also stands for a missing delegate.
    return Fn<ByteCallback>(Table<CIParameterEntryProxyCallback>().m_pFnGetSubIndex)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool GetDataType(ref DataType dataType) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetDataType);
    if (fn == null) { return false; }
    // DataType crosses as an int and is cast back. If native writes 7, dataType becomes
    // (DataType)7 even when 7 names no member.
    int e_dataType = (int)dataType;
    bool result = fn(Self, ref e_dataType);
    dataType = (DataType)e_dataType;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetDataTypeName(ref string dataType) {
    // The type's name comes from a separate slot as a ref string; it isn't derived from
    // GetDataType here.
    return Fn<BoolCallbackRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDataTypeName)?.Invoke(Self, ref dataType) ?? false;
  }
  /// <inheritdoc/>
  public virtual uint GetSizeInBytes() {
    // Bytes and bits are separate native calls, and nothing here computes one from the other.
    return Fn<UIntCallback>(Table<CIParameterEntryProxyCallback>().m_pFnGetSizeInBytes)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual uint GetSizeInBits() {
    // The bit size also falls back to 0 with no delegate.
    return Fn<UIntCallback>(Table<CIParameterEntryProxyCallback>().m_pFnGetSizeInBits)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual string GetBitInfo() {
    // The bit info is returned as raw text, or null when there is no delegate.
    return Fn<StringCallback>(Table<CIParameterEntryProxyCallback>().m_pFnGetBitInfo)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool GetAccessType(ref AccessType accessType) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetAccessType);
    if (fn == null) { return false; }
    // AccessType uses the same int round trip as DataType.
    int e_accessType = (int)accessType;
    bool result = fn(Self, ref e_accessType);
    accessType = (AccessType)e_accessType;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetAccessTypeName(ref string accessType) {
    // The access type's name is a separate ref string slot; GetAccessType gives the enum.
    return Fn<BoolCallbackRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetAccessTypeName)?.Invoke(Self, ref accessType) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsWritable() {
    // IsWritable, IsReadable, IsSupported, IsPersistent and IsDebugOnly all return false without a
    // delegate, so a missing slot reads as "not writable", "not readable" and so on.
    return Fn<BoolCallback>(Table<CIParameterEntryProxyCallback>().m_pFnIsWritable)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsReadable() {
    return Fn<BoolCallback>(Table<CIParameterEntryProxyCallback>().m_pFnIsReadable)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsSupported() {
    return Fn<BoolCallback>(Table<CIParameterEntryProxyCallback>().m_pFnIsSupported)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsPersistent() {
    // Each flag query goes through the delegate again on every call; no value is stored on this
    // object.
    return Fn<BoolCallback>(Table<CIParameterEntryProxyCallback>().m_pFnIsPersistent)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsDebugOnly() {
    return Fn<BoolCallback>(Table<CIParameterEntryProxyCallback>().m_pFnIsDebugOnly)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsUserLevelAvailable(string userLevel) {
    // userLevel is a string passed as given, without parsing here.
    return Fn<BoolCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnIsUserLevelAvailable)?.Invoke(Self, userLevel) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetSpinnerMode(ParameterSpinnerMode spinnerMode) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetSpinnerMode);
    if (fn == null) { return false; }
    // spinnerMode is a ParameterSpinnerMode object pinned for the call. The argument isn't ref, so
    // any result shows only through that same object.
    IntPtr h_spinnerMode = Pin(spinnerMode);
    bool result = fn(Self, h_spinnerMode);
    Unpin(h_spinnerMode);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetActiveUnit(ref double multiplier, ref double offset, ref string unti) {
    // Multiplier, offset and unit text come back by ref in one call. With no delegate all three
    // keep the caller's values.
    return Fn<BoolCallbackRefDoubleRefDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetActiveUnit)?.Invoke(Self, ref multiplier, ref offset, ref unti) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValueFormat(ref ValueFormat valueFormat) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultValueFormat);
    if (fn == null) { return false; }
    // ValueFormat uses the same enum round trip.
    int e_valueFormat = (int)valueFormat;
    bool result = fn(Self, ref e_valueFormat);
    valueFormat = (ValueFormat)e_valueFormat;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetDecimalPlaces(ref uint decimalPlaces) {
    // Decimal places come from their own slot, separate from the value format.
    return Fn<BoolCallbackRefUInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetDecimalPlaces)?.Invoke(Self, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref byte[] value) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetValue);
    if (fn == null) { return false; }
    // value is ref, so after the call the caller's array variable holds whatever Unpin returns,
    // cast to byte[].
    IntPtr h_value = Pin(value);
    bool result = fn(Self, h_value);
    value = (byte[])Unpin(h_value);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref string value, ref string unit, ValueFormat format) {
    // format goes in by value as an int while value and unit come back by ref; this overload uses
    // m_pFnGetValue2.
    return Fn<BoolCallbackRefStringRefStringInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetValue2)?.Invoke(Self, ref value, ref unit, (int)format) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref double value, ref string unit) {
    // The double, long and ulong getters use m_pFnGetValue3, 4 and 5. The ref argument's type
    // selects one at compile time, so an int variable binds to none of them.
    return Fn<BoolCallbackRefDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValue3)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref long value, ref string unit) {
    // A native value of -5 with unit "mm" arrives as value -5 and unit "mm"; no scaling is applied
    // here.
    return Fn<BoolCallbackRefLongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValue4)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValue(ref ulong value, ref string unit) {
    return Fn<BoolCallbackRefULongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValue5)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(string value) {
    // The setters use m_pFnSetValue through SetValue4 for string, double, long and ulong. Overload
    // resolution sends an int argument to the long setter.
    return Fn<BoolCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnSetValue)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(double value) {
    // The double setter passes the value untouched; GetActiveUnit's multiplier and offset are not
    // applied here.
    return Fn<BoolCallbackDouble>(Table<CIParameterEntryProxyCallback>().m_pFnSetValue2)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(long value) {
    // The long setter uses SetValue3, so -1 reaches native code as -1.
    return Fn<BoolCallbackLong>(Table<CIParameterEntryProxyCallback>().m_pFnSetValue3)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetValue(ulong value) {
    // The ulong setter in SetValue4 accepts values above long.MaxValue, which the long overload
    // can't carry.
    return Fn<BoolCallbackULong>(Table<CIParameterEntryProxyCallback>().m_pFnSetValue4)?.Invoke(Self, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValueDescription(string value, ref string description) {
    // Descriptions are looked up per value type in four slots; the value goes in by value and only
    // description comes back.
    return Fn<BoolCallbackStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValueDescription)?.Invoke(Self, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValueDescription(double value, ref string description) {
    return Fn<BoolCallbackDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValueDescription2)?.Invoke(Self, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValueDescription(long value, ref string description) {
    // The long and ulong descriptions use slots 3 and 4.
    return Fn<BoolCallbackLongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValueDescription3)?.Invoke(Self, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetValueDescription(ulong value, ref string description) {
    return Fn<BoolCallbackULongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetValueDescription4)?.Invoke(Self, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref double minValue, ref double maxValue) {
    // There are six GetRange overloads: three typed min/max pairs, then three that also return min
    // and max message strings, in slots GetRange to GetRange6.
    return Fn<BoolCallbackRefDoubleRefDouble>(Table<CIParameterEntryProxyCallback>().m_pFnGetRange)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref long minValue, ref long maxValue) {
    // For long bounds, both values are written back by ref. With no delegate they keep the
    // caller's values and false is returned.
    return Fn<BoolCallbackRefLongRefLong>(Table<CIParameterEntryProxyCallback>().m_pFnGetRange2)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref ulong minValue, ref ulong maxValue) {
    // The ulong bounds in GetRange3 can hold values above long.MaxValue.
    return Fn<BoolCallbackRefULongRefULong>(Table<CIParameterEntryProxyCallback>().m_pFnGetRange3)?.Invoke(Self, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage) {
    // The message variants add two ref strings after the bounds; since both are strings, swapping
    // them at a call site compiles silently.
    return Fn<BoolCallbackRefDoubleRefDoubleRefStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetRange4)?.Invoke(Self, ref minValue, ref maxValue, ref minMessage, ref maxMessage) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage) {
    return Fn<BoolCallbackRefLongRefLongRefStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetRange5)?.Invoke(Self, ref minValue, ref maxValue, ref minMessage, ref maxMessage) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage) {
    // The ulong message variant, GetRange6, closes the range family.
    return Fn<BoolCallbackRefULongRefULongRefStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetRange6)?.Invoke(Self, ref minValue, ref maxValue, ref minMessage, ref maxMessage) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<string> enumRange) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetEnumRange);
    if (fn == null) { return false; }
    // Enum ranges come back through a pinned list. Because the parameter is ref, the caller's
    // variable ends up holding the object Unpin returns.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange);
    enumRange = (List<string>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<double> enumRange) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetEnumRange2);
    if (fn == null) { return false; }
    // The double enum range uses m_pFnGetEnumRange2 with the same ref round trip, cast to
    // List<double>.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange);
    enumRange = (List<double>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<long> enumRange) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetEnumRange3);
    if (fn == null) { return false; }
    // The long and ulong variants use slots 3 and 4 the same way.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange);
    enumRange = (List<long>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<ulong> enumRange) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetEnumRange4);
    if (fn == null) { return false; }
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange);
    enumRange = (List<ulong>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValue(ref string value, ref string unit, ValueFormat format) {
    // The default values mirror the current-value getters: the string form with a format in
    // m_pFnGetDefaultValue, then double, long and ulong in ...2 to ...4.
    return Fn<BoolCallbackRefStringRefStringInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultValue)?.Invoke(Self, ref value, ref unit, (int)format) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValue(ref double value, ref string unit) {
    // The double default comes back with its unit string, as GetValue(ref double, ref string)
    // does.
    return Fn<BoolCallbackRefDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultValue2)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValue(ref long value, ref string unit) {
    // The long and ulong defaults use GetDefaultValue3 and 4.
    return Fn<BoolCallbackRefLongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultValue3)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultValue(ref ulong value, ref string unit) {
    return Fn<BoolCallbackRefULongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultValue4)?.Invoke(Self, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetDefaultValue() {
    // No value is sent, so which default applies is decided entirely on the native side.
    return Fn<BoolCallback>(Table<CIParameterEntryProxyCallback>().m_pFnSetDefaultValue)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRawValue(ref long value) {
    // Raw values come only as long or ulong, with no unit string, unlike the GetValue overloads.
    return Fn<BoolCallbackRefLong>(Table<CIParameterEntryProxyCallback>().m_pFnGetRawValue)?.Invoke(Self, ref value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRawValue(ref ulong value) {
    return Fn<BoolCallbackRefULong>(Table<CIParameterEntryProxyCallback>().m_pFnGetRawValue2)?.Invoke(Self, ref value) ?? false;
  }
  /// <inheritdoc/>
  public virtual uint GetNbOfStructVariables() {
    // The member count is a uint. It is 0 with no delegate, so a loop up to it runs zero times.
    return Fn<UIntCallback>(Table<CIParameterEntryProxyCallback>().m_pFnGetNbOfStructVariables)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual string GetStructVariableUniqueId(uint variableIndex) {
    // variableIndex selects a member by position. The returned unique id is what the struct
    // methods below take as variableUniqueId.
    return Fn<StringCallbackUInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructVariableUniqueId)?.Invoke(Self, variableIndex);
  }
  /// <inheritdoc/>
  public virtual string GetStructName(string variableUniqueId) {
    // From here on, each struct method addresses one member by its unique id string, passed first.
    return Fn<StringCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructName)?.Invoke(Self, variableUniqueId);
  }
  /// <inheritdoc/>
  public virtual bool GetStructDataType(string variableUniqueId, ref DataType dataType) {
    BoolCallbackStringRefInt fn = Fn<BoolCallbackStringRefInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructDataType);
    if (fn == null) { return false; }
    // Same DataType round trip as GetDataType, with variableUniqueId passed ahead of the int.
    int e_dataType = (int)dataType;
    bool result = fn(Self, variableUniqueId, ref e_dataType);
    dataType = (DataType)e_dataType;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructDataTypeName(string variableUniqueId, ref string dataType) {
    // The member's type name is a separate ref string slot, as with GetDataTypeName.
    return Fn<BoolCallbackStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructDataTypeName)?.Invoke(Self, variableUniqueId, ref dataType) ?? false;
  }
  /// <inheritdoc/>
  public virtual uint GetStructOffsetInBytes(string variableUniqueId) {
    // Offsets and sizes in bytes and in bits are four separate native calls; nothing here converts
    // between bytes and bits.
    return Fn<UIntCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructOffsetInBytes)?.Invoke(Self, variableUniqueId) ?? 0;
  }
  /// <inheritdoc/>
  public virtual uint GetStructSizeInBytes(string variableUniqueId) {
    // The size in bytes is 0 with no delegate, which can't be told apart from a zero size.
    return Fn<UIntCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructSizeInBytes)?.Invoke(Self, variableUniqueId) ?? 0;
  }
  /// <inheritdoc/>
  public virtual uint GetStructOffsetInBits(string variableUniqueId) {
    // The bit offset and bit size each return 0 without a delegate.
    return Fn<UIntCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructOffsetInBits)?.Invoke(Self, variableUniqueId) ?? 0;
  }
  /// <inheritdoc/>
  public virtual uint GetStructSizeInBits(string variableUniqueId) {
    return Fn<UIntCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructSizeInBits)?.Invoke(Self, variableUniqueId) ?? 0;
  }
  /// <inheritdoc/>
  public virtual string GetStructBitInfo(string variableUniqueId) {
    // The member bit info returns text or null, like GetBitInfo.
    return Fn<StringCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructBitInfo)?.Invoke(Self, variableUniqueId);
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue) {
    // The struct range overloads mirror GetRange one to one, with the member id first, in slots
    // GetStructRange to GetStructRange6.
    return Fn<BoolCallbackStringRefDoubleRefDouble>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructRange)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue) {
    // The long and ulong member bounds use GetStructRange2 and 3.
    return Fn<BoolCallbackStringRefLongRefLong>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructRange2)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue) {
    return Fn<BoolCallbackStringRefULongRefULong>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructRange3)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage) {
    // The message variants again add two ref strings after the bounds.
    return Fn<BoolCallbackStringRefDoubleRefDoubleRefStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructRange4)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, ref minMessage, ref maxMessage) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage) {
    return Fn<BoolCallbackStringRefLongRefLongRefStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructRange5)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, ref minMessage, ref maxMessage) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage) {
    return Fn<BoolCallbackStringRefULongRefULongRefStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructRange6)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, ref minMessage, ref maxMessage) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<string> enumRange) {
    BoolCallbackStringPtr fn = Fn<BoolCallbackStringPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructEnumRange);
    if (fn == null) { return false; }
    // Struct enum ranges pin the list and replace the caller's variable with Unpin's return, as
    // GetEnumRange does.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange);
    enumRange = (List<string>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<double> enumRange) {
    BoolCallbackStringPtr fn = Fn<BoolCallbackStringPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructEnumRange2);
    if (fn == null) { return false; }
    // The double member enum range uses slot 2 and replaces the caller's list variable with
    // Unpin's return.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange);
    enumRange = (List<double>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<long> enumRange) {
    BoolCallbackStringPtr fn = Fn<BoolCallbackStringPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructEnumRange3);
    if (fn == null) { return false; }
    // The long and ulong member enum ranges use slots 3 and 4 with the same ref replacement.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange);
    enumRange = (List<long>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<ulong> enumRange) {
    BoolCallbackStringPtr fn = Fn<BoolCallbackStringPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructEnumRange4);
    if (fn == null) { return false; }
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange);
    enumRange = (List<ulong>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultStructValueFormat(string variableUniqueId, ref ValueFormat valueFormat) {
    BoolCallbackStringRefInt fn = Fn<BoolCallbackStringRefInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultStructValueFormat);
    if (fn == null) { return false; }
    // ValueFormat round trip for one member, as in GetDefaultValueFormat.
    int e_valueFormat = (int)valueFormat;
    bool result = fn(Self, variableUniqueId, ref e_valueFormat);
    valueFormat = (ValueFormat)e_valueFormat;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValue(string variableUniqueId, ref string value, ref string unit, ValueFormat format) {
    // The struct value getters follow GetValue's string, double, long and ulong shapes, each in
    // its own slot, with the member id first.
    return Fn<BoolCallbackStringRefStringRefStringInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValue)?.Invoke(Self, variableUniqueId, ref value, ref unit, (int)format) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValue(string variableUniqueId, ref double value, ref string unit) {
    // The double member value comes with its unit; with no delegate both stay unchanged.
    return Fn<BoolCallbackStringRefDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValue2)?.Invoke(Self, variableUniqueId, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValue(string variableUniqueId, ref long value, ref string unit) {
    // The long and ulong member values use slots 3 and 4.
    return Fn<BoolCallbackStringRefLongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValue3)?.Invoke(Self, variableUniqueId, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValue(string variableUniqueId, ref ulong value, ref string unit) {
    return Fn<BoolCallbackStringRefULongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValue4)?.Invoke(Self, variableUniqueId, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetStructValue(string variableUniqueId, string value) {
    // The struct setters take the member id, then the value.
    return Fn<BoolCallbackStringString>(Table<CIParameterEntryProxyCallback>().m_pFnSetStructValue)?.Invoke(Self, variableUniqueId, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetStructValue(string variableUniqueId, double value) {
    // The double member setter uses SetStructValue2; an argument such as 1.5 picks this overload.
    return Fn<BoolCallbackStringDouble>(Table<CIParameterEntryProxyCallback>().m_pFnSetStructValue2)?.Invoke(Self, variableUniqueId, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetStructValue(string variableUniqueId, long value) {
    // The long and ulong member setters; an int argument binds to the long one.
    return Fn<BoolCallbackStringLong>(Table<CIParameterEntryProxyCallback>().m_pFnSetStructValue3)?.Invoke(Self, variableUniqueId, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetStructValue(string variableUniqueId, ulong value) {
    return Fn<BoolCallbackStringULong>(Table<CIParameterEntryProxyCallback>().m_pFnSetStructValue4)?.Invoke(Self, variableUniqueId, value) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValueDescription(string variableUniqueId, string value, ref string description) {
    // Member value descriptions come in four overloads by value type, with description returned by
    // ref.
    return Fn<BoolCallbackStringStringRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValueDescription)?.Invoke(Self, variableUniqueId, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValueDescription(string variableUniqueId, double value, ref string description) {
    return Fn<BoolCallbackStringDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValueDescription2)?.Invoke(Self, variableUniqueId, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValueDescription(string variableUniqueId, long value, ref string description) {
    // The long and ulong member descriptions use slots 3 and 4.
    return Fn<BoolCallbackStringLongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValueDescription3)?.Invoke(Self, variableUniqueId, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructValueDescription(string variableUniqueId, ulong value, ref string description) {
    return Fn<BoolCallbackStringULongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetStructValueDescription4)?.Invoke(Self, variableUniqueId, value, ref description) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultStructValue(string variableUniqueId, ref string value, ref string unit, ValueFormat format) {
    // The default struct values mirror GetDefaultValue, with the member id first.
    return Fn<BoolCallbackStringRefStringRefStringInt>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultStructValue)?.Invoke(Self, variableUniqueId, ref value, ref unit, (int)format) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultStructValue(string variableUniqueId, ref double value, ref string unit) {
    // The double default for one member, with its unit, uses slot GetDefaultStructValue2.
    return Fn<BoolCallbackStringRefDoubleRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultStructValue2)?.Invoke(Self, variableUniqueId, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultStructValue(string variableUniqueId, ref long value, ref string unit) {
    // The long and ulong member defaults use slots 3 and 4.
    return Fn<BoolCallbackStringRefLongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultStructValue3)?.Invoke(Self, variableUniqueId, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDefaultStructValue(string variableUniqueId, ref ulong value, ref string unit) {
    return Fn<BoolCallbackStringRefULongRefString>(Table<CIParameterEntryProxyCallback>().m_pFnGetDefaultStructValue4)?.Invoke(Self, variableUniqueId, ref value, ref unit) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetDefaultStructValue(string variableUniqueId) {
    // Sends only Self and the member id; which default applies is left to the native side.
    return Fn<BoolCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnSetDefaultStructValue)?.Invoke(Self, variableUniqueId) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetSpinnerMode(string variableUniqueId, ParameterSpinnerMode spinnerMode) {
    BoolCallbackStringPtr fn = Fn<BoolCallbackStringPtr>(Table<CIParameterEntryProxyCallback>().m_pFnGetSpinnerMode2);
    if (fn == null) { return false; }
    // Spinner mode for one member uses m_pFnGetSpinnerMode2, with the member id ahead of the
    // pinned object.
    IntPtr h_spinnerMode = Pin(spinnerMode);
    bool result = fn(Self, variableUniqueId, h_spinnerMode);
    Unpin(h_spinnerMode);
    return result;
  }
  /// <inheritdoc/>
  public virtual ParameterEntryBaseProxy SearchParameter(string uniqueId) {
    PtrCallbackString fn = Fn<PtrCallbackString>(Table<CIParameterEntryProxyCallback>().m_pFnSearchParameter);
    if (fn == null) { return null; }
    IntPtr result = fn(Self, uniqueId);
    // Returns null only when there is no delegate. Otherwise the pointer goes to
    // Module1.GetParameterEntryBaseProxy without a zero check, so lookup by id returns the base
    // proxy type.
    return Module1.GetParameterEntryBaseProxy(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual ParameterEntryProxy SearchParameter(ushort index, ushort subIndex) {
    PtrCallbackUShortUShort fn = Fn<PtrCallbackUShortUShort>(Table<CIParameterEntryProxyCallback>().m_pFnSearchParameter2);
    if (fn == null) { return null; }
    IntPtr result = fn(Self, index, subIndex);
    // Lookup by index pair returns the derived ParameterEntryProxy via
    // Module1.GetParameterEntryProxyFromPointer, again without a zero check. subIndex is passed as
    // a ushort.
    return Module1.GetParameterEntryProxyFromPointer(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual int GetNumberOfSubParameters() {
    // 0 sub-parameters is also the fallback when there is no delegate.
    return Fn<IntCallback>(Table<CIParameterEntryProxyCallback>().m_pFnGetNumberOfSubParameters)?.Invoke(Self) ?? 0;
  }
}

/// <summary>
/// Callback table of the native object behind IParameterEntryProxyCallback:
/// one function pointer per member, in interface order (the base interface's first).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIParameterEntryProxyCallback {
  /// <summary>
  /// These four fields repeat CIParameterEntryBaseProxyCallback in the same order. The inherited
  /// getters read the table through that struct, so moving any of them would misroute GetUniqueId,
  /// GetIndex, GetParameterName or IsVisible.
  /// </summary>
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetIndex;
  public IntPtr m_pFnGetParameterName;
  public IntPtr m_pFnIsVisible;
  /// <summary>
  /// From here the slots follow this class's own methods in declaration order.
  /// </summary>
  public IntPtr m_pFnGetSubIndex;
  public IntPtr m_pFnGetDataType;
  public IntPtr m_pFnGetDataTypeName;
  public IntPtr m_pFnGetSizeInBytes;
  public IntPtr m_pFnGetSizeInBits;
  public IntPtr m_pFnGetBitInfo;
  public IntPtr m_pFnGetAccessType;
  public IntPtr m_pFnGetAccessTypeName;
  public IntPtr m_pFnIsWritable;
  public IntPtr m_pFnIsReadable;
  public IntPtr m_pFnIsSupported;
  public IntPtr m_pFnIsPersistent;
  public IntPtr m_pFnIsDebugOnly;
  public IntPtr m_pFnIsUserLevelAvailable;
  public IntPtr m_pFnGetSpinnerMode;
  public IntPtr m_pFnGetActiveUnit;
  public IntPtr m_pFnGetDefaultValueFormat;
  public IntPtr m_pFnGetDecimalPlaces;
  /// <summary>
  /// GetValue through GetValue5 must stay in this order: byte array, formatted string, double,
  /// long, ulong.
  /// </summary>
  public IntPtr m_pFnGetValue;
  public IntPtr m_pFnGetValue2;
  public IntPtr m_pFnGetValue3;
  public IntPtr m_pFnGetValue4;
  public IntPtr m_pFnGetValue5;
  /// <summary>
  /// SetValue to SetValue4 hold string, double, long, ulong.
  /// </summary>
  public IntPtr m_pFnSetValue;
  public IntPtr m_pFnSetValue2;
  public IntPtr m_pFnSetValue3;
  public IntPtr m_pFnSetValue4;
  public IntPtr m_pFnGetValueDescription;
  public IntPtr m_pFnGetValueDescription2;
  public IntPtr m_pFnGetValueDescription3;
  public IntPtr m_pFnGetValueDescription4;
  /// <summary>
  /// GetRange to GetRange3 are double, long and ulong; 4 to 6 are the same types with message
  /// strings.
  /// </summary>
  public IntPtr m_pFnGetRange;
  public IntPtr m_pFnGetRange2;
  public IntPtr m_pFnGetRange3;
  public IntPtr m_pFnGetRange4;
  public IntPtr m_pFnGetRange5;
  public IntPtr m_pFnGetRange6;
  public IntPtr m_pFnGetEnumRange;
  public IntPtr m_pFnGetEnumRange2;
  public IntPtr m_pFnGetEnumRange3;
  public IntPtr m_pFnGetEnumRange4;
  /// <summary>
  /// The default value slots mirror the types of GetValue2 to GetValue5: formatted string, double,
  /// long, ulong.
  /// </summary>
  public IntPtr m_pFnGetDefaultValue;
  public IntPtr m_pFnGetDefaultValue2;
  public IntPtr m_pFnGetDefaultValue3;
  public IntPtr m_pFnGetDefaultValue4;
  public IntPtr m_pFnSetDefaultValue;
  /// <summary>
  /// Raw value slots: long, then ulong.
  /// </summary>
  public IntPtr m_pFnGetRawValue;
  public IntPtr m_pFnGetRawValue2;
  /// <summary>
  /// The struct member slots start here and repeat the whole-entry pattern with the member id
  /// prepended.
  /// </summary>
  public IntPtr m_pFnGetNbOfStructVariables;
  public IntPtr m_pFnGetStructVariableUniqueId;
  public IntPtr m_pFnGetStructName;
  public IntPtr m_pFnGetStructDataType;
  public IntPtr m_pFnGetStructDataTypeName;
  public IntPtr m_pFnGetStructOffsetInBytes;
  public IntPtr m_pFnGetStructSizeInBytes;
  public IntPtr m_pFnGetStructOffsetInBits;
  public IntPtr m_pFnGetStructSizeInBits;
  public IntPtr m_pFnGetStructBitInfo;
  public IntPtr m_pFnGetStructRange;
  public IntPtr m_pFnGetStructRange2;
  public IntPtr m_pFnGetStructRange3;
  public IntPtr m_pFnGetStructRange4;
  public IntPtr m_pFnGetStructRange5;
  public IntPtr m_pFnGetStructRange6;
  public IntPtr m_pFnGetStructEnumRange;
  public IntPtr m_pFnGetStructEnumRange2;
  public IntPtr m_pFnGetStructEnumRange3;
  public IntPtr m_pFnGetStructEnumRange4;
  public IntPtr m_pFnGetDefaultStructValueFormat;
  /// <summary>
  /// Struct value slots: formatted string, double, long, ulong.
  /// </summary>
  public IntPtr m_pFnGetStructValue;
  public IntPtr m_pFnGetStructValue2;
  public IntPtr m_pFnGetStructValue3;
  public IntPtr m_pFnGetStructValue4;
  public IntPtr m_pFnSetStructValue;
  public IntPtr m_pFnSetStructValue2;
  public IntPtr m_pFnSetStructValue3;
  public IntPtr m_pFnSetStructValue4;
  public IntPtr m_pFnGetStructValueDescription;
  public IntPtr m_pFnGetStructValueDescription2;
  public IntPtr m_pFnGetStructValueDescription3;
  public IntPtr m_pFnGetStructValueDescription4;
  public IntPtr m_pFnGetDefaultStructValue;
  public IntPtr m_pFnGetDefaultStructValue2;
  public IntPtr m_pFnGetDefaultStructValue3;
  public IntPtr m_pFnGetDefaultStructValue4;
  public IntPtr m_pFnSetDefaultStructValue;
  /// <summary>
  /// The second spinner-mode slot belongs to the per-member overload and sits after the struct
  /// slots, not next to m_pFnGetSpinnerMode.
  /// </summary>
  public IntPtr m_pFnGetSpinnerMode2;
  /// <summary>
  /// The last three slots are the lookup and sub-parameter members.
  /// IStructuredParameterEntryProxyCallback has members of the same names, but its table holds them
  /// at different positions.
  /// </summary>
  public IntPtr m_pFnSearchParameter;
  public IntPtr m_pFnSearchParameter2;
  public IntPtr m_pFnGetNumberOfSubParameters;
}
