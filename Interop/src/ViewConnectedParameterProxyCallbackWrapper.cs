/*
 * Reads and writes one parameter that a view has connected on a native device. It tests equality
 * against an index pair and reads values as bytes, formatted string, double, long or ulong. It
 * gets ranges with or without messages and enumerations, the same per member of a structured
 * parameter, and raw values, and runs automatic updates with a priority. Reads take a
 * ReadAccessMode and writes a WriteAccessMode, both passed as ints, and most calls also return a
 * uint error code by ref. Calls read CIViewConnectedParameterProxyCallback, pin lists and byte
 * arrays, and return false or 0 when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.Interfaces;

/// <summary>Callback Wrapper Class for IViewConnectedParameterProxyCallback</summary>
internal unsafe class ViewConnectedParameterProxyCallbackWrapper : InteropCallbackWrapper, IViewConnectedParameterProxyCallback {
  /// <summary>Constructor</summary>
  public ViewConnectedParameterProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool IsEqual(ushort index, byte subIndex) {
    // IsEqual compares against an index and sub-index passed by value; false also means there is
    // no delegate.
    return Fn<BoolCallbackUShortByte>(Table<CIViewConnectedParameterProxyCallback>().m_pFnIsEqual)?.Invoke(Self, index, subIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ReadValue(ref byte[] value, ReadAccessMode accessMode, ref uint errorCode) {
    // The byte-array read returns false before pinning anything when there is no delegate.
    BoolCallbackPtrIntRefUInt fn = Fn<BoolCallbackPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadValue);
    if (fn == null) { return false; }
    // value is ref, so the caller's array variable ends up holding whatever Unpin returns, cast to
    // byte[]. The access mode goes as an int and errorCode comes back by ref.
    IntPtr h_value = Pin(value);
    // The mode crosses as its int value; for example, a ReadAccessMode with value 1 arrives as 1.
    bool result = fn(Self, h_value, (int)accessMode, ref errorCode);
    // This cast runs whether result is true or false, so the caller's variable is reassigned
    // either way.
    value = (byte[])Unpin(h_value);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool ReadValue(ref string value, ref string unit, ValueFormat format, ReadAccessMode accessMode, ref uint errorCode) {
    // The formatted-string read takes both a ValueFormat and a ReadAccessMode, each cast to int
    // and passed by value in that order.
    return Fn<BoolCallbackRefStringRefStringIntIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadValue2)?.Invoke(Self, ref value, ref unit, (int)format, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ReadValue(ref double value, ref string unit, ReadAccessMode accessMode, ref uint errorCode) {
    // The double, long and ulong reads use m_pFnReadValue3 to 5. Each writes value and unit by
    // ref, with errorCode last.
    return Fn<BoolCallbackRefDoubleRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadValue3)?.Invoke(Self, ref value, ref unit, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ReadValue(ref long value, ref string unit, ReadAccessMode accessMode, ref uint errorCode) {
    // For example, a long read of 250 with unit "ms" leaves value 250 and unit "ms"; no scaling is
    // applied here.
    return Fn<BoolCallbackRefLongRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadValue4)?.Invoke(Self, ref value, ref unit, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ReadValue(ref ulong value, ref string unit, ReadAccessMode accessMode, ref uint errorCode) {
    // The ulong read can carry values above long.MaxValue.
    return Fn<BoolCallbackRefULongRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadValue5)?.Invoke(Self, ref value, ref unit, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool WriteValue(string value, WriteAccessMode accessMode, ref uint errorCode) {
    // The writes use m_pFnWriteValue to WriteValue4 for string, double, long and ulong; an int
    // argument binds to the long overload.
    return Fn<BoolCallbackStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnWriteValue)?.Invoke(Self, value, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool WriteValue(double value, WriteAccessMode accessMode, ref uint errorCode) {
    // With no delegate, errorCode keeps the caller's value and false comes back, so errorCode may
    // still hold a value from an earlier call.
    return Fn<BoolCallbackDoubleIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnWriteValue2)?.Invoke(Self, value, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool WriteValue(long value, WriteAccessMode accessMode, ref uint errorCode) {
    // The long write sends -10 to native code as -10, with no unit.
    return Fn<BoolCallbackLongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnWriteValue3)?.Invoke(Self, value, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool WriteValue(ulong value, WriteAccessMode accessMode, ref uint errorCode) {
    // The ulong write in WriteValue4 accepts values above long.MaxValue.
    return Fn<BoolCallbackULongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnWriteValue4)?.Invoke(Self, value, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref double minValue, ref double maxValue, ReadAccessMode accessMode, ref uint errorCode) {
    // Ranges come in six overloads: double, long and ulong bounds, then the same with min and max
    // messages. accessMode and errorCode always follow the bounds.
    return Fn<BoolCallbackRefDoubleRefDoubleIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetRange)?.Invoke(Self, ref minValue, ref maxValue, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref long minValue, ref long maxValue, ReadAccessMode accessMode, ref uint errorCode) {
    // The long bounds use GetRange2; without a delegate both keep the caller's values.
    return Fn<BoolCallbackRefLongRefLongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetRange2)?.Invoke(Self, ref minValue, ref maxValue, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref ulong minValue, ref ulong maxValue, ReadAccessMode accessMode, ref uint errorCode) {
    // The ulong bounds in GetRange3 hold values the long overload can't.
    return Fn<BoolCallbackRefULongRefULongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetRange3)?.Invoke(Self, ref minValue, ref maxValue, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) {
    // The message variants put the two message strings after the bounds and before the mode.
    return Fn<BoolCallbackRefDoubleRefDoubleRefStringRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetRange4)?.Invoke(Self, ref minValue, ref maxValue, ref minMessage, ref maxMessage, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) {
    // The long message variant uses GetRange5.
    return Fn<BoolCallbackRefLongRefLongRefStringRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetRange5)?.Invoke(Self, ref minValue, ref maxValue, ref minMessage, ref maxMessage, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetRange(ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) {
    // The ulong message variant, GetRange6, closes the whole-parameter range family.
    return Fn<BoolCallbackRefULongRefULongRefStringRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetRange6)?.Invoke(Self, ref minValue, ref maxValue, ref minMessage, ref maxMessage, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ReadAccessMode accessMode, ref uint errorCode) {
    // The struct ranges repeat the six range shapes with the member's unique id first, in slots
    // GetStructRange to GetStructRange6.
    return Fn<BoolCallbackStringRefDoubleRefDoubleIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructRange)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ReadAccessMode accessMode, ref uint errorCode) {
    // The long member bounds use GetStructRange2.
    return Fn<BoolCallbackStringRefLongRefLongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructRange2)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ReadAccessMode accessMode, ref uint errorCode) {
    // The ulong member bounds use GetStructRange3.
    return Fn<BoolCallbackStringRefULongRefULongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructRange3)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) {
    // The struct message variants likewise put the messages between bounds and mode.
    return Fn<BoolCallbackStringRefDoubleRefDoubleRefStringRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructRange4)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, ref minMessage, ref maxMessage, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) {
    // The long and ulong member message variants use slots 5 and 6.
    return Fn<BoolCallbackStringRefLongRefLongRefStringRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructRange5)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, ref minMessage, ref maxMessage, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) {
    return Fn<BoolCallbackStringRefULongRefULongRefStringRefStringIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructRange6)?.Invoke(Self, variableUniqueId, ref minValue, ref maxValue, ref minMessage, ref maxMessage, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<string> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    // Each enumeration read returns false before pinning when there is no delegate, so the
    // caller's list variable is then untouched.
    BoolCallbackPtrIntRefUInt fn = Fn<BoolCallbackPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetEnumRange);
    if (fn == null) { return false; }
    // The list is pinned, and the caller's variable is replaced by Unpin's return cast to
    // List<string>; the mode and errorCode follow the pointer.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange, (int)accessMode, ref errorCode);
    // If Unpin returned another type, this cast would throw InvalidCastException before result is
    // returned.
    enumRange = (List<string>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<double> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackPtrIntRefUInt fn = Fn<BoolCallbackPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetEnumRange2);
    if (fn == null) { return false; }
    // The double enumeration uses m_pFnGetEnumRange2 with the same replacement, cast to
    // List<double>.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange, (int)accessMode, ref errorCode);
    enumRange = (List<double>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<long> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackPtrIntRefUInt fn = Fn<BoolCallbackPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetEnumRange3);
    if (fn == null) { return false; }
    // The long enumeration uses slot 3.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange, (int)accessMode, ref errorCode);
    enumRange = (List<long>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetEnumRange(ref List<ulong> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackPtrIntRefUInt fn = Fn<BoolCallbackPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetEnumRange4);
    if (fn == null) { return false; }
    // The ulong enumeration uses slot 4.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, h_enumRange, (int)accessMode, ref errorCode);
    enumRange = (List<ulong>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<string> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackStringPtrIntRefUInt fn = Fn<BoolCallbackStringPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructEnumRange);
    if (fn == null) { return false; }
    // The struct enumeration overloads add the member id before the pinned pointer and otherwise
    // match GetEnumRange.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange, (int)accessMode, ref errorCode);
    // The reassignment from Unpin happens after every call, so a false result still replaces the
    // caller's list variable.
    enumRange = (List<string>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<double> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackStringPtrIntRefUInt fn = Fn<BoolCallbackStringPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructEnumRange2);
    if (fn == null) { return false; }
    // The double member enumeration uses GetStructEnumRange2.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange, (int)accessMode, ref errorCode);
    enumRange = (List<double>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<long> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackStringPtrIntRefUInt fn = Fn<BoolCallbackStringPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructEnumRange3);
    if (fn == null) { return false; }
    // The long member enumeration uses slot 3.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange, (int)accessMode, ref errorCode);
    enumRange = (List<long>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetStructEnumRange(string variableUniqueId, ref List<ulong> enumRange, ReadAccessMode accessMode, ref uint errorCode) {
    BoolCallbackStringPtrIntRefUInt fn = Fn<BoolCallbackStringPtrIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetStructEnumRange4);
    if (fn == null) { return false; }
    // The ulong member enumeration uses slot 4.
    IntPtr h_enumRange = Pin(enumRange);
    bool result = fn(Self, variableUniqueId, h_enumRange, (int)accessMode, ref errorCode);
    enumRange = (List<ulong>)Unpin(h_enumRange);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool ReadRawValue(ref long value, ReadAccessMode accessMode, ref uint errorCode) {
    // Raw values come only as long or ulong, with no unit string.
    return Fn<BoolCallbackRefLongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadRawValue)?.Invoke(Self, ref value, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ReadRawValue(ref ulong value, ReadAccessMode accessMode, ref uint errorCode) {
    // The ulong raw read carries values above long.MaxValue.
    return Fn<BoolCallbackRefULongIntRefUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnReadRawValue2)?.Invoke(Self, ref value, (int)accessMode, ref errorCode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StartAutoUpdate(uint priority) {
    // Auto update starts with a uint priority; SetPriority changes it and GetPriority reads it
    // back.
    return Fn<BoolCallbackUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnStartAutoUpdate)?.Invoke(Self, priority) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StopAutoUpdate() {
    // Stopping takes no arguments.
    return Fn<BoolCallback>(Table<CIViewConnectedParameterProxyCallback>().m_pFnStopAutoUpdate)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual uint GetPriority() {
    // Priority 0 is also what a missing delegate returns.
    return Fn<UIntCallback>(Table<CIViewConnectedParameterProxyCallback>().m_pFnGetPriority)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool SetPriority(uint priority) {
    // SetPriority sends the new uint priority; nothing here checks that auto update is running.
    return Fn<BoolCallbackUInt>(Table<CIViewConnectedParameterProxyCallback>().m_pFnSetPriority)?.Invoke(Self, priority) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IViewConnectedParameterProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIViewConnectedParameterProxyCallback {
  /// <summary>
  /// Thirty-six slots in method order. Each typed family keeps its variants in adjacent slots, with
  /// bytes or string first where present, then double, long, ulong.
  /// </summary>
  public IntPtr m_pFnIsEqual;
  /// <summary>
  /// ReadValue to ReadValue5 hold byte array, formatted string, double, long, ulong.
  /// </summary>
  public IntPtr m_pFnReadValue;
  public IntPtr m_pFnReadValue2;
  public IntPtr m_pFnReadValue3;
  public IntPtr m_pFnReadValue4;
  public IntPtr m_pFnReadValue5;
  /// <summary>
  /// WriteValue to WriteValue4 hold string, double, long, ulong.
  /// </summary>
  public IntPtr m_pFnWriteValue;
  public IntPtr m_pFnWriteValue2;
  public IntPtr m_pFnWriteValue3;
  public IntPtr m_pFnWriteValue4;
  /// <summary>
  /// GetRange to GetRange6 come first, each type without messages before the message variants.
  /// </summary>
  public IntPtr m_pFnGetRange;
  public IntPtr m_pFnGetRange2;
  public IntPtr m_pFnGetRange3;
  public IntPtr m_pFnGetRange4;
  public IntPtr m_pFnGetRange5;
  public IntPtr m_pFnGetRange6;
  /// <summary>
  /// The struct range slots sit between the plain ranges and the enum ranges.
  /// </summary>
  public IntPtr m_pFnGetStructRange;
  public IntPtr m_pFnGetStructRange2;
  public IntPtr m_pFnGetStructRange3;
  public IntPtr m_pFnGetStructRange4;
  public IntPtr m_pFnGetStructRange5;
  public IntPtr m_pFnGetStructRange6;
  /// <summary>
  /// Enum ranges: string, double, long, ulong.
  /// </summary>
  public IntPtr m_pFnGetEnumRange;
  public IntPtr m_pFnGetEnumRange2;
  public IntPtr m_pFnGetEnumRange3;
  public IntPtr m_pFnGetEnumRange4;
  /// <summary>
  /// The struct enum slots follow the plain enum slots in the same type order.
  /// </summary>
  public IntPtr m_pFnGetStructEnumRange;
  public IntPtr m_pFnGetStructEnumRange2;
  public IntPtr m_pFnGetStructEnumRange3;
  public IntPtr m_pFnGetStructEnumRange4;
  /// <summary>
  /// Raw reads: long, then ulong.
  /// </summary>
  public IntPtr m_pFnReadRawValue;
  public IntPtr m_pFnReadRawValue2;
  /// <summary>
  /// The auto-update and priority slots close the table.
  /// </summary>
  public IntPtr m_pFnStartAutoUpdate;
  public IntPtr m_pFnStopAutoUpdate;
  public IntPtr m_pFnGetPriority;
  public IntPtr m_pFnSetPriority;
}
