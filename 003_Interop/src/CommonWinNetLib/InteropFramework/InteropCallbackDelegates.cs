using System;
using System.Runtime.InteropServices;

namespace CommonWinNetLib.InteropFramework
{
    // Signatures of the callback table functions: the native object first, strings as wchar_t*,
    // bool as one byte, enums as int, proxies and pinned objects as pointers.
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackBool(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool forwardToRoot);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackBoolBool(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool backupState, [MarshalAs(UnmanagedType.U1)] bool forwardToRoot);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackBoolUInt(IntPtr self, [MarshalAs(UnmanagedType.U1)] bool oWaitForReboot, uint ulTimeout);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDouble(IntPtr self, double value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDoubleIntRefUInt(IntPtr self, double value, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDoubleRefString(IntPtr self, double value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackDoubleStringUInt(IntPtr self, double precedingTime, string unit, uint decimalPlaces);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuid(IntPtr self, Guid guid);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidBoolBool(IntPtr self, Guid guid, [MarshalAs(UnmanagedType.U1)] bool recordData, [MarshalAs(UnmanagedType.U1)] bool dummySequence);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidInt(IntPtr self, Guid guid, int value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidIntLongBoolLongLongLongLongLong(IntPtr self, Guid guid, int targetIndex, long targetPosition, [MarshalAs(UnmanagedType.U1)] bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidIntLongLong(IntPtr self, Guid guid, int targetIndex, long targetCurrent, long pulseWidth);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidIntLongLongLongLong(IntPtr self, Guid guid, int targetIndex, long targetVelocity, long acceleration, long deceleration, long plateauTime);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidLong(IntPtr self, Guid guid, long value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidLongLong(IntPtr self, Guid guid, long period, long amplitude);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackGuidLongLongLongLongLong(IntPtr self, Guid guid, long positionOne, long positionTwo, long velocity, long acceleration, long deceleration);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackInt(IntPtr self, int parameterFilterHandle);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntBool(IntPtr self, int functionId, [MarshalAs(UnmanagedType.U1)] bool showMsg);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntBoolBool(IntPtr self, int targetPosition, [MarshalAs(UnmanagedType.U1)] bool absolute, [MarshalAs(UnmanagedType.U1)] bool immediately);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntPtr(IntPtr self, int parameterFilterHandle, IntPtr parameterFilter);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefDoubleRefStringRefDoubleRefString(IntPtr self, int sampleIndex, ref double value, ref string valueUnit, ref double time, ref string timeUnit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefIntRefStringRefStringRefStringPtrRefUShort(IntPtr self, int index, ref int type, ref string source, ref string message, ref string description, IntPtr solutions, ref ushort errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefLongRefLong(IntPtr self, int index, ref long minData, ref long maxData);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefPtr(IntPtr self, int parameterFilterHandle, ref IntPtr parameterFilter);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefStringRefStringRefIntRefIntRefBoolRefBoolRefBool(IntPtr self, int index, ref string uniqueId, ref string label, ref int type, ref int rangeType, [MarshalAs(UnmanagedType.U1)] ref bool readOnly, [MarshalAs(UnmanagedType.U1)] ref bool visible, [MarshalAs(UnmanagedType.U1)] ref bool persistent);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntRefStringRefStringRefStringRefString(IntPtr self, int sampleIndex, ref string value, ref string valueUnit, ref string time, ref string timeUnit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntString(IntPtr self, int sampleIndex, string value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntStringRefInt(IntPtr self, int functionId, string functionData, ref int userAccessLevel);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntStringRefIntRefString(IntPtr self, int value, string text, ref int returnValue, ref string returnText);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackIntStringRefPtr(IntPtr self, int functionId, string functionData, ref IntPtr parameterFilterProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackLong(IntPtr self, long value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackLongIntRefUInt(IntPtr self, long value, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackLongRefString(IntPtr self, long value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackOutDouble(IntPtr self, out double timestamp);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackOutInt(IntPtr self, out int state);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackOutUInt(IntPtr self, out uint inhibitTime);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtr(IntPtr self, IntPtr parameterEntryProxies);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrInt(IntPtr self, IntPtr parameter, int accessMode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrIntRefUInt(IntPtr self, IntPtr enumRange, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtr(IntPtr self, IntPtr triggerBaseProxy, IntPtr triggerModeProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtrPtr(IntPtr self, IntPtr triggerGroupProxy, IntPtr triggerBaseProxy, IntPtr triggerModeProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtrPtrPtr(IntPtr self, IntPtr demandValue, IntPtr actualValue, IntPtr errorValue, IntPtr timeStamp);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrPtrRefBool(IntPtr self, IntPtr configuration1, IntPtr configuration2, [MarshalAs(UnmanagedType.U1)] ref bool equal);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrRefInt(IntPtr self, IntPtr parameterFilter, ref int parameterFilterHandle);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackPtrString(IntPtr self, IntPtr parameterEntryProxies, string userLevel);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefBool(IntPtr self, [MarshalAs(UnmanagedType.U1)] ref bool targetReached);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDouble(IntPtr self, ref double precedingSamplesRatio);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDouble(IntPtr self, ref double minValue, ref double maxValue);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleIntRefUInt(IntPtr self, ref double minValue, ref double maxValue, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleRefString(IntPtr self, ref double minTime, ref double maxTime, ref string timeUnit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleRefStringRefString(IntPtr self, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefDoubleRefStringRefStringIntRefUInt(IntPtr self, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefString(IntPtr self, ref double value, ref string unit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefStringIntRefUInt(IntPtr self, ref double value, ref string unit, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefStringRefUInt(IntPtr self, ref double precedingTime, ref string unit, ref uint decimalPlaces);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefDoubleRefStringRefULong(IntPtr self, ref double totalTime, ref string unit, ref ulong decimalPlaces);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefInt(IntPtr self, ref int valueFormat);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefIntRefInt(IntPtr self, ref int minNbOfSamples, ref int maxNbOfSamples);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefIntRefUInt(IntPtr self, ref int valueFormat, ref uint decimalPlaces);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLong(IntPtr self, ref long value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongIntRefUInt(IntPtr self, ref long value, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLong(IntPtr self, ref long minValue, ref long maxValue);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLongIntRefUInt(IntPtr self, ref long minValue, ref long maxValue, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLongRefStringRefString(IntPtr self, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefLongRefStringRefStringIntRefUInt(IntPtr self, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefString(IntPtr self, ref long value, ref string unit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefLongRefStringIntRefUInt(IntPtr self, ref long value, ref string unit, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefPtr(IntPtr self, ref IntPtr channelProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefPtrRefPtr(IntPtr self, ref IntPtr triggerBaseProxy, ref IntPtr triggerModeProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefPtrRefPtrRefPtr(IntPtr self, ref IntPtr triggerGroupProxy, ref IntPtr triggerBaseProxy, ref IntPtr triggerModeProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefShort(IntPtr self, ref short current);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefString(IntPtr self, ref string selectedFilterName);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefStringRefStringInt(IntPtr self, ref string value, ref string unit, int format);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefStringRefStringIntIntRefUInt(IntPtr self, ref string value, ref string unit, int format, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUInt(IntPtr self, ref uint decimalPlaces);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUIntRefUInt(IntPtr self, ref uint profileAcceleration, ref uint profileDeceleration);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUIntRefUIntRefUInt(IntPtr self, ref uint profileVelocity, ref uint profileAcceleration, ref uint profileDeceleration);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUIntRefUIntRefUIntRefIntRefUShortRefInt(IntPtr self, ref uint homingAcceleration, ref uint speedSwitch, ref uint speedIndex, ref int homeOffset, ref ushort currentThreshold, ref int homePosition);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULong(IntPtr self, ref ulong value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongIntRefUInt(IntPtr self, ref ulong value, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefString(IntPtr self, ref ulong value, ref string unit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefStringIntRefUInt(IntPtr self, ref ulong value, ref string unit, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULong(IntPtr self, ref ulong minValue, ref ulong maxValue);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULongIntRefUInt(IntPtr self, ref ulong minValue, ref ulong maxValue, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULongRefStringRefString(IntPtr self, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefULongRefULongRefStringRefStringIntRefUInt(IntPtr self, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUShortRefByte(IntPtr self, ref ushort index, ref byte subIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackRefUShortRefUShortRefUShortRefUShort(IntPtr self, ref ushort hardwareVersion, ref ushort softwareVersion, ref ushort applicationNumber, ref ushort applicationVersion);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackString(IntPtr self, string filterName);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringDouble(IntPtr self, string variableUniqueId, double value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringDoubleRefString(IntPtr self, string variableUniqueId, double value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringIntRefUInt(IntPtr self, string value, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringLong(IntPtr self, string variableUniqueId, long value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringLongRefString(IntPtr self, string variableUniqueId, long value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringOutInt(IntPtr self, string fileName, out int errorInfo);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtr(IntPtr self, string variableUniqueId, IntPtr spinnerMode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtrIntRefUInt(IntPtr self, string variableUniqueId, IntPtr enumRange, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtrOutInt(IntPtr self, string fileName, IntPtr configuration, out int errorInfo);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringPtrRefBool(IntPtr self, string uniqueId, IntPtr configuration, [MarshalAs(UnmanagedType.U1)] ref bool changed);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDouble(IntPtr self, string variableUniqueId, ref double minValue, ref double maxValue);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDoubleIntRefUInt(IntPtr self, string variableUniqueId, ref double minValue, ref double maxValue, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDoubleRefStringRefString(IntPtr self, string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefDoubleRefStringRefStringIntRefUInt(IntPtr self, string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefDoubleRefString(IntPtr self, string variableUniqueId, ref double value, ref string unit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefInt(IntPtr self, string variableUniqueId, ref int valueFormat);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLong(IntPtr self, string uniqueId, ref long data);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLong(IntPtr self, string variableUniqueId, ref long minValue, ref long maxValue);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLongIntRefUInt(IntPtr self, string variableUniqueId, ref long minValue, ref long maxValue, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLongRefStringRefString(IntPtr self, string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefLongRefStringRefStringIntRefUInt(IntPtr self, string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefLongRefString(IntPtr self, string variableUniqueId, ref long value, ref string unit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefPtr(IntPtr self, string filterName, ref IntPtr parameterFilterProxy);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefString(IntPtr self, string variableUniqueId, ref string dataType);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefStringRefStringInt(IntPtr self, string variableUniqueId, ref string value, ref string unit, int format);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefString(IntPtr self, string variableUniqueId, ref ulong value, ref string unit);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULong(IntPtr self, string variableUniqueId, ref ulong minValue, ref ulong maxValue);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULongIntRefUInt(IntPtr self, string variableUniqueId, ref ulong minValue, ref ulong maxValue, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULongRefStringRefString(IntPtr self, string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringRefULongRefULongRefStringRefStringIntRefUInt(IntPtr self, string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringString(IntPtr self, string index, string subIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringBool(IntPtr self, string group, string name, [MarshalAs(UnmanagedType.U1)] bool value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringLong(IntPtr self, string group, string name, long valueMax);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringPtr(IntPtr self, string group, string name, IntPtr enumEntries);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefBool(IntPtr self, string group, string name, [MarshalAs(UnmanagedType.U1)] ref bool value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefLong(IntPtr self, string group, string name, ref long valueMax);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefString(IntPtr self, string variableUniqueId, string value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringRefStringRefStringRefString(IntPtr self, string group, string name, ref string parentGroup, ref string parentName, ref string parentType);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringStringString(IntPtr self, string group, string name, string value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringULong(IntPtr self, string variableUniqueId, ulong value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackStringULongRefString(IntPtr self, string variableUniqueId, ulong value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUInt(IntPtr self, uint priority);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntInt(IntPtr self, uint testUnit, int test);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntUInt(IntPtr self, uint profileAcceleration, uint profileDeceleration);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntUIntUInt(IntPtr self, uint profileVelocity, uint profileAcceleration, uint profileDeceleration);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUIntUIntUIntIntUShortInt(IntPtr self, uint homingAcceleration, uint speedSwitch, uint speedIndex, int homeOffset, ushort currentThreshold, int homePosition);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackULong(IntPtr self, ulong value);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackULongIntRefUInt(IntPtr self, ulong value, int accessMode, ref uint errorCode);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackULongRefString(IntPtr self, ulong value, ref string description);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUShortByte(IntPtr self, ushort index, byte subIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal delegate bool BoolCallbackUShortByteOutPtr(IntPtr self, ushort index, byte subIndex, out IntPtr connectedParameter);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate byte ByteCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate double DoubleCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallbackGuidLongBoolLongLongLongLongLong(IntPtr self, Guid guid, long targetPosition, [MarshalAs(UnmanagedType.U1)] bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallbackGuidLongLong(IntPtr self, Guid guid, long targetCurrent, long pulseWidth);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate int IntCallbackGuidLongLongLongLong(IntPtr self, Guid guid, long targetVelocity, long acceleration, long deceleration, long plateauTime);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackInt(IntPtr self, int index);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackString(IntPtr self, string p_ParamIDRef);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackUShortByte(IntPtr self, ushort index, byte subIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate IntPtr PtrCallbackUShortUShort(IntPtr self, ushort index, ushort subIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringCallbackString(IntPtr self, string variableUniqueId);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.LPWStr)]
    internal delegate string StringCallbackUInt(IntPtr self, uint variableIndex);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate uint UIntCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate uint UIntCallbackString(IntPtr self, string variableUniqueId);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate ushort UShortCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate void VoidCallback(IntPtr self);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate void VoidCallbackIntInt(IntPtr self, int oldFunctionId, int newFunctionId);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    internal delegate void VoidCallbackString(IntPtr self, string label);
}
