/*
 * Callback for one dictionary entry, covering its type, size, access, availability, unit, value,
 * range, enumerated values, default and raw value. Most reads come in string, double, long and
 * ulong overloads, so the caller uses the type that fits the entry, and results and units return
 * through ref parameters. Struct entries repeat that set for each member and key every call by the
 * member's unique id. Those ids are listed by index through GetNbOfStructVariables and
 * GetStructVariableUniqueId. SearchParameter and GetNumberOfSubParameters repeat the members of
 * IStructuredParameterEntryProxyCallback.
 */
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces
{
    public interface IParameterEntryProxyCallback : IParameterEntryBaseProxyCallback
    {
        /// <summary>
        /// The subindex is a byte here, while SearchParameter takes a ushort. Passing this value to
        /// SearchParameter therefore widens it implicitly.
        /// </summary>
        byte GetSubIndex();

        /// <summary>
        /// The data type is available both as the DataType enum and, through the next method, as a
        /// name string.
        /// </summary>
        bool GetDataType(ref DataType dataType);

        bool GetDataTypeName(ref string dataType);

        /// <summary>
        /// The size is reported in bytes by this method and in bits by the next.
        /// </summary>
        uint GetSizeInBytes();

        uint GetSizeInBits();
        
        string GetBitInfo();

        /// <summary>
        /// The access type comes back as the AccessType enum, with a name form in
        /// GetAccessTypeName. IsWritable and IsReadable below are separate bool queries.
        /// </summary>
        bool GetAccessType(ref AccessType accessType);

        bool GetAccessTypeName(ref string accessType);

        bool IsWritable();

        bool IsReadable();

        bool IsSupported();

        bool IsPersistent();

        bool IsDebugOnly();

        /// <summary>
        /// The user level is a string, as it is in GetRecorderVariableSelection of the channel
        /// callback.
        /// </summary>
        bool IsUserLevelAvailable(string userLevel);

        bool GetSpinnerMode(ParameterSpinnerMode spinnerMode);

        /// <summary>
        /// The active unit is returned as three parts: a multiplier, an offset and a unit label.
        /// </summary>
        bool GetActiveUnit(ref double multiplier, ref double offset, ref string unti);

        bool GetDefaultValueFormat(ref ValueFormat valueFormat);

        bool GetDecimalPlaces(ref uint decimalPlaces);

        /// <summary>
        /// The byte array form goes through ref, so the implementer supplies the array itself.
        /// </summary>
        bool GetValue(ref byte[] value);

        /// <summary>
        /// The text form is rendered in the requested ValueFormat, with the unit returned
        /// separately.
        /// </summary>
        bool GetValue(ref string value, ref string unit, ValueFormat format);

        bool GetValue(ref double value, ref string unit);

        bool GetValue(ref long value, ref string unit);

        bool GetValue(ref ulong value, ref string unit);

        /// <summary>
        /// The SetValue overloads mirror the GetValue types but take no unit.
        /// </summary>
        bool SetValue(string value);

        bool SetValue(double value);

        bool SetValue(long value);

        bool SetValue(ulong value);

        /// <summary>
        /// Looks up the description text for a given value. There is one overload for text and one
        /// for each numeric type.
        /// </summary>
        bool GetValueDescription(string value, ref string description);

        bool GetValueDescription(double value, ref string description);

        bool GetValueDescription(long value, ref string description);

        bool GetValueDescription(ulong value, ref string description);

        /// <summary>
        /// The range overloads return a minimum and a maximum. The overloads with four arguments
        /// also return a message for each bound.
        /// </summary>
        bool GetRange(ref double minValue, ref double maxValue);

        bool GetRange(ref long minValue, ref long maxValue);

        bool GetRange(ref ulong minValue, ref ulong maxValue);

        bool GetRange(ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage);

        bool GetRange(ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage);

        bool GetRange(ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage);

        /// <summary>
        /// The enumerated values come back as a list of the chosen type. The list is passed by ref,
        /// so the implementer may supply a list of its own.
        /// </summary>
        bool GetEnumRange(ref List<string> enumRange);

        bool GetEnumRange(ref List<double> enumRange);

        bool GetEnumRange(ref List<long> enumRange);

        bool GetEnumRange(ref List<ulong> enumRange);

        /// <summary>
        /// The default value getters follow the shape of GetValue: text with a format, or a number,
        /// always with a unit.
        /// </summary>
        bool GetDefaultValue(ref string value, ref string unit, ValueFormat format);

        bool GetDefaultValue(ref double value, ref string unit);

        bool GetDefaultValue(ref long value, ref string unit);

        bool GetDefaultValue(ref ulong value, ref string unit);

        /// <summary>
        /// Takes no value argument, so the value that is set comes from the implementer.
        /// </summary>
        bool SetDefaultValue();

        /// <summary>
        /// The raw value exists only as long or ulong and has no unit parameter, unlike GetValue.
        /// </summary>
        bool GetRawValue(ref long value);

        bool GetRawValue(ref ulong value);

        /// <summary>
        /// The count of struct variables, used with GetStructVariableUniqueId to list their ids by
        /// index.
        /// </summary>
        uint GetNbOfStructVariables();

        string GetStructVariableUniqueId(uint variableIndex);

        /// <summary>
        /// From here on, the struct calls repeat the entry-level calls, each with the member's
        /// unique id as the first argument.
        /// </summary>
        string GetStructName(string variableUniqueId);

        bool GetStructDataType(string variableUniqueId, ref DataType dataType);

        bool GetStructDataTypeName(string variableUniqueId, ref string dataType);

        /// <summary>
        /// The member's offset and size come in bytes here, and in bits in the two methods after
        /// the next.
        /// </summary>
        uint GetStructOffsetInBytes(string variableUniqueId);

        uint GetStructSizeInBytes(string variableUniqueId);

        uint GetStructOffsetInBits(string variableUniqueId);

        uint GetStructSizeInBits(string variableUniqueId);

        string GetStructBitInfo(string variableUniqueId);

        bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue);

        bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue);

        bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue);

        /// <summary>
        /// The struct range overloads with message arguments also return a text for each bound,
        /// like GetRange above.
        /// </summary>
        bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage);
        
        bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage);
        
        bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage);

        bool GetStructEnumRange(string variableUniqueId, ref List<string> enumRange);

        bool GetStructEnumRange(string variableUniqueId, ref List<double> enumRange);

        bool GetStructEnumRange(string variableUniqueId, ref List<long> enumRange);

        bool GetStructEnumRange(string variableUniqueId, ref List<ulong> enumRange);

        /// <summary>
        /// The default display format of a single struct member is read by its unique id.
        /// </summary>
        bool GetDefaultStructValueFormat(string variableUniqueId, ref ValueFormat valueFormat);

        bool GetStructValue(string variableUniqueId, ref string value, ref string unit, ValueFormat format);

        bool GetStructValue(string variableUniqueId, ref double value, ref string unit);

        bool GetStructValue(string variableUniqueId, ref long value, ref string unit);

        bool GetStructValue(string variableUniqueId, ref ulong value, ref string unit);

        /// <summary>
        /// Writes one struct member by unique id, as text or as a number.
        /// </summary>
        bool SetStructValue(string variableUniqueId, string value);

        bool SetStructValue(string variableUniqueId, double value);

        bool SetStructValue(string variableUniqueId, long value);

        bool SetStructValue(string variableUniqueId, ulong value);

        bool GetStructValueDescription(string variableUniqueId, string value, ref string description);

        bool GetStructValueDescription(string variableUniqueId, double value, ref string description);

        bool GetStructValueDescription(string variableUniqueId, long value, ref string description);

        bool GetStructValueDescription(string variableUniqueId, ulong value, ref string description);

        bool GetDefaultStructValue(string variableUniqueId, ref string value, ref string unit, ValueFormat format);

        bool GetDefaultStructValue(string variableUniqueId, ref double value, ref string unit);

        bool GetDefaultStructValue(string variableUniqueId, ref long value, ref string unit);

        bool GetDefaultStructValue(string variableUniqueId, ref ulong value, ref string unit);

        /// <summary>
        /// Takes no value argument and applies to one struct member only.
        /// </summary>
        bool SetDefaultStructValue(string variableUniqueId);
        
        /// <summary>
        /// The same spinner mode query as above, limited to one struct member.
        /// </summary>
        bool GetSpinnerMode(string variableUniqueId, ParameterSpinnerMode spinnerMode);

        /// <summary>
        /// Returns the base proxy type when searching by unique id, but ParameterEntryProxy when
        /// searching by index and subIndex.
        /// </summary>
        ParameterEntryBaseProxy SearchParameter(string uniqueId);

        ParameterEntryProxy SearchParameter(ushort index, ushort subIndex);

        int GetNumberOfSubParameters();
    }
}
