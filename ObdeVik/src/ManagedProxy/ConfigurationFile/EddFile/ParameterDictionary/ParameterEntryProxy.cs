/*
 * Wraps one parameter-dictionary entry for managed code by forwarding its properties and queries
 * to an IParameterEntryProxyCallback. That callback is bound with InitCallbackInterface, which
 * also binds the base class, and is dropped with ResetCallbackInterface. Generic reads and writes
 * branch on typeof(T) to the callback overload for a concrete type and box through object to
 * convert between T and that type. Structure variables are handed out as
 * ParameterStructVariableProxy objects, cached per unique id and subscribed to this entry's
 * StructVariableChanged and StructRangeChanged events, so OnStructVariableChanged and
 * OnStructRangeChanged reach them. Changed and RangeChanged are raised only through
 * OnParameterChanged and OnRangeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary
{
    /// <summary>
    /// Managed view of one parameter entry whose data all comes from a native callback. Every
    /// member falls back to a neutral value (0, empty string, false, null, Unknown or Default)
    /// while no typed callback is bound, so a missing callback never throws here.
    /// </summary>
    public class ParameterEntryProxy : ParameterEntryBaseProxy, IParameterModel, IInteropCallbackInit
    {
        #region proxy callback

        /// <summary>
        /// Typed callback that every property reads through; null when unbound, after a reset, or
        /// when the bound callback does not implement IParameterEntryProxyCallback.
        /// </summary>
        private IParameterEntryProxyCallback _proxyCallback;

        /// <summary>
        /// Cache of structure-variable proxies keyed by unique id; it belongs to the callback
        /// recorded in _structVariablesCallback and is rebuilt when that callback changes.
        /// </summary>
        private readonly Dictionary<string, ParameterStructVariableProxy> _structVariableProxies = new Dictionary<string, ParameterStructVariableProxy>();

        /// <summary>
        /// Records which callback the cache was filled from, so StructVariables can tell by
        /// reference comparison when a different callback has been bound.
        /// </summary>
        private IParameterEntryProxyCallback _structVariablesCallback;

        #endregion

        #region constructors

        public ParameterEntryProxy()
        {
        }

        /// <summary>
        /// The copy shares the same callback object for both the base and the typed field, so it
        /// reads the same native data. The struct-variable cache and event subscribers are not
        /// copied, so the clone starts with neither.
        /// </summary>
        private ParameterEntryProxy(ParameterEntryProxy parameterEntryProxy)
        {
            if (parameterEntryProxy != null)
            {
                // Calls the base method directly rather than the override, which is why the typed
                // field is assigned separately on the next line.
                base.InitCallbackInterface(parameterEntryProxy._proxyCallback as IInteropCallback);
                _proxyCallback = parameterEntryProxy._proxyCallback;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Goes through the private copy constructor, so the clone views the same entry rather than
        /// a snapshot of its values.
        /// </summary>
        public override object Clone()
        {
            return new ParameterEntryProxy(this);
        }

        /// <summary>
        /// A null argument returns false and leaves any earlier binding in place. Any non-null
        /// argument returns true, even when the cast fails and the typed field ends up null.
        /// </summary>
        public override bool InitCallbackInterface(IInteropCallback callback)
        {
            bool initSuccess = false;

            // init proxy callback
            IParameterEntryProxyCallback proxyCallback = callback as IParameterEntryProxyCallback;

            if (callback != null)
            {
                // The base receives the untyped callback first, before the typed field is set.
                base.InitCallbackInterface(callback);

                _proxyCallback = proxyCallback;

                initSuccess = true;
            }

            return initSuccess;
        }

        /// <summary>
        /// Clears only the typed field; the base binding is not reset here. The struct-variable
        /// cache survives, so rebinding the same callback object reuses it.
        /// </summary>
        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        #endregion

        #region IParameterModel implementation

        #region properties

        public byte SubIndex
        {
            get
            {
                // create variable
                byte value = 0;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetSubIndex();
                }

                return value;
            }
        }

        /// <summary>
        /// Zero is the enum's zero value; it is returned both when unbound and when the callback
        /// reports failure.
        /// </summary>
        public DataType DataType
        {
            get
            {
                // create variable
                DataType value = 0;

                if (_proxyCallback != null)
                {
                    // create variable
                    DataType tmp = 0;

                    // get value
                    if (_proxyCallback.GetDataType(ref tmp))
                    {
                        // The temporary is copied out only on success, so a value the callback
                        // writes before failing is discarded.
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
                // create variable
                string value = String.Empty;

                if (_proxyCallback != null)
                {
                    // create variable
                    string tmp = String.Empty;

                    // get value
                    if (_proxyCallback.GetDataTypeName(ref tmp))
                    {
                        value = tmp;
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// Straight pass-through; 0 when unbound, the same as a genuine size of zero.
        /// </summary>
        public uint SizeInBytes
        {
            get
            {
                // create variable
                uint value = 0;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetSizeInBytes();
                }

                return value;
            }
        }

        public uint SizeInBits
        {
            get
            {
                // create variable
                uint value = 0;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetSizeInBits();
                }

                return value;
            }
        }

        public string BitInfo
        {
            get
            {
                // create variable
                string value = String.Empty;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.GetBitInfo();
                }

                return value;
            }
        }

        /// <summary>
        /// Unknown covers both the unbound case and a failed lookup.
        /// </summary>
        public AccessType AccessType
        {
            get
            {
                // create variable
                AccessType value = AccessType.Unknown;

                if (_proxyCallback != null)
                {
                    // create variable
                    AccessType tmp = AccessType.Unknown;

                    // get value
                    if (_proxyCallback.GetAccessType(ref tmp))
                    {
                        value = tmp;
                    }
                }

                return value;
            }
        }

        public string AccessTypeLabel
        {
            get
            {
                // create variable
                string value = String.Empty;

                if (_proxyCallback != null)
                {
                    // create variable
                    string tmp = String.Empty;

                    // get value
                    if (_proxyCallback.GetAccessTypeName(ref tmp))
                    {
                        value = tmp;
                    }
                }

                return value;
            }
        }

        public bool IsWritable
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsWritable();
                }

                return value;
            }
        }

        public bool IsReadable
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsReadable();
                }

                return value;
            }
        }

        public bool IsVisible
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsVisible();
                }

                return value;
            }
        }

        public bool IsPersistent
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsPersistent();
                }

                return value;
            }
        }

        public bool IsDebugOnly
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsDebugOnly();
                }

                return value;
            }
        }

        public bool IsSupported
        {
            get
            {
                // create variable
                bool value = false;

                if (_proxyCallback != null)
                {
                    // get value
                    value = _proxyCallback.IsSupported();
                }

                return value;
            }
        }

        /// <summary>
        /// userLevel is passed on unchecked; the result is false when no callback is bound.
        /// </summary>
        public bool IsUserLevelAvailable(string userLevel)
        {
            // create variable
            bool isInUserLevel = false;

            if (_proxyCallback != null)
            {
                isInUserLevel = _proxyCallback.IsUserLevelAvailable(userLevel);
            }

            return isInUserLevel;
        }

        /// <summary>
        /// Null signals both unbound and failure. The callback fills a fresh instance, so each read
        /// returns a new object.
        /// </summary>
        public ParameterSpinnerMode SpinnerMode
        {
            get
            {
                // create variable
                ParameterSpinnerMode value = null;

                if (_proxyCallback != null)
                {
                    // create variable
                    ParameterSpinnerMode tmp = new ParameterSpinnerMode();

                    // get value
                    if (_proxyCallback.GetSpinnerMode(tmp))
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
        /// Only double, long and ulong are handled; any other T returns false without calling the
        /// callback. For example, with T = long and a callback reporting 0..100, minValue = 0,
        /// maxValue = 100 and the result is true. On failure the caller's refs keep their old
        /// values.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            // create variable
            bool valueReady = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // create variable
                    double tmpMinValue = 0;
                    double tmpMaxValue = 0;

                    // get values
                    if (_proxyCallback.GetRange(ref tmpMinValue, ref tmpMaxValue))
                    {
                        // Boxing through object lets the concrete double convert back to T; the
                        // typeof check above guarantees that the unboxing matches.
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    // create variable
                    long tmpMinValue = 0;
                    long tmpMaxValue = 0;

                    // get values
                    if (_proxyCallback.GetRange(ref tmpMinValue, ref tmpMaxValue))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    // create variable
                    ulong tmpMinValue = 0;
                    ulong tmpMaxValue = 0;

                    // get values
                    if (_proxyCallback.GetRange(ref tmpMinValue, ref tmpMaxValue))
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
        /// The values go through temporaries and are copied out only on success, but the two
        /// message strings are passed straight to the callback by reference.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            // create variable
            bool valueReady = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // create variable
                    double tmpMinValue = 0;
                    double tmpMaxValue = 0;

                    // get values
                    if (_proxyCallback.GetRange(ref tmpMinValue, ref tmpMaxValue, ref minMessage, ref maxMessage))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    // create variable
                    long tmpMinValue = 0;
                    long tmpMaxValue = 0;

                    // get values
                    if (_proxyCallback.GetRange(ref tmpMinValue, ref tmpMaxValue, ref minMessage, ref maxMessage))
                    {
                        minValue = (T)(object)tmpMinValue;
                        maxValue = (T)(object)tmpMaxValue;

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    // create variable
                    ulong tmpMinValue = 0;
                    ulong tmpMaxValue = 0;

                    // get values
                    if (_proxyCallback.GetRange(ref tmpMinValue, ref tmpMaxValue, ref minMessage, ref maxMessage))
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
        /// Appends to the caller's list without clearing it, so repeated calls accumulate entries.
        /// enumRange must be non-null when the callback succeeds, or AddRange throws. Supported
        /// element types are string, double, long and ulong.
        /// </summary>
        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            // create variable
            bool valueReady = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(string))
                {
                    // create variable
                    List<string> tmp = new List<string>();

                    // get values
                    if (_proxyCallback.GetEnumRange(ref tmp))
                    {
                        // The explicit Select<string, T> type arguments behave the same as the
                        // inferred form used in the other branches.
                        enumRange.AddRange(tmp.Select<string, T>(d => (T)(object)d));

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(double))
                {
                    // create variable
                    List<double> tmp = new List<double>();

                    // get values
                    if (_proxyCallback.GetEnumRange(ref tmp))
                    {
                        enumRange.AddRange(tmp.Select(d => (T)(object)d));

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    // create variable
                    List<long> tmp = new List<long>();

                    // get values
                    if (_proxyCallback.GetEnumRange(ref tmp))
                    {
                        enumRange.AddRange(tmp.Select(d => (T)(object)d));

                        valueReady = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    // create variable
                    List<ulong> tmp = new List<ulong>();

                    // get values
                    if (_proxyCallback.GetEnumRange(ref tmp))
                    {
                        enumRange.AddRange(tmp.Select(d => (T)(object)d));

                        valueReady = true;
                    }
                }
            }

            return valueReady;
        }

        #endregion

        #endregion

        #region IParameterValueFormat implementation

        #region properties

        /// <summary>
        /// Default is returned when unbound or when the lookup fails.
        /// </summary>
        public ValueFormat DefaultValueFormat
        {
            get
            {
                // create variable
                ValueFormat format = ValueFormat.Default;

                if (_proxyCallback != null)
                {
                    // create variable
                    ValueFormat tmp = ValueFormat.Default;

                    // get values
                    if (_proxyCallback.GetDefaultValueFormat(ref tmp))
                    {
                        format = tmp;
                    }
                }

                return format;
            }
        }

        /// <summary>
        /// 0 is returned when unbound or when the lookup fails, so callers cannot tell those cases
        /// from a real value of zero.
        /// </summary>
        public uint DecimalPlaces
        {
            get
            {
                // create variable
                uint decimalPlaces = 0;

                if (_proxyCallback != null)
                {
                    // create variable
                    uint tmpDecimalPlaces = 0;

                    // get values
                    if (_proxyCallback.GetDecimalPlaces(ref tmpDecimalPlaces))
                    {
                        decimalPlaces = tmpDecimalPlaces;
                    }
                }

                return decimalPlaces;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The array reference goes straight to the callback, which may replace it.
        /// </summary>
        public bool GetValue(ref byte[] value)
        {
            // create variable
            bool getValue = false;

            if (_proxyCallback != null)
            {
                // get value
                getValue = _proxyCallback.GetValue(ref value);
            }

            return getValue;
        }

        /// <summary>
        /// value and unit go to the callback by reference, and format selects how the value is
        /// rendered as text.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            // create variable
            bool getValue = false;

            if (_proxyCallback != null)
            {
                // get value
                getValue = _proxyCallback.GetValue(ref value, ref unit, format);
            }

            return getValue;
        }

        /// <summary>
        /// value changes only on a successful read of a supported type (double, long, ulong); unit
        /// is handed to the callback directly in every branch.
        /// </summary>
        public bool GetValue<T>(ref T value, ref string unit)
        {
            // create variable
            bool getValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // create variable
                    double tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetValue(ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    // create variable
                    long tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetValue(ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    // create variable
                    ulong tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetValue(ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
            }

            return getValue;
        }

        /// <summary>
        /// The overload is picked by T itself, not by what the value could convert to. SetValue(5)
        /// infers T = int and returns false without calling the callback, while SetValue(5L)
        /// reaches the long branch.
        /// </summary>
        public bool SetValue<T>(T value)
        {
            // create variable
            bool setValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // create variable
                    double tmpValue = (double)(object)value;

                    // set value
                    if (_proxyCallback.SetValue(tmpValue))
                    {
                        setValue = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    // create variable
                    long tmpValue = (long)(object)value;

                    // set value
                    if (_proxyCallback.SetValue(tmpValue))
                    {
                        setValue = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    // create variable
                    ulong tmpValue = (ulong)(object)value;

                    // set value
                    if (_proxyCallback.SetValue(tmpValue))
                    {
                        setValue = true;
                    }
                }
            }

            return setValue;
        }

        /// <summary>
        /// The string is forwarded as given; description is passed through by reference.
        /// </summary>
        public bool GetValueDescription(string value, ref string description)
        {
            // create variable
            bool getDescription = false;

            if (_proxyCallback != null)
            {
                // get description
                getDescription = _proxyCallback.GetValueDescription(value, ref description);
            }

            return getDescription;
        }

        /// <summary>
        /// description is overwritten only when the callback succeeds; unsupported T or no callback
        /// leaves it as passed in.
        /// </summary>
        public bool GetValueDescription<T>(T value, ref string description)
        {
            // create variable
            bool getDescription = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    // create temp variables
                    double tmpValue = (double)(object)value;
                    string tmpDescription = String.Empty;

                    // get value
                    if (_proxyCallback.GetValueDescription(tmpValue, ref tmpDescription))
                    {
                        description = tmpDescription;
                        getDescription = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    // create temp variables
                    long tmpValue = (long)(object)value;
                    string tmpDescription = String.Empty;

                    // get value
                    if (_proxyCallback.GetValueDescription(tmpValue, ref tmpDescription))
                    {
                        description = tmpDescription;
                        getDescription = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    // create temp variables
                    ulong tmpValue = (ulong)(object)value;
                    string tmpDescription = String.Empty;

                    // get value
                    if (_proxyCallback.GetValueDescription(tmpValue, ref tmpDescription))
                    {
                        description = tmpDescription;
                        getDescription = true;
                    }
                }
            }

            return getDescription;
        }

        /// <summary>
        /// For a string argument C# picks this non-generic overload over SetValue&lt;T&gt;, which
        /// would return false for string anyway.
        /// </summary>
        public bool SetValue(string value)
        {
            // create variable
            bool setValue = false;

            if (_proxyCallback != null)
            {
                // set value
                setValue = _proxyCallback.SetValue(value);
            }

            return setValue;
        }

        /// <summary>
        /// Text form of the default value; format selects how it is rendered, as in GetValue.
        /// </summary>
        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            // create variable
            bool getValue = false;

            if (_proxyCallback != null)
            {
                // get value
                getValue = _proxyCallback.GetDefaultValue(ref value, ref unit, format);
            }

            return getValue;
        }

        /// <summary>
        /// Same branching and failure rules as GetValue&lt;T&gt;, applied to the default value.
        /// </summary>
        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            // create variable
            bool getValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetDefaultValue(ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetDefaultValue(ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetDefaultValue(ref tmpValue, ref unit))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
            }

            return getValue;
        }

        /// <summary>
        /// Forwards the request; false when unbound.
        /// </summary>
        public bool SetDefaultValue()
        {
            // create variable
            bool setValue = false;

            if (_proxyCallback != null)
            {
                // set value
                setValue = _proxyCallback.SetDefaultValue();
            }

            return setValue;
        }

        /// <summary>
        /// Only long and ulong are handled here; T = double returns false, unlike the other typed
        /// getters.
        /// </summary>
        public bool GetRawValue<T>(ref T value)
        {
            // create variable
            bool getValue = false;

            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(long))
                {
                    long tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetRawValue(ref tmpValue))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong tmpValue = 0;

                    // get value
                    if (_proxyCallback.GetRawValue(ref tmpValue))
                    {
                        value = (T)(object)tmpValue;
                        getValue = true;
                    }
                }
            }

            return getValue;
        }

        #endregion

        #endregion

        #region StructVariable

        /// <summary>
        /// Each read asks the callback for the count and the ids, then reuses the proxy already
        /// built for an id or builds and subscribes a new one to StructVariableChanged and
        /// StructRangeChanged. Proxies built for an earlier callback are unsubscribed. Empty
        /// when unbound.
        /// </summary>
        public IEnumerable<ParameterStructVariableProxy> StructVariables
        {
            get
            {
                var list = new List<ParameterStructVariableProxy>();

                if (_proxyCallback != null)
                {
                    // Comparison is by reference. After a rebind to a different callback, the old
                    // proxies are unsubscribed and dropped so they no longer receive this entry's
                    // events.
                    if (_structVariablesCallback != _proxyCallback)
                    {
                        foreach (var oldProxy in _structVariableProxies.Values)
                        {
                            StructVariableChanged -= oldProxy.OnChanged;
                            StructRangeChanged -= oldProxy.OnRangeChanged;
                        }

                        _structVariableProxies.Clear();
                        _structVariablesCallback = _proxyCallback;
                    }

                    // The count is read once per access; the ids are then fetched by position from
                    // 0 to count - 1.
                    uint nbOf = _proxyCallback.GetNbOfStructVariables();

                    for (uint i = 0; i < nbOf; i++)
                    {
                        string uniqueId = _proxyCallback.GetStructVariableUniqueId(i);
                        ParameterStructVariableProxy proxy;
                        // Reusing the cached proxy keeps exactly one subscription per id; building
                        // a new one on every read would attach another handler each time. A null
                        // id would make TryGetValue throw ArgumentNullException.
                        if (!_structVariableProxies.TryGetValue(uniqueId, out proxy))
                        {
                            proxy = new ParameterStructVariableProxy(uniqueId, _proxyCallback);
                            StructVariableChanged += proxy.OnChanged;
                            StructRangeChanged += proxy.OnRangeChanged;
                            _structVariableProxies[uniqueId] = proxy;
                        }
                        // If the callback reports the same id twice, the same proxy appears twice
                        // in the result. Ids no longer reported stay cached and subscribed until
                        // the callback changes.
                        list.Add(proxy);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Re-reads StructVariables, so each lookup queries the callback again and may create and
        /// subscribe proxies. Returns null when no id matches exactly or no callback is bound.
        /// </summary>
        public ParameterStructVariableProxy GetStructVariable(string variableUniqueId)
        {
            return StructVariables.FirstOrDefault(proxy => proxy.UniqueId == variableUniqueId);
        }

        #endregion

        #region events

        /// <summary>
        /// Raised only by OnParameterChanged, with this entry as the payload.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        /// <summary>
        /// Raised only by OnRangeChanged, with this entry as the payload.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        /// <summary>
        /// Occurs when state of a structures variable has changed.
        /// </summary>
        public event EventHandler<GenericEventArgs<string>> StructVariableChanged;

        /// <summary>
        /// Occurs when the range of a structures variable has changed.
        /// </summary>
        public event EventHandler<GenericEventArgs<string>> StructRangeChanged;

        #endregion

        /// <summary>
        /// Equality is by Index and SubIndex, not by reference or unique id, so a clone equals its
        /// source. A null argument gives false.
        /// </summary>
        public bool IsEqual(ParameterEntryProxy parameterEntry)
        {
            // create variable
            bool isEqual = false;

            if (parameterEntry != null)
            {
                isEqual = IsEqual(parameterEntry.Index, parameterEntry.SubIndex);
            }

            return isEqual;
        }

        /// <summary>
        /// Compares with the base UniqueId using ordinal string equality.
        /// </summary>
        public bool IsEqual(string uniqueId)
        {
            // check and return equal value
            return UniqueId == uniqueId;
        }

        /// <summary>
        /// Index comes from the base class; SubIndex is read through the callback and is 0 when
        /// unbound.
        /// </summary>
        public bool IsEqual(ushort index, byte subIndex)
        {
            // check and return equal value
            return Index == index && SubIndex == subIndex;
        }

        /// <summary>
        /// All three outputs go to the callback by reference; their values stay untouched when no
        /// callback is bound.
        /// </summary>
        public bool GetActiveUnit(ref double multiplier, ref double offset, ref string unit)
        {
            // create variable
            bool getActiveUnit = false;

            if (_proxyCallback != null)
            {
                getActiveUnit = _proxyCallback.GetActiveUnit(ref multiplier, ref offset, ref unit);
            }

            return getActiveUnit;
        }

        /// <summary>
        /// Returns a parameter entry object corresponding to the given uniqe ID.
        /// </summary>
        /// <param name="uniqueId">index and subindex, e. g. 2011sub11.</param>
        /// <returns>. If no parameter exists null.</returns>
        public ParameterEntryBaseProxy SearchParameter(string uniqueId)
        {
            // create variable
            ParameterEntryBaseProxy parameterEntry = null;

            if (_proxyCallback != null)
            {
                // call proxy callback
                parameterEntry = _proxyCallback.SearchParameter(uniqueId);
            }

            return parameterEntry;
        }

        /// <summary>
        /// Returns a parameter entry object corresponding to the given index and sub index.
        /// </summary>
        /// <param name="index">Index of parameter.</param>
        /// <param name="subIndex">Sub index of parameter.</param>
        /// <returns>If no parameter exists null.</returns>
        public ParameterEntryProxy SearchParameter(ushort index, ushort subIndex)
        {
            // create variable
            ParameterEntryProxy parameterEntryProxy = null;

            if (_proxyCallback != null)
            {
                // call proxy callback
                parameterEntryProxy = _proxyCallback.SearchParameter(index, subIndex);
            }

            return parameterEntryProxy;
        }

        /// <summary>
        /// Returns 0 when unbound, the same as an entry with no sub-parameters.
        /// </summary>
        public int GetNumberOfSubParameters()
        {
            // create variable
            int tmp = 0;

            if (_proxyCallback != null)
            {
                tmp = _proxyCallback.GetNumberOfSubParameters();
            }

            return tmp;
        }

        #region virutal 

        public virtual void OnParameterChanged()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;

            if (handler != null) handler(this, new GenericEventArgs<IParameterModel>(this));
        }

        /// <summary>
        /// Every struct-variable proxy subscribed by StructVariables receives the id through its
        /// OnChanged handler, not only the proxy whose id matches.
        /// </summary>
        public virtual void OnStructVariableChanged(string variableUniqueId)
        {
            EventHandler<GenericEventArgs<string>> handler = StructVariableChanged;

            if (handler != null)
            {
                handler(this, new GenericEventArgs<string>(variableUniqueId));
            }
        }



        /// <summary>
        /// Same local-copy pattern as OnParameterChanged, applied to RangeChanged.
        /// </summary>
        public virtual void OnRangeChanged()
        {
            EventHandler<GenericEventArgs<IParameterModel>> handler = RangeChanged;

            if (handler != null) handler(this, new GenericEventArgs<IParameterModel>(this));
        }

        /// <summary>
        /// Fans out the id to every subscribed struct-variable proxy through OnRangeChanged, just
        /// as OnStructVariableChanged does through OnChanged.
        /// </summary>
        public virtual void OnStructRangeChanged(string variableUniqueId)
        {
            EventHandler<GenericEventArgs<string>> handler = StructRangeChanged;

            if (handler != null)
            {
                handler(this, new GenericEventArgs<string>(variableUniqueId));
            }
        }

        #endregion
    }
}
