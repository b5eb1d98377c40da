/*
 * Lets a view read, write and watch one device parameter by combining two sources that are set up
 * separately. The static description (label, index, sizes, access flags, defaults) comes from the
 * ParameterEntryProxy given to InitParameterEntry, and each getter returns a neutral fallback
 * while no entry is set. Live values, ranges, priority and auto-update go through the callback
 * installed by InitCallbackInterface: reads use the current ReadAccessMode and writes use
 * WriteAccessMode.Online. Generic members pick a concrete double, long or ulong (and, for enum
 * ranges, string) callback overload by comparing typeof(T), then convert with Convert.ChangeType.
 * Incoming UpdateValue and UpdateRange calls raise the Changed and RangeChanged events and pass
 * change notices on to the struct-variable wrappers created by ConnectStructVariable.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.Interfaces;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

#endregion

namespace ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes
{
    public class ViewConnectedParameterProxy : IParameterModel, IInteropCallbackInit
    {
        /// <summary>
        /// Holds the struct-member wrappers created by ConnectStructVariable so that UpdateValue
        /// and UpdateStructRange can reach them. Add does not check for duplicates, and items leave
        /// only through DisconnectStructVariable or DisconnectAllStructVariable.
        /// </summary>
        private readonly List<ViewConnectedStructVariableProxy> _connectedStructVariableList = new List<ViewConnectedStructVariableProxy>();
        private const WriteAccessMode _writeAccessMode = WriteAccessMode.Online;
        /// <summary>
        /// Null until InitCallbackInterface stores a callback. While it is null, every live
        /// operation (reads, writes, ranges, auto-update, equality) returns false or 0 without
        /// doing anything.
        /// </summary>
        private IViewConnectedParameterProxyCallback _proxyCallback;
        private ParameterEntryProxy _parameterEntry;
        /// <summary>
        /// Starts at the enum's default value until the setter changes it, and is passed into every
        /// value, raw-value, range and enum-range read.
        /// </summary>
        private ReadAccessMode _readAccessMode;
        /// <summary>
        /// Set to true only after the callback's StartAutoUpdate succeeds, and set to false only
        /// after its StopAutoUpdate succeeds, so a failed call leaves the previous state in place.
        /// </summary>
        private bool _autoUpdateRunning;

        public ParameterEntryProxy ParameterEntry
        {
            get
            {
                return _parameterEntry;
            }
        }

        /// <summary>
        /// Priority is kept entirely on the callback side. With no callback the getter returns 0
        /// and the setter discards the value.
        /// </summary>
        public uint Priority
        {
            get
            {
                uint result = 0;
                if (_proxyCallback != null)
                {
                    result = _proxyCallback.GetPriority();
                }
                return result;
            }
            set
            {
                if (_proxyCallback != null)
                {
                    _proxyCallback.SetPriority(value);
                }
            }
        }

        public ReadAccessMode ReadAccessMode
        {
            get
            {
                return _readAccessMode;
            }

            set
            {
                _readAccessMode = value;
            }
        }

        /// <summary>
        /// Counts wrappers in the list, so a member connected twice is counted twice.
        /// </summary>
        public int ConnectedStructVariableCount
        {
            get
            {
                int count = 0;
                if (_connectedStructVariableList != null)
                {
                    count = _connectedStructVariableList.Count;
                }
                return count;
            }
        }

        public bool AutoUpdateRunning
        {
            get
            {
                return _autoUpdateRunning;
            }
        }

        public bool IsAutoUpdateSupported
        {
            get
            {
                // Struct parameters never auto-update as a whole. StartAutoUpdate refuses them,
                // and their members receive changes through UpdateValue instead. With no parameter
                // entry, DataType is Unknown, so this reports true.
                return !(DataType == DataType.Struct);
            }
        }

        /// <summary>
        /// Returns null rather than a default mode when no parameter entry is set, so callers must
        /// handle null.
        /// </summary>
        public ParameterSpinnerMode SpinnerMode
        {
            get
            {
                ParameterSpinnerMode result = null;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.SpinnerMode;
                }
                return result;
            }
        }

        /// <summary>
        /// Casts the argument with as, so the stored field becomes null when the object does not
        /// implement IViewConnectedParameterProxyCallback. The return value depends only on whether
        /// the argument itself is non-null. A null argument returns false and leaves any earlier
        /// callback untouched.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;
            IViewConnectedParameterProxyCallback proxyCallback = callback as IViewConnectedParameterProxyCallback;
            if (callback != null)
            {
                _proxyCallback = proxyCallback;
                result = true;
            }
            return result;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        /// <summary>
        /// Returns the stored callback viewed as IInteropCallback, which is null after
        /// ResetCallbackInterface or before initialisation.
        /// </summary>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Returns an empty string without an entry. UpdateStructRange builds member ids by
        /// appending to this value, so it must be set for member range notices to match.
        /// </summary>
        public string UniqueId
        {
            get
            {
                string result = "";
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.UniqueId;
                }
                return result;
            }
        }

        public string Label
        {
            get
            {
                string result = "";
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.Label;
                }
                return result;
            }
        }

        public ushort Index
        {
            get
            {
                ushort result = 0;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.Index;
                }
                return result;
            }
        }

        public byte SubIndex
        {
            get
            {
                byte result = 0;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.SubIndex;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns Unknown without an entry. IsAutoUpdateSupported relies on this fallback.
        /// </summary>
        public DataType DataType
        {
            get
            {
                DataType result = DataType.Unknown;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.DataType;
                }
                return result;
            }
        }

        public string DataTypeLabel
        {
            get
            {
                string result = "";
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.DataTypeLabel;
                }
                return result;
            }
        }

        public uint SizeInBytes
        {
            get
            {
                uint result = 0;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.SizeInBytes;
                }
                return result;
            }
        }

        public uint SizeInBits
        {
            get
            {
                uint result = 0;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.SizeInBits;
                }
                return result;
            }
        }

        public string BitInfo
        {
            get
            {
                string result = "";
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.BitInfo;
                }
                return result;
            }
        }

        public AccessType AccessType
        {
            get
            {
                AccessType result = AccessType.Unknown;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.AccessType;
                }
                return result;
            }
        }

        public string AccessTypeLabel
        {
            get
            {
                string result = "";
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.AccessTypeLabel;
                }
                return result;
            }
        }

        /// <summary>
        /// Reports the entry's flag only; the SetValue methods do not consult it and pass writes
        /// straight to the callback.
        /// </summary>
        public bool IsWritable
        {
            get
            {
                bool result = false;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.IsWritable;
                }
                return result;
            }
        }

        public bool IsReadable
        {
            get
            {
                bool result = false;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.IsReadable;
                }
                return result;
            }
        }

        public bool IsVisible
        {
            get
            {
                bool result = false;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.IsVisible;
                }
                return result;
            }
        }

        public bool IsPersistent
        {
            get
            {
                bool result = false;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.IsPersistent;
                }
                return result;
            }
        }

        public bool IsSupported
        {
            get
            {
                bool result = false;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.IsSupported;
                }
                return result;
            }
        }

        /// <summary>
        /// Delegates the user-level check to the entry; without an entry every level is reported
        /// unavailable.
        /// </summary>
        public bool IsUserLevelAvailable(string userLevel)
        {
            bool result = false;
            if (_parameterEntry != null)
            {
                result = _parameterEntry.IsUserLevelAvailable(userLevel);
            }
            return result;
        }

        /// <summary>
        /// Reads minimum and maximum through the callback overload that matches T, then converts
        /// the results back to T. For example, with T = double the callback fills two doubles and
        /// ChangeType returns them unchanged. Any other T, such as int, matches no branch, so the
        /// method returns false and leaves both arguments as they were. The callback's error code
        /// is collected but not returned.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                // The min/max locals are staged so the caller's variables are assigned only when
                // the callback reports success.
                if (typeof(T) == typeof(double))
                {
                    double min = 0;
                    double max = 0;
                    if (_proxyCallback.GetRange(/*out*/ref min, /*out*/ref max, _readAccessMode, /*out*/ref errorCode))
                    {
                        minValue = (T)Convert.ChangeType(min, typeof(T));
                        maxValue = (T)Convert.ChangeType(max, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long min = 0;
                    long max = 0;
                    if (_proxyCallback.GetRange(/*out*/ref min, /*out*/ref max, _readAccessMode, /*out*/ref errorCode))
                    {
                        minValue = (T)Convert.ChangeType(min, typeof(T));
                        maxValue = (T)Convert.ChangeType(max, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong min = 0;
                    ulong max = 0;
                    if (_proxyCallback.GetRange(/*out*/ref min, /*out*/ref max, _readAccessMode, /*out*/ref errorCode))
                    {
                        minValue = (T)Convert.ChangeType(min, typeof(T));
                        maxValue = (T)Convert.ChangeType(max, typeof(T));
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like the two-argument GetRange but also gets limit messages. Unlike min and max,
        /// the message strings are handed to the callback by ref directly instead of through staged
        /// locals.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double min = 0;
                    double max = 0;
                    if (_proxyCallback.GetRange(/*out*/ref min, /*out*/ref max, /*out*/ref minMessage, /*out*/ref maxMessage, _readAccessMode, /*out*/ref errorCode))
                    {
                        minValue = (T)Convert.ChangeType(min, typeof(T));
                        maxValue = (T)Convert.ChangeType(max, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long min = 0;
                    long max = 0;
                    if (_proxyCallback.GetRange(/*out*/ref min, /*out*/ref max, /*out*/ref minMessage, /*out*/ref maxMessage, _readAccessMode, /*out*/ref errorCode))
                    {
                        minValue = (T)Convert.ChangeType(min, typeof(T));
                        maxValue = (T)Convert.ChangeType(max, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong min = 0;
                    ulong max = 0;
                    if (_proxyCallback.GetRange(/*out*/ref min, /*out*/ref max, /*out*/ref minMessage, /*out*/ref maxMessage, _readAccessMode, /*out*/ref errorCode))
                    {
                        minValue = (T)Convert.ChangeType(min, typeof(T));
                        maxValue = (T)Convert.ChangeType(max, typeof(T));
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends the callback's allowed values to enumRange without clearing it first, so reusing
        /// one list across calls accumulates entries. For example, with T = string and a callback
        /// returning "Off" and "On", both strings are added after anything already in the list. The
        /// list must be non-null whenever T is supported, because AddRange runs on it.
        /// </summary>
        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(string))
                {
                    List<String> enumValues = new List<string>();
                    if (_proxyCallback.GetEnumRange(/*out*/ref enumValues, _readAccessMode, /*out*/ref errorCode))
                    {
                        enumRange.AddRange(enumValues.Select(d => (T)Convert.ChangeType(d, typeof(T))));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(double))
                {
                    List<double> enumValues = new List<double>();
                    if (_proxyCallback.GetEnumRange(/*out*/ref enumValues, _readAccessMode, /*out*/ref errorCode))
                    {
                        enumRange.AddRange(enumValues.Select(d => (T)Convert.ChangeType(d, typeof(T))));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    List<long> enumValues = new List<long>();
                    if (_proxyCallback.GetEnumRange(/*out*/ref enumValues, _readAccessMode, /*out*/ref errorCode))
                    {
                        enumRange.AddRange(enumValues.Select(d => (T)Convert.ChangeType(d, typeof(T))));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    List<ulong> enumValues = new List<ulong>();
                    if (_proxyCallback.GetEnumRange(/*out*/ref enumValues, _readAccessMode, /*out*/ref errorCode))
                    {
                        enumRange.AddRange(enumValues.Select(d => (T)Convert.ChangeType(d, typeof(T))));
                        result = true;
                    }
                }
            }
            return result;
        }

        public ValueFormat DefaultValueFormat
        {
            get
            {
                // With no parameter entry, values use the default format.
                ValueFormat result = ValueFormat.Default;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.DefaultValueFormat;
                }
                return result;
            }
        }

        public uint DecimalPlaces
        {
            get
            {
                uint result = 0;
                if (_parameterEntry != null)
                {
                    result = _parameterEntry.DecimalPlaces;
                }
                return result;
            }
        }

        /// <summary>
        /// Passes the caller's buffer reference straight to the callback, which may replace it. No
        /// conversion is applied.
        /// </summary>
        public bool GetValue(ref byte[] value)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                if (_proxyCallback.ReadValue(/*out*/ref value, _readAccessMode, /*out*/ref errorCode))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the callback's result directly. The value is formatted on the callback side
        /// using the requested format and the current read mode.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.ReadValue(/*out*/ref value, /*out*/ref unit, format, _readAccessMode, /*out*/ref errorCode);
                 LoggingGetValue("GetValue", _readAccessMode);
           }
            return result;
        }

        /// <summary>
        /// Reads a scaled value of type double, long or ulong along with its unit. The value is
        /// assigned only when the callback read succeeds; the unit is passed to the callback by ref
        /// directly. An unsupported T reads nothing and returns false.
        /// </summary>
        public bool GetValue<T>(ref T value, ref string unit)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double localValue = 0;
                    if (_proxyCallback.ReadValue(/*out*/ref localValue, /*out*/ref unit, _readAccessMode, /*out*/ref errorCode))
                    {
                        value = (T)Convert.ChangeType(localValue, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long localValue = 0;
                    if (_proxyCallback.ReadValue(/*out*/ref localValue, /*out*/ref unit, _readAccessMode, /*out*/ref errorCode))
                    {
                        value = (T)Convert.ChangeType(localValue, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong localValue = 0;
                    if (_proxyCallback.ReadValue(/*out*/ref localValue, /*out*/ref unit, _readAccessMode, /*out*/ref errorCode))
                    {
                        value = (T)Convert.ChangeType(localValue, typeof(T));
                        result = true;
                    }
                }
             LoggingGetValue("GetValue", _readAccessMode);
          }
            return result;
        }

        /// <summary>
        /// Writes by choosing the callback overload that matches T, so Convert.ChangeType here is
        /// an identity conversion (for example, a double 2.5 is written as 2.5). Every write uses
        /// WriteAccessMode.Online. Any other T skips the write and returns false.
        /// </summary>
        public bool SetValue<T>(T value)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double localValue = (double) Convert.ChangeType(value, typeof(double));
                    if (_proxyCallback.WriteValue(localValue, WriteAccessMode.Online, /*out*/ref errorCode))
                    {
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long localValue = (long)Convert.ChangeType(value, typeof(long));
                    if (_proxyCallback.WriteValue(localValue, WriteAccessMode.Online, /*out*/ref errorCode))
                    {
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong localValue = (ulong)Convert.ChangeType(value, typeof(ulong));
                    if (_proxyCallback.WriteValue(localValue, WriteAccessMode.Online, /*out*/ref errorCode))                    
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        public bool GetValueDescription(String value, ref string description)
        {
            return true;
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            return true;
        }

        /// <summary>
        /// Sends the text unchanged to the callback, which decides how to interpret it. The result
        /// depends only on the callback.
        /// </summary>
        public bool SetValue(string value)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.WriteValue(value, WriteAccessMode.Online, /*out*/ref errorCode);
            }
            return result;
        }

        /// <summary>
        /// Default values come from the parameter entry rather than the device, so this works
        /// without a callback but returns false without an entry.
        /// </summary>
        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            bool result = false;
            if (_parameterEntry != null)
            {
                result = _parameterEntry.GetDefaultValue(ref value, ref unit, format);
            }
            return result;
        }

        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            bool result = false;
            if (_parameterEntry != null)
            {
                result = _parameterEntry.GetDefaultValue(/*out*/ref value, /*out*/ref unit);
            }
            return result;
        }

        /// <summary>
        /// Needs both the entry and the callback. It reads the entry's default as a double and
        /// writes it through the double overload. For example, a default of 10 becomes
        /// WriteValue(10.0, Online). If the entry cannot supply a default, nothing is written and
        /// the method returns false.
        /// </summary>
        public bool SetDefaultValue()
        {
            bool result = false;
            double defaultValue = 0;
            string unit = "";
            uint errorCode = 0;

            if (_parameterEntry != null)
            {
                if (_proxyCallback != null)
                {
                    if (_parameterEntry.GetDefaultValue(/*out*/ref defaultValue, /*out*/ref unit))
                    {
                        result = _proxyCallback.WriteValue(defaultValue, WriteAccessMode.Online, /*out*/ref errorCode);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Supports only long and ulong; a double or other T returns false without calling the
        /// callback.
        /// </summary>
        public bool GetRawValue<T>(ref T value)
        {
            bool result = false;
            uint errorCode = 0;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(long))
                {
                    long localValue = 0;
                    if (_proxyCallback.ReadRawValue(/*out*/ref localValue, _readAccessMode, /*out*/ref errorCode))
                    {
                        value = (T)Convert.ChangeType(localValue, typeof(T));
                        result = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong localValue = 0;
                    if (_proxyCallback.ReadRawValue(/*out*/ref localValue, _readAccessMode, /*out*/ref errorCode))
                    {
                        value = (T)Convert.ChangeType(localValue, typeof(T));
                        result = true;
                    }
                }
             }
            return result;
        }

        /// <summary>
        /// Raised by OnChanged, which UpdateValue calls for each incoming value notification.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        /// <summary>
        /// Stores the reference as given, including null, and always returns true. Replacing the
        /// entry does not remove struct-member wrappers built from the earlier entry.
        /// </summary>
        public bool InitParameterEntry(ParameterEntryProxy parameterEntry)
        {
            _parameterEntry = parameterEntry;
            return true;
        }

        /// <summary>
        /// Compares by the entry's index and subindex through the callback. It returns false for a
        /// null entry or when no callback is set.
        /// </summary>
        public bool IsEqual(ParameterEntryProxy parameterEntry)
        {
            bool result = false;
            if (parameterEntry != null)
            {
                result = IsEqual(parameterEntry.Index, parameterEntry.SubIndex);
            }
            return result;
        }

        /// <summary>
        /// The comparison is decided by the callback, so without one even identical index and
        /// subindex values give false.
        /// </summary>
        public bool IsEqual(ushort index, byte subIndex)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.IsEqual(index, subIndex);
            }
            return result;
        }

        /// <summary>
        /// Raises this parameter's Changed event first, then calls OnChanged on each connected
        /// struct member in connection order. It always returns true.
        /// </summary>
        public bool UpdateValue(Byte[] value, double multiplier, double offset, string unit)
        {
            OnChanged();
            if (_connectedStructVariableList != null)
            {
                foreach (ViewConnectedStructVariableProxy structVariable in _connectedStructVariableList)
                {
                    structVariable.OnChanged();
                }
            }
            return true;
        }

        /// <summary>
        /// Raises RangeChanged only for the whole parameter. Member-level range notices go through
        /// UpdateStructRange instead.
        /// </summary>
        public bool UpdateRange()
        {
            OnRangeChanged();
            return true;
        }

        /// <summary>
        /// Finds the member whose id is the parent UniqueId, an underscore and the given id. For
        /// example, parent "P1" and variable "Speed" match the member with id "P1_Speed". The loop
        /// stops at the first match, so if the same member was connected twice only the earlier
        /// wrapper is notified. It returns true even when no entry is set or nothing matches.
        /// </summary>
        public bool UpdateStructRange(String variableUniqueId)
        {
            if (_parameterEntry != null)
            {
                if (_connectedStructVariableList != null)
                {
                    foreach (ViewConnectedStructVariableProxy structVariable in _connectedStructVariableList)
                    {
                        if (structVariable.UniqueId == _parameterEntry.UniqueId + "_" + variableUniqueId)
                        {
                            structVariable.OnRangeChanged();
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks IsAutoUpdateSupported before contacting the callback, so a struct parameter
        /// returns false without any call. The priority is forwarded as given and is not stored in
        /// the Priority property here.
        /// </summary>
        public bool StartAutoUpdate(uint priority)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                if (IsAutoUpdateSupported)
                {
                    if (_proxyCallback.StartAutoUpdate(priority))
                    {
                        _autoUpdateRunning = true;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Calls the callback whether or not auto-update is marked as running, and clears the flag
        /// only on success.
        /// </summary>
        public bool StopAutoUpdate()
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                if (_proxyCallback.StopAutoUpdate())
                {
                    _autoUpdateRunning = false;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Needs both the entry and the callback. It looks up the member in the entry by id and
        /// wraps it in a new proxy that refers back to this instance. Each successful call adds a
        /// fresh wrapper, so connecting the same id twice gives two list items. The out argument
        /// stays null on any failure.
        /// </summary>
        public bool ConnectStructVariable(String variableUniqueId, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            bool result = false;
            connectedStructVariable = null;
            if (_parameterEntry != null)
            {
                if (_proxyCallback != null)
                {
                    ParameterStructVariableProxy structVariable;
                    structVariable = _parameterEntry.GetStructVariable(variableUniqueId);
                    if (structVariable != null)
                    {
                        connectedStructVariable = new ViewConnectedStructVariableProxy(_parameterEntry, structVariable, this);
                        _connectedStructVariableList.Add(connectedStructVariable);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Removes one wrapper using List.Remove, which takes out the first item equal to the
        /// argument. Even though only the local list changes, the method returns false when no
        /// callback is set.
        /// </summary>
        public bool DisconnectStructVariable(ViewConnectedStructVariableProxy connectedStructVariable)
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                if (_connectedStructVariableList != null)
                {
                    if (connectedStructVariable != null)
                    {
                        if (_connectedStructVariableList.Remove(connectedStructVariable))
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Empties the list and returns true whenever a callback is set, including when the list
        /// was already empty. The wrappers themselves are only dropped from the list.
        /// </summary>
        public bool DisconnectAllStructVariable()
        {
            bool result = false;
            if (_proxyCallback != null)
            {
                if (_connectedStructVariableList != null)
                {
                    _connectedStructVariableList.Clear();
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so an unsubscribe between the
        /// check and the call cannot lead to invoking null. The sender is this proxy, while the
        /// event payload is the parameter entry, which may be null.
        /// </summary>
        public virtual void OnChanged()
        {
            EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;
            if (handler != null)
            {
                handler(this, new GenericEventArgs<IParameterModel>(_parameterEntry));
            }
        }

        /// <summary>
        /// Uses the same local-copy pattern and payload as OnChanged, for range changes.
        /// UpdateRange is its caller in this class.
        /// </summary>
        public virtual void OnRangeChanged()
        {
            EventHandler<GenericEventArgs<IParameterModel>> handler = RangeChanged;
            if (handler != null)
            {
                handler(this, new GenericEventArgs<IParameterModel>(_parameterEntry));
            }
        }

        protected void LoggingGetValue(String msg, ReadAccessMode accessMode)
        {
        }
    }
}
