/*
 * Presents one bit-field variable of a structured parameter entry through IParameterModel by
 * forwarding every query and change to the entry's callback, keyed by the variable's UniqueId. The
 * callback is fixed at construction and may be null; each member then returns its default (empty
 * string, 0, Unknown, false or null) without calling anything. Generic members switch on
 * typeof(T), call the matching callback overload and cast through object to move between T and the
 * concrete type; any other T yields false and leaves the caller's arguments untouched. Changed and
 * RangeChanged fire only when OnChanged and OnRangeChanged are attached to the entry's struct
 * events, which they filter down to this variable's id.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary
{
    /// <summary>
    /// One variable (bit field) of a struct parameter entry, seen as a parameter of its own. Its
    /// data comes from the struct members of the entry's callback, addressed by the variable's
    /// UniqueId; what a variable has no struct member for (index, subindex, access, flags, decimal
    /// places) is the entry's. Only double, long and ulong are handled by the generic members.
    /// </summary>
    public class ParameterStructVariableProxy : IParameterModel
    {
        #region fields

        /// <summary>
        /// Key handed to every Struct* callback call and compared against the id carried by
        /// incoming change events; it is never checked for null or empty here.
        /// </summary>
        private readonly string _uniqueId;

        /// <summary>
        /// Readonly, so the binding cannot be reset or replaced after construction; every member
        /// guards against it being null instead of the constructor rejecting it.
        /// </summary>
        private readonly IParameterEntryProxyCallback _proxyCallback;

        #endregion

        #region constructors

        /// <summary>
        /// Neither argument is validated; a null callback produces a proxy whose reads return
        /// defaults and whose writes report false.
        /// </summary>
        public ParameterStructVariableProxy(string uniqueId, IParameterEntryProxyCallback proxyCallback)
        {
            _uniqueId = uniqueId;
            _proxyCallback = proxyCallback;
        }

        #endregion

        #region IParameterModel implementation

        #region properties

        public string UniqueId
        {
            get { return _uniqueId; }
        }

        /// <summary>
        /// The name is looked up per variable through the id, unlike Index or AccessType, which
        /// every variable of the same entry reports identically.
        /// </summary>
        public string Label
        {
            get
            {
                string value = String.Empty;
                if (_proxyCallback != null)
                {
                    value = _proxyCallback.GetStructName(_uniqueId);
                }
                return value;
            }
        }

        /// <summary>
        /// GetIndex takes no id, so every variable proxy bound to one callback returns the same
        /// index; 0 is also what an unbound proxy returns.
        /// </summary>
        public ushort Index
        {
            get
            {
                ushort value = 0;
                if (_proxyCallback != null)
                {
                    value = _proxyCallback.GetIndex();
                }
                return value;
            }
        }

        public byte SubIndex
        {
            get
            {
                byte value = 0;
                if (_proxyCallback != null)
                {
                    value = _proxyCallback.GetSubIndex();
                }
                return value;
            }
        }

        public AccessType AccessType
        {
            get
            {
                AccessType value = AccessType.Unknown;
                if (_proxyCallback != null)
                {
                    // The result goes into a temporary first so that anything the callback writes
                    // before reporting failure is discarded and Unknown is kept.
                    AccessType tmp = AccessType.Unknown;
                    if (_proxyCallback.GetAccessType(ref tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Same temporary-then-commit pattern as AccessType: the label is taken only when
        /// GetAccessTypeName returns true.
        /// </summary>
        public string AccessTypeLabel
        {
            get
            {
                string value = String.Empty;
                if (_proxyCallback != null)
                {
                    string tmp = String.Empty;
                    if (_proxyCallback.GetAccessTypeName(ref tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// The flag properties short-circuit on a null callback, so an unbound proxy reads as
        /// neither writable, readable, supported, persistent nor visible.
        /// </summary>
        public bool IsWritable
        {
            get { return _proxyCallback != null && _proxyCallback.IsWritable(); }
        }

        public bool IsReadable
        {
            get { return _proxyCallback != null && _proxyCallback.IsReadable(); }
        }

        public bool IsSupported
        {
            get { return _proxyCallback != null && _proxyCallback.IsSupported(); }
        }

        public bool IsPersistent
        {
            get { return _proxyCallback != null && _proxyCallback.IsPersistent(); }
        }

        public bool IsVisible
        {
            get { return _proxyCallback != null && _proxyCallback.IsVisible(); }
        }

        /// <summary>
        /// The user level string is passed through unchanged; with no callback every level is
        /// reported unavailable.
        /// </summary>
        public bool IsUserLevelAvailable(string userLevel)
        {
            return _proxyCallback != null && _proxyCallback.IsUserLevelAvailable(userLevel);
        }

        public DataType DataType
        {
            get
            {
                // The default is the enum's zero value, which is also what a failed
                // GetStructDataType lookup leaves; callers cannot tell the two apart from the
                // result alone.
                DataType value = 0;
                if (_proxyCallback != null)
                {
                    DataType tmp = 0;
                    if (_proxyCallback.GetStructDataType(_uniqueId, ref tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        public string DataTypeLabel
        {
            get
            {
                string value = String.Empty;
                if (_proxyCallback != null)
                {
                    string tmp = String.Empty;
                    // Per-variable lookup by id; on failure the label stays empty rather than
                    // taking a partial result.
                    if (_proxyCallback.GetStructDataTypeName(_uniqueId, ref tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        public uint SizeInBytes
        {
            // Returns 0 when unbound, which cannot be distinguished from a member whose callback
            // genuinely reports size 0.
            get { return _proxyCallback != null ? _proxyCallback.GetStructSizeInBytes(_uniqueId) : 0; }
        }

        public uint OffsetInBits
        {
            // An unbound proxy and a variable that starts at bit 0 both read 0 here, so a 0 offset
            // alone does not prove the proxy is bound.
            get { return _proxyCallback != null ? _proxyCallback.GetStructOffsetInBits(_uniqueId) : 0; }
        }

        public uint SizeInBits
        {
            get { return _proxyCallback != null ? _proxyCallback.GetStructSizeInBits(_uniqueId) : 0; }
        }

        /// <summary>
        /// Returned as given by GetStructBitInfo; no formatting is applied here.
        /// </summary>
        public string BitInfo
        {
            get
            {
                string value = String.Empty;
                if (_proxyCallback != null)
                {
                    value = _proxyCallback.GetStructBitInfo(_uniqueId);
                }
                return value;
            }
        }

        /// <summary>
        /// Unknown while unbound or when the lookup fails.
        /// </summary>
        public ValueFormat DefaultValueFormat
        {
            get
            {
                ValueFormat value = ValueFormat.Unknown;
                if (_proxyCallback != null)
                {
                    ValueFormat tmp = ValueFormat.Unknown;
                    if (_proxyCallback.GetDefaultStructValueFormat(_uniqueId, ref tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Comes from the entry through GetDecimalPlaces without the id, so all variables of one
        /// entry share it; 0 when unbound or on failure.
        /// </summary>
        public uint DecimalPlaces
        {
            get
            {
                uint value = 0;
                if (_proxyCallback != null)
                {
                    uint tmp = 0;
                    if (_proxyCallback.GetDecimalPlaces(ref tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Null, as for ParameterEntryProxy, when unbound or when the callback reports failure.
        /// </summary>
        public ParameterSpinnerMode SpinnerMode
        {
            get
            {
                ParameterSpinnerMode value = null;
                if (_proxyCallback != null)
                {
                    // A fresh object is created on each read and handed to the callback to fill
                    // in, so callers never share or mutate a cached instance.
                    ParameterSpinnerMode tmp = new ParameterSpinnerMode();
                    if (_proxyCallback.GetSpinnerMode(_uniqueId, tmp))
                    {
                        value = tmp;
                    }
                }
                return value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Only double, long and ulong reach the callback; for int, float or any other T nothing is
        /// called and false is returned with minValue and maxValue unchanged.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            bool valueReady = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // The temporaries start at 0 because ref arguments must be definitely
                    // assigned; the caller's variables are written only after the callback
                    // succeeds.
                    double tmpMinValue = 0;
                    double tmpMaxValue = 0;
                    if (_proxyCallback.GetStructRange(_uniqueId, ref tmpMinValue, ref tmpMaxValue))
                    {
                        // Casting through object boxes the double and then unboxes it as T, which
                        // succeeds because the branch already proved T is double.
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long tmpMinValue = 0;
                    long tmpMaxValue = 0;
                    if (_proxyCallback.GetStructRange(_uniqueId, ref tmpMinValue, ref tmpMaxValue))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong tmpMinValue = 0;
                    ulong tmpMaxValue = 0;
                    if (_proxyCallback.GetStructRange(_uniqueId, ref tmpMinValue, ref tmpMaxValue))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;
                        valueReady = true;
                    }
                }
            }

            return valueReady;
        }

        /// <summary>
        /// Unlike the bounds, the message strings are passed straight to the callback rather than
        /// through temporaries, so they are not protected by the success check.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            bool valueReady = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double tmpMinValue = 0;
                    double tmpMaxValue = 0;
                    if (_proxyCallback.GetStructRange(_uniqueId, ref tmpMinValue, ref tmpMaxValue, ref minMessage, ref maxMessage))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long tmpMinValue = 0;
                    long tmpMaxValue = 0;
                    if (_proxyCallback.GetStructRange(_uniqueId, ref tmpMinValue, ref tmpMaxValue, ref minMessage, ref maxMessage))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong tmpMinValue = 0;
                    ulong tmpMaxValue = 0;
                    if (_proxyCallback.GetStructRange(_uniqueId, ref tmpMinValue, ref tmpMaxValue, ref minMessage, ref maxMessage))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;
                        valueReady = true;
                    }
                }
            }

            return valueReady;
        }

        /// <summary>
        /// string, double, long and ulong lists are supported; the callback may replace the list.
        /// </summary>
        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            // On success the caller's reference is replaced by the list created in the branch; the
            // list passed in is not filled, and on failure or an unsupported T it is left as it
            // was.
            bool valueReady = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(string))
                {
                    List<string> tmp = new List<string>();
                    if (_proxyCallback.GetStructEnumRange(_uniqueId, ref tmp))
                    {
                        // The cast through object is valid only because typeof(T) ==
                        // typeof(string) was checked, making List<T> and List<string> the same
                        // type.
                        enumRange = (List<T>)(object)tmp;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(double))
                {
                    List<double> tmp = new List<double>();
                    if (_proxyCallback.GetStructEnumRange(_uniqueId, ref tmp))
                    {
                        enumRange = (List<T>)(object)tmp;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    List<long> tmp = new List<long>();
                    if (_proxyCallback.GetStructEnumRange(_uniqueId, ref tmp))
                    {
                        enumRange = (List<T>)(object)tmp;
                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    List<ulong> tmp = new List<ulong>();
                    if (_proxyCallback.GetStructEnumRange(_uniqueId, ref tmp))
                    {
                        enumRange = (List<T>)(object)tmp;
                        valueReady = true;
                    }
                }
            }

            return valueReady;
        }

        /// <summary>
        /// A struct variable has no byte form of its own, so this always returns false.
        /// </summary>
        public bool GetValue(ref byte[] value)
        {
            return false;
        }

        /// <summary>
        /// The format selects how the callback renders the value; value and unit are passed by ref
        /// directly, so they are not guarded by the return value.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            return _proxyCallback != null && _proxyCallback.GetStructValue(_uniqueId, ref value, ref unit, format);
        }

        /// <summary>
        /// The value is written only on success.
        /// </summary>
        public bool GetValue<T>(ref T value, ref string unit)
        {
            // Unit is passed through directly while the value goes through a temporary, so only
            // the value is protected from being overwritten on failure.
            bool getValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double tmpValue = 0;
                    if (_proxyCallback.GetStructValue(_uniqueId, ref tmpValue, ref unit))
                    {
                        // Example: GetValue<long> with the callback yielding 5 boxes 5L and
                        // unboxes it as T, which is long; calling GetValue<int> never reaches this
                        // code and returns false.
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long tmpValue = 0;
                    if (_proxyCallback.GetStructValue(_uniqueId, ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong tmpValue = 0;
                    if (_proxyCallback.GetStructValue(_uniqueId, ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
            }

            return getValue;
        }

        /// <summary>
        /// The string form is handed to the callback for parsing and conversion; no validation
        /// happens here.
        /// </summary>
        public bool SetValue(string value)
        {
            return _proxyCallback != null && _proxyCallback.SetStructValue(_uniqueId, value);
        }

        /// <summary>
        /// No Changed event is raised here; notifications arrive only through OnChanged when the
        /// entry reports this id.
        /// </summary>
        public bool SetValue<T>(T value)
        {
            bool setValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // Unboxing value as double is valid only inside this branch; the same cast for
                    // another T would throw InvalidCastException.
                    setValue = _proxyCallback.SetStructValue(_uniqueId, (double)(object)value);
                }
                else if (typeof(T) == typeof(long))
                {
                    setValue = _proxyCallback.SetStructValue(_uniqueId, (long)(object)value);
                }
                else if (typeof(T) == typeof(ulong))
                {
                    setValue = _proxyCallback.SetStructValue(_uniqueId, (ulong)(object)value);
                }
            }

            return setValue;
        }

        public bool GetValueDescription(string value, ref string description)
        {
            return _proxyCallback != null && _proxyCallback.GetStructValueDescription(_uniqueId, value, ref description);
        }

        /// <summary>
        /// Same typeof dispatch as SetValue&lt;T&gt;; an unsupported T returns false without
        /// touching description.
        /// </summary>
        public bool GetValueDescription<T>(T value, ref string description)
        {
            bool getDescription = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    getDescription = _proxyCallback.GetStructValueDescription(_uniqueId, (double)(object)value, ref description);
                }
                else if (typeof(T) == typeof(long))
                {
                    getDescription = _proxyCallback.GetStructValueDescription(_uniqueId, (long)(object)value, ref description);
                }
                else if (typeof(T) == typeof(ulong))
                {
                    getDescription = _proxyCallback.GetStructValueDescription(_uniqueId, (ulong)(object)value, ref description);
                }
            }

            return getDescription;
        }

        /// <summary>
        /// Reads the default rather than the current value, in the requested format, with value and
        /// unit passed straight to the callback.
        /// </summary>
        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            return _proxyCallback != null && _proxyCallback.GetDefaultStructValue(_uniqueId, ref value, ref unit, format);
        }

        /// <summary>
        /// Mirrors GetValue&lt;T&gt; but asks for the default value; on failure value keeps what
        /// the caller passed in.
        /// </summary>
        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            bool getValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double tmpValue = 0;
                    if (_proxyCallback.GetDefaultStructValue(_uniqueId, ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long tmpValue = 0;
                    if (_proxyCallback.GetDefaultStructValue(_uniqueId, ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong tmpValue = 0;
                    if (_proxyCallback.GetDefaultStructValue(_uniqueId, ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
            }

            return getValue;
        }

        /// <summary>
        /// Resets this single variable to its default through its id; other variables of the entry
        /// are not named in the call.
        /// </summary>
        public bool SetDefaultValue()
        {
            return _proxyCallback != null && _proxyCallback.SetDefaultStructValue(_uniqueId);
        }

        /// <summary>
        /// The raw value of a bit field is its integer value, so only long and ulong are handled.
        /// </summary>
        public bool GetRawValue<T>(ref T value)
        {
            // The unit is needed only to satisfy GetValue's signature and is thrown away.
            string unit = String.Empty;
            bool getValue = false;

            // double is excluded here even though GetValue<T> supports it, so GetRawValue<double>
            // returns false without calling the callback.
            if (typeof(T) == typeof(long) || typeof(T) == typeof(ulong))
            {
                getValue = GetValue(ref value, ref unit);
            }

            return getValue;
        }

        #endregion

        #endregion

        #region events

        /// <summary>
        /// Raised only from OnChanged, and only for this variable's id, with this proxy as both
        /// sender and event payload.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        /// <summary>
        /// Raised only from OnRangeChanged, signalling that GetRange or GetEnumRange may now give
        /// different results.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        /// <summary>
        /// Handler for the entry's StructVariableChanged: raises Changed only for this variable's
        /// id.
        /// </summary>
        public virtual void OnChanged(object sender, GenericEventArgs<string> e)
        {
            // A null argument is ignored; the id comparison is an exact, case-sensitive string
            // match.
            if (e != null && e.Parameter == _uniqueId)
            {
                // Copying the delegate to a local first keeps the null check and the call
                // consistent if a handler unsubscribes in between.
                EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;

                if (handler != null) handler(this, new GenericEventArgs<IParameterModel>(this));
            }
        }

        /// <summary>
        /// Handler for the entry's StructRangeChanged: raises RangeChanged only for this variable's
        /// id.
        /// </summary>
        public virtual void OnRangeChanged(object sender, GenericEventArgs<string> e)
        {
            // Same filter as OnChanged: events for other variables of the entry, or a null
            // argument, are ignored.
            if (e != null && e.Parameter == _uniqueId)
            {
                EventHandler<GenericEventArgs<IParameterModel>> handler = RangeChanged;

                if (handler != null) handler(this, new GenericEventArgs<IParameterModel>(this));
            }
        }

        #endregion
    }
}
