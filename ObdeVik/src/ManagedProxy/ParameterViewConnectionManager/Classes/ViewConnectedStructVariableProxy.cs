/*
 * Presents one struct variable of a dictionary entry as a parameter model, tied to the view
 * connected parameter that owns the entry. Descriptive members forward to the struct variable and
 * fall back to empty, zero, null or false when it is absent. Converted value reads first refresh
 * the parent entry through the connected parameter, unless the mode is Cache, and then read the
 * variable. Writes set the variable inside the entry and then push the entry's whole raw value
 * through the connected parameter. For a read, the connected parameter's ReadAccessMode is
 * switched to this proxy's mode and restored afterwards.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

#endregion

namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes
{
    /// <summary>
    /// One struct variable of a view connected parameter, handed out by
    /// ViewConnectedParameterProxy.ConnectStructVariable. Data and values go through the struct
    /// variable of the dictionary entry; a new value is written to the drive as the entry's whole
    /// value through the connected parameter. The connected parameter tells it when the value or
    /// the variable's range changed, and Changed and RangeChanged then carry this proxy.
    /// </summary>
    public class ViewConnectedStructVariableProxy : IParameterModel
    {
        /// <summary>
        /// Any of the three references may be null; each member checks only the ones it uses before
        /// calling through.
        /// </summary>
        private readonly ParameterEntryProxy _parameterEntry;
        private readonly ParameterStructVariableProxy _structVariable;
        private readonly ViewConnectedParameterProxy _connectedParameter;
        /// <summary>
        /// Other than Cache, a value read first reads the parent entry through the connected
        /// parameter in this mode; the variable's value is then taken from the entry.
        /// </summary>
        private ReadAccessMode _readAccessMode;

        /// <summary>
        /// No argument is checked here; a null only shows later as an empty or false result. The
        /// read mode stays at the enum's zero value until the property is set.
        /// </summary>
        public ViewConnectedStructVariableProxy(ParameterEntryProxy parameterEntry, ParameterStructVariableProxy structVariable, ViewConnectedParameterProxy connectedParameter)
        {
            _parameterEntry = parameterEntry;
            _structVariable = structVariable;
            _connectedParameter = connectedParameter;
        }

        public ParameterEntryProxy ParameterEntry
        {
            get { return _parameterEntry; }
        }

        public ParameterStructVariableProxy StructVariable
        {
            get { return _structVariable; }
        }

        public ViewConnectedParameterProxy ConnectedParameter
        {
            get { return _connectedParameter; }
        }

        /// <summary>
        /// The mode is kept only on this proxy and is applied to the connected parameter for the
        /// length of a single entry read.
        /// </summary>
        public ReadAccessMode ReadAccessMode
        {
            get { return _readAccessMode; }
            set { _readAccessMode = value; }
        }

        /// <summary>
        /// The entry's UniqueId, then "_", then the variable's own id (the one
        /// ConnectStructVariable was given), as the parameter tree and UpdateStructRange build it.
        /// </summary>
        public string UniqueId
        {
            // With entry id "P1" and variable id "V2" this yields "P1_V2"; if either object is
            // missing the id is empty.
            get { return _structVariable != null && _parameterEntry != null ? _parameterEntry.UniqueId + "_" + _structVariable.UniqueId : String.Empty; }
        }

        public string Label
        {
            get { return _structVariable != null ? _structVariable.Label : String.Empty; }
        }

        public ushort Index
        {
            get { return _structVariable != null ? _structVariable.Index : (ushort)0; }
        }

        public byte SubIndex
        {
            get { return _structVariable != null ? _structVariable.SubIndex : (byte)0; }
        }

        public AccessType AccessType
        {
            get { return _structVariable != null ? _structVariable.AccessType : AccessType.Unknown; }
        }

        public string AccessTypeLabel
        {
            get { return _structVariable != null ? _structVariable.AccessTypeLabel : String.Empty; }
        }

        public bool IsWritable
        {
            get { return _structVariable != null && _structVariable.IsWritable; }
        }

        public bool IsReadable
        {
            get { return _structVariable != null && _structVariable.IsReadable; }
        }

        public bool IsSupported
        {
            get { return _structVariable != null && _structVariable.IsSupported; }
        }

        public bool IsPersistent
        {
            get { return _structVariable != null && _structVariable.IsPersistent; }
        }

        public bool IsVisible
        {
            get { return _structVariable != null && _structVariable.IsVisible; }
        }

        public bool IsUserLevelAvailable(string userLevel)
        {
            return _structVariable != null && _structVariable.IsUserLevelAvailable(userLevel);
        }

        public DataType DataType
        {
            // Without a variable this falls back to the enum's zero value, which need not be a
            // named member.
            get { return _structVariable != null ? _structVariable.DataType : 0; }
        }

        public string DataTypeLabel
        {
            get { return _structVariable != null ? _structVariable.DataTypeLabel : String.Empty; }
        }

        public uint SizeInBytes
        {
            get { return _structVariable != null ? _structVariable.SizeInBytes : 0; }
        }

        public uint SizeInBits
        {
            get { return _structVariable != null ? _structVariable.SizeInBits : 0; }
        }

        public uint OffsetInBits
        {
            get { return _structVariable != null ? _structVariable.OffsetInBits : 0; }
        }

        public string BitInfo
        {
            get { return _structVariable != null ? _structVariable.BitInfo : String.Empty; }
        }

        public ValueFormat DefaultValueFormat
        {
            get { return _structVariable != null ? _structVariable.DefaultValueFormat : ValueFormat.Unknown; }
        }

        public uint DecimalPlaces
        {
            get { return _structVariable != null ? _structVariable.DecimalPlaces : 0; }
        }

        public ParameterSpinnerMode SpinnerMode
        {
            // Unlike the other metadata members, this returns null when there is no variable, so
            // callers must check for it.
            get { return _structVariable != null ? _structVariable.SpinnerMode : null; }
        }

        /// <summary>
        /// Ranges come straight from the struct variable; the entry is not read from the drive
        /// first.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            return _structVariable != null && _structVariable.GetRange(ref minValue, ref maxValue);
        }

        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            return _structVariable != null && _structVariable.GetRange(ref minValue, ref maxValue, ref minMessage, ref maxMessage);
        }

        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            return _structVariable != null && _structVariable.GetEnumRange(ref enumRange);
        }

        /// <summary>
        /// The raw bytes are taken from the variable as they are held now, without the entry
        /// refresh done by the converted overloads below.
        /// </summary>
        public bool GetValue(ref byte[] value)
        {
            return _structVariable != null && _structVariable.GetValue(ref value);
        }

        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            // The && chain fixes the order, so the entry is refreshed before the variable's value
            // is converted. If the refresh fails, the variable is never asked and false is
            // returned.
            return _structVariable != null && ReadParameterEntry() && _structVariable.GetValue(ref value, ref unit, format);
        }

        public bool GetValue<T>(ref T value, ref string unit)
        {
            return _structVariable != null && ReadParameterEntry() && _structVariable.GetValue(ref value, ref unit);
        }

        public bool SetValue(string value)
        {
            // A variable that rejects the value stops the chain, so nothing is written. If only
            // the write fails, false is returned, but the value already set on the variable is not
            // undone here.
            return _structVariable != null && _structVariable.SetValue(value) && WriteParameterEntry();
        }

        public bool SetValue<T>(T value)
        {
            return _structVariable != null && _structVariable.SetValue(value) && WriteParameterEntry();
        }

        public bool GetValueDescription(string value, ref string description)
        {
            return _structVariable != null && _structVariable.GetValueDescription(value, ref description);
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            return _structVariable != null && _structVariable.GetValueDescription(value, ref description);
        }

        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            return _structVariable != null && _structVariable.GetDefaultValue(ref value, ref unit, format);
        }

        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            return _structVariable != null && _structVariable.GetDefaultValue(ref value, ref unit);
        }

        public bool SetDefaultValue()
        {
            return _structVariable != null && _structVariable.SetDefaultValue();
        }

        public bool GetRawValue<T>(ref T value)
        {
            // Follows the same refresh-then-read order as the converted GetValue overloads.
            return _structVariable != null && ReadParameterEntry() && _structVariable.GetRawValue(ref value);
        }

        /// <summary>
        /// Other than with Cache, the parent entry is read through the connected parameter in
        /// this variable's access mode; the connected parameter's own mode is kept.
        /// </summary>
        private bool ReadParameterEntry()
        {
            // Cache mode, or having no connected parameter, counts as success, so the caller goes
            // on to use the entry data already held.
            bool result = true;
            if (_readAccessMode != ReadAccessMode.Cache && _connectedParameter != null)
            {
                // The bytes read here are discarded; the read is done only so that the entry is
                // refreshed before the variable is read from it.
                byte[] value = null;
                // The connected parameter's mode is saved first so that its other users still see
                // their own mode once this read is done.
                ReadAccessMode readAccessMode = _connectedParameter.ReadAccessMode;
                _connectedParameter.ReadAccessMode = _readAccessMode;
                result = _connectedParameter.GetValue(ref value);
                // The saved mode is restored whether the read succeeded or not.
                _connectedParameter.ReadAccessMode = readAccessMode;
            }
            return result;
        }

        /// <summary>
        /// Writes the entry's whole value, the variable just set included, to the drive through
        /// the connected parameter.
        /// </summary>
        private bool WriteParameterEntry()
        {
            // The entry's raw value is fetched only after the variable was set, so it already
            // includes the new variable value.
            long value = 0;
            // Returns false without writing if the entry or the connected parameter is missing, or
            // if the entry's raw value cannot be read.
            return _parameterEntry != null && _connectedParameter != null && _parameterEntry.GetRawValue(ref value) && _connectedParameter.SetValue(value);
        }

        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        /// <summary>
        /// Called by the connected parameter when its value changed.
        /// </summary>
        public virtual void OnChanged()
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null call.
            EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;
            if (handler != null)
            {
                // The args carry this proxy as the model, so a handler listening to several
                // variables can tell which one changed.
                handler(this, new GenericEventArgs<IParameterModel>(this));
            }
        }

        /// <summary>
        /// Called by the connected parameter when this variable's range changed.
        /// </summary>
        public virtual void OnRangeChanged()
        {
            EventHandler<GenericEventArgs<IParameterModel>> handler = RangeChanged;
            if (handler != null)
            {
                handler(this, new GenericEventArgs<IParameterModel>(this));
            }
        }
    }
}
