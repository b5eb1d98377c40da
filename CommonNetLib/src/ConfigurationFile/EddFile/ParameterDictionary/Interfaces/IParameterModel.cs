using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.Common;
using System;
using System.Collections.Generic;
namespace CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces
{
    /// <summary>
    /// Interface that represents a model of a single parameter of a device description.
    /// </summary>
    public interface IParameterModel
    {
        #region General   

        /// <summary>
        /// Unique ID of the parameter.
        /// </summary>
        string UniqueId { get; }

        /// <summary>
        /// Label of the parameter.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Index of the parameter.
        /// </summary>
        ushort Index { get; }

        /// <summary>
        /// SubIndex of the parameter.
        /// </summary>
        byte SubIndex { get; }

        /// <summary>
        /// Access type of the parameter.
        /// <see cref="AccessType"/>.
        /// </summary>
        AccessType AccessType { get; }

        /// <summary>
        /// Access type of the parameter as string.
        /// </summary>
        string AccessTypeLabel { get; }

        /// <summary>
        /// Checks the access type if the parameter can be written.
        /// </summary>
        bool IsWritable { get; }

        /// <summary>
        /// Checks the access type if the parameter can be read.
        /// </summary>
        bool IsReadable { get; }

        /// <summary>
        /// Checks the ObjectFlags if the parameter is supported.
        /// </summary>
        bool IsSupported { get; }

        /// <summary>
        /// Checks the ObjectFlags if the parameter should be stored in persistent memory.
        /// </summary>
        bool IsPersistent { get; }

        /// <summary>
        /// Checks the ObjectFlags if the parameter is visible to the user.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Checks whether a visibility setting has been defined for the passed user level. 
        /// If it has not been defined, the function always returns True. Otherwise, it 
        /// returns the corresponding setting (False if the parameter is not visible/
        /// inaccessible for this user level, True if visible/accessible).
        /// </summary>
        bool IsUserLevelAvailable(string userLevel);
        #endregion

        #region Technical

        /// <summary>
        /// Data type of the parameter.
        /// <see cref="DataType"/>.
        /// </summary>
        DataType DataType { get; }

        /// <summary>
        /// Data type of the parameter as string.
        /// <see cref="DataType"/>.
        /// </summary>
        string DataTypeLabel { get; }

        /// <summary>
        /// Size of the parameter in bytes.
        /// </summary>
        uint SizeInBytes { get; }

        /// <summary>
        /// Size of the parameter in bits.
        /// </summary>
        uint SizeInBits { get; }

        /// <summary>
        /// Bit information of the parameter.
        /// E.g. 'Controlword' -> 'd0,d1,d2,d3l, d7u,d8,d9,d10'
        /// </summary>
        string BitInfo { get; }

        /// <summary>
        /// Gets the minimum value and maximum value as a specific data type.
        /// </summary>
        bool GetRange<T>(ref T minValue, ref T maxValue);

        /// <summary>
        /// Gets the minimum value and maximum value as a specific data type.
        /// </summary>
        bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage);

        /// <summary>
        /// Gets the range of allowed enumeration values as a specific data type.
        /// </summary>
        bool GetEnumRange<T>(ref List<T> enumRange);
        #endregion

        #region Value

        /// <summary>
        /// Default value format to be used for displaying the value. 
        /// If no default value format is defined then the Hex format is used as default.
        /// </summary>
        ValueFormat DefaultValueFormat { get; }

        /// <summary>
        /// Number of decimal places to be used in displays (for values with 
        /// float format).
        /// </summary>
        uint DecimalPlaces { get; }

        /// <summary>
        /// Gets the parameter value as a specific data type and an optional string representation (e.g. for
        /// enumerations in CANopen or Data Type Domain)
        /// </summary>
        bool GetValue(ref byte[] value);
        /// <summary>
        /// Renders the current value as text in the given format, with the unit returned
        /// separately. Both strings are ref, so callers must assign them before the call even
        /// though they are read back as results; the bool reports success.
        /// </summary>
        bool GetValue(ref string value, ref string unit, ValueFormat format);
        /// <summary>
        /// No generic constraint ties T to DataType, so the compiler cannot catch a T that does not
        /// fit the parameter. Check the returned bool rather than assuming value and unit were
        /// filled.
        /// </summary>
        bool GetValue<T>(ref T value, ref string unit);

        /// <summary>
        /// Sets the parameter value as string. The parameter has to be set with an online device.
        /// </summary>
        bool SetValue(string value);

        /// <summary>
        /// Sets the parameter value according to the specified data type. The parameter has to be set with an online device.
        /// </summary>
        bool SetValue<T>(T value);

        /// <summary>
        /// Gets the description of the parameter value (e.g. for enumerations in CANopen or Data Type Domain) out of a string value.
        /// </summary>
        bool GetValueDescription(string value, ref string description);

        /// <summary>
        /// Gets the description of the parameter value (e.g. for enumerations in CANopen or Data Type Domain) out of a T value.
        /// </summary>
        bool GetValueDescription<T>(T value, ref string description);

        /// <summary>
        /// Gets the Default Value (as string), with value format and optional string representation. There are
        /// cases where a parameter does not have a default value!
        /// </summary>
        /// <param name="value">Default value as string</param>
        /// <param name="unit">The unit.</param>
        /// <param name="format">The format.</param>
        /// <returns>True, if a default value has been defined. False otherwise.</returns>
        bool GetDefaultValue(ref string value, ref string unit, ValueFormat format);

        /// <summary>
        /// Gets the Default Value in a specified type, with optional string representation. There are
        /// cases where a parameter does not have a default value!
        /// </summary>
        /// <typeparam name="T">Type of the default value</typeparam>
        /// <param name="value">Default value as specified in the parameter itself</param>
        /// <param name="unit">The unit.</param>
        /// <returns>True, if a default value has been defined. False otherwise.</returns>
        bool GetDefaultValue<T>(ref T value, ref string unit);

        /// <summary>
        /// Sets the Value of the parameter with the default value from the parameter description. There are
        /// cases where a parameter does not have a default value!
        /// </summary>
        /// <returns>True if the value could be set, otherwise false.</returns>
        bool SetDefaultValue();


        /// <summary>
        /// Same shape as GetValue&lt;T&gt; but with no unit string; T is likewise unconstrained,
        /// and value must be assigned before the call because it is ref.
        /// </summary>
        bool GetRawValue<T>(ref T value);
        #endregion

        #region Events

        /// <summary>
        /// Event is raised when the value of the parameter has been changed.
        /// </summary>
        event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        /// <summary>
        /// Event is raised when the range of the parameter has been changed.
        /// </summary>
        event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;
        #endregion
        /// <summary>
        /// Declared outside the regions above and read-only here, so only the implementation
        /// decides the mode.
        /// </summary>
        ParameterSpinnerMode SpinnerMode { get; }
    }
}
