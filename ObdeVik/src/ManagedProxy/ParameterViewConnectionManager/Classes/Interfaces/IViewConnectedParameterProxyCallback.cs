/*
 * Accesses one connected parameter, matched by index and subindex through IsEqual. Values are read
 * as bytes, string, double, long or ulong, and written back. Further calls query min/max ranges,
 * struct ranges by variable id, enumerated ranges and raw values, and control auto update with a
 * priority. Every read, write and range call takes an access mode and returns an error code
 * through ref errorCode beside its bool.
 */
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.Interfaces
{
    public interface IViewConnectedParameterProxyCallback
    {
        bool IsEqual(ushort index, byte subIndex);
        /// <summary>
        /// accessMode picks between the online, try-fast and cache reads defined by ReadAccessMode.
        /// </summary>
        bool ReadValue(ref byte[] value, ReadAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// Only the string overload takes a ValueFormat.
        /// </summary>
        bool ReadValue(ref string value, ref string unit, ValueFormat format, ReadAccessMode accessMode, ref uint errorCode);
        bool ReadValue(ref double value, ref string unit, ReadAccessMode accessMode, ref uint errorCode);
        bool ReadValue(ref long value, ref string unit, ReadAccessMode accessMode, ref uint errorCode);
        bool ReadValue(ref ulong value, ref string unit, ReadAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// WriteAccessMode has the single member Online, so writes offer no cache mode.
        /// </summary>
        bool WriteValue(string value, WriteAccessMode accessMode, ref uint errorCode);
        bool WriteValue(double value, WriteAccessMode accessMode, ref uint errorCode);
        bool WriteValue(long value, WriteAccessMode accessMode, ref uint errorCode);
        bool WriteValue(ulong value, WriteAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// Each value type has a second GetRange overload that adds minMessage and maxMessage
        /// strings beside the limits.
        /// </summary>
        bool GetRange(ref double minValue, ref double maxValue, ReadAccessMode accessMode, ref uint errorCode);
        bool GetRange(ref long minValue, ref long maxValue, ReadAccessMode accessMode, ref uint errorCode);
        bool GetRange(ref ulong minValue, ref ulong maxValue, ReadAccessMode accessMode, ref uint errorCode);
        bool GetRange(ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode);
        bool GetRange(ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode);
        bool GetRange(ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// The struct variants add a leading variableUniqueId; otherwise their overload set mirrors
        /// GetRange.
        /// </summary>
        bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// enumRange is passed by ref, so the implementation may return a new list instance instead
        /// of filling the one given.
        /// </summary>
        bool GetEnumRange(ref List<string> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetEnumRange(ref List<double> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetEnumRange(ref List<long> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetEnumRange(ref List<ulong> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructEnumRange(string variableUniqueId, ref List<string> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructEnumRange(string variableUniqueId, ref List<double> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructEnumRange(string variableUniqueId, ref List<long> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        bool GetStructEnumRange(string variableUniqueId, ref List<ulong> enumRange, ReadAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// Raw reads take no unit argument, unlike ReadValue.
        /// </summary>
        bool ReadRawValue(ref long value, ReadAccessMode accessMode, ref uint errorCode);
        bool ReadRawValue(ref ulong value, ReadAccessMode accessMode, ref uint errorCode);
        /// <summary>
        /// Auto update uses a uint priority, which GetPriority and SetPriority also read and
        /// change.
        /// </summary>
        bool StartAutoUpdate(uint priority);
        bool StopAutoUpdate();
        uint GetPriority();
        bool SetPriority(uint priority);
    }
}
