// Stands for the native core's parameter dictionary and parameter view connections (host): entries
// holding a local copy of a drive object, dictionaries with their filters, and connections that read
// and write the drive online or from their cache and push updates while auto update runs.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.Interfaces;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Interfaces;

namespace Host
{
    /// <summary>
    /// A dictionary entry: the local value of one drive object, read from and written to the drive
    /// by the connection manager.
    /// </summary>
    public class EntryHost : IParameterEntryProxyCallback, IInteropCallback
    {
        #region Fields and constructor
        public readonly Drive Drive;
        public readonly DriveObject Object;
        public double Value;
        public bool Visible = true;
        public ParameterEntryProxy Proxy;

        public EntryHost(Drive drive, DriveObject o)
        {
            Drive = drive;
            Object = o;
            Value = drive.Get(o.Index, o.SubIndex);
        }

        /// <summary>Creates the entry proxy joined to a new entry of the object.</summary>
        public static ParameterEntryProxy Create(Drive drive, DriveObject o)
        {
            var host = new EntryHost(drive, o);
            host.Proxy = new ParameterEntryProxy();
            host.Proxy.InitCallbackInterface(host);
            return host.Proxy;
        }
        #endregion

        #region Value changes
        /// <summary>
        /// Takes a new local value (range checked unless it comes from the drive) and raises the
        /// entry's change events.
        /// </summary>
        public bool Store(double value, bool fromDrive = false)
        {
            if (!fromDrive && (!Object.Writable || !Object.Accepts(value)))
            {
                return false;
            }
            var old = Value;
            Value = value;
            if (old != value && Proxy != null)
            {
                Proxy.OnParameterChanged();
                foreach (var v in Object.Variables.Where(v => v.Get(old) != v.Get(value)))
                {
                    Proxy.OnStructVariableChanged(v.Id);
                }
            }
            return true;
        }

        private bool Out<T>(double value, ref T target, ref string unit)
        {
            return Out(value, Object.Unit, ref target, ref unit);
        }

        internal static bool Out<T>(double value, string objectUnit, ref T target, ref string unit)
        {
            target = (T)Convert.ChangeType(value, typeof(T));
            unit = objectUnit;
            return true;
        }

        internal static bool Range<T>(double min, double max, ref T minValue, ref T maxValue)
        {
            if (min == double.MinValue || max == double.MaxValue)
            {
                return false;
            }
            minValue = (T)Convert.ChangeType(min, typeof(T));
            maxValue = (T)Convert.ChangeType(max, typeof(T));
            return true;
        }

        internal static bool Enum<T>(IEnumerable<long> keys, ref List<T> range)
        {
            range = keys.Select(k => (T)Convert.ChangeType(k, typeof(T))).ToList();
            return range.Count > 0;
        }

        private double DefaultValue
        {
            get
            {
                double value;
                Object.Parse(Object.Default, out value);
                return value;
            }
        }

        private StructVariable Var(string id)
        {
            return Object.Variable(id);
        }

        private bool SetVar(string id, double value)
        {
            var v = Var(id);
            return v != null && value >= 0 && value < Math.Pow(2, v.Size) && Store(v.Set(Value, value));
        }

        private bool Description(double value, ref string description)
        {
            string label;
            if (Object.Labels.TryGetValue((long)value, out label))
            {
                description = label;
                return true;
            }
            return false;
        }

        private static string VarText(StructVariable v, double value, ValueFormat format)
        {
            string label;
            if (format == ValueFormat.Enum && v.Labels.TryGetValue((long)value, out label))
            {
                return label;
            }
            return format == ValueFormat.Hex ? "0x" + ((long)value).ToString("X") : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private string Text(double value, ValueFormat format)
        {
            return Object.Type == DataType.String ? Object.Default : Object.Format(value, format);
        }
        #endregion

        #region Identity and description
        public string GetUniqueId() { return Object.Name; }
        public ushort GetIndex() { return Object.Index; }
        public string GetParameterName() { return Object.Name; }
        public bool IsVisible() { return Visible; }
        public byte GetSubIndex() { return Object.SubIndex; }
        /// <summary>Struct for an object with struct variables, Enum for one with value labels (the editors choose by it).</summary>
        public bool GetDataType(ref DataType dataType) { dataType = Object.Variables.Count > 0 ? DataType.Struct : Object.Labels.Count > 0 ? DataType.Enum : Object.Type; return true; }
        public bool GetDataTypeName(ref string dataType) { dataType = Object.Type.ToString(); return true; }
        public uint GetSizeInBytes() { return (Object.SizeInBits + 7) / 8; }
        public uint GetSizeInBits() { return Object.SizeInBits; }
        public string GetBitInfo() { return string.Join(", ", Object.Variables.Select(v => v.Id + " [" + v.Offset + ".." + (v.Offset + v.Size - 1) + "]")); }
        public bool GetAccessType(ref AccessType accessType) { accessType = Object.Access; return true; }
        public bool GetAccessTypeName(ref string accessType) { accessType = Object.Access.ToString(); return true; }
        public bool IsWritable() { return Object.Writable; }
        public bool IsReadable() { return Object.Access != AccessType.NoAccess; }
        public bool IsSupported() { return true; }
        public bool IsPersistent() { return Object.Persistent; }
        public bool IsDebugOnly() { return false; }
        public bool IsUserLevelAvailable(string userLevel) { return !Object.Expert || userLevel == UserLevelHost.Expert; }
        public bool GetSpinnerMode(ParameterSpinnerMode spinnerMode) { return false; }
        public bool GetActiveUnit(ref double multiplier, ref double offset, ref string unti) { multiplier = 1; offset = 0; unti = Object.Unit; return true; }
        public bool GetDefaultValueFormat(ref ValueFormat valueFormat) { valueFormat = Object.Labels.Count > 0 ? ValueFormat.Enum : ValueFormat.Dec; return true; }
        public bool GetDecimalPlaces(ref uint decimalPlaces) { decimalPlaces = 0; return true; }
        #endregion

        #region Value
        public bool GetValue(ref byte[] value) { value = BitConverter.GetBytes((long)Value).Take((int)GetSizeInBytes()).ToArray(); return true; }
        public bool GetValue(ref string value, ref string unit, ValueFormat format) { value = Text(Value, format); unit = Object.Unit; return true; }
        public bool GetValue(ref double value, ref string unit) { return Out(Value, ref value, ref unit); }
        public bool GetValue(ref long value, ref string unit) { return Out(Value, ref value, ref unit); }
        public bool GetValue(ref ulong value, ref string unit) { return Value >= 0 && Out(Value, ref value, ref unit); }
        public bool SetValue(string value) { double v; return Object.Parse(value, out v) && Store(v); }
        public bool SetValue(double value) { return Store(value); }
        public bool SetValue(long value) { return Store(value); }
        public bool SetValue(ulong value) { return Store(value); }
        public bool GetValueDescription(string value, ref string description) { double v; return Object.Parse(value, out v) && Description(v, ref description); }
        public bool GetValueDescription(double value, ref string description) { return Description(value, ref description); }
        public bool GetValueDescription(long value, ref string description) { return Description(value, ref description); }
        public bool GetValueDescription(ulong value, ref string description) { return Description(value, ref description); }
        public bool GetRange(ref double minValue, ref double maxValue) { return Range(Object.Min, Object.Max, ref minValue, ref maxValue); }
        public bool GetRange(ref long minValue, ref long maxValue) { return Range(Object.Min, Object.Max, ref minValue, ref maxValue); }
        public bool GetRange(ref ulong minValue, ref ulong maxValue) { return Object.Min >= 0 && Range(Object.Min, Object.Max, ref minValue, ref maxValue); }
        public bool GetRange(ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage) { minMessage = Object.Name + " below " + Object.Min; maxMessage = Object.Name + " above " + Object.Max; return GetRange(ref minValue, ref maxValue); }
        public bool GetRange(ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage) { minMessage = Object.Name + " below " + Object.Min; maxMessage = Object.Name + " above " + Object.Max; return GetRange(ref minValue, ref maxValue); }
        public bool GetRange(ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage) { minMessage = Object.Name + " below " + Object.Min; maxMessage = Object.Name + " above " + Object.Max; return GetRange(ref minValue, ref maxValue); }
        public bool GetEnumRange(ref List<string> enumRange) { enumRange = Object.Labels.Values.ToList(); return enumRange.Count > 0; }
        public bool GetEnumRange(ref List<double> enumRange) { return Enum(Object.Labels.Keys, ref enumRange); }
        public bool GetEnumRange(ref List<long> enumRange) { return Enum(Object.Labels.Keys, ref enumRange); }
        public bool GetEnumRange(ref List<ulong> enumRange) { return Enum(Object.Labels.Keys.Where(k => k >= 0), ref enumRange); }
        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format) { value = Text(DefaultValue, format); unit = Object.Unit; return true; }
        public bool GetDefaultValue(ref double value, ref string unit) { return Out(DefaultValue, ref value, ref unit); }
        public bool GetDefaultValue(ref long value, ref string unit) { return Out(DefaultValue, ref value, ref unit); }
        public bool GetDefaultValue(ref ulong value, ref string unit) { return DefaultValue >= 0 && Out(DefaultValue, ref value, ref unit); }
        public bool SetDefaultValue() { return Store(DefaultValue); }
        public bool GetRawValue(ref long value) { value = (long)Value; return true; }
        public bool GetRawValue(ref ulong value) { value = (ulong)Value; return Value >= 0; }
        #endregion

        #region Struct variables
        public uint GetNbOfStructVariables() { return (uint)Object.Variables.Count; }
        public string GetStructVariableUniqueId(uint variableIndex) { return variableIndex < Object.Variables.Count ? Object.Variables[(int)variableIndex].Id : null; }
        public string GetStructName(string variableUniqueId) { return Var(variableUniqueId) != null ? variableUniqueId.Substring(variableUniqueId.IndexOf('_') + 1) : null; }
        public bool GetStructDataType(string variableUniqueId, ref DataType dataType) { var v = Var(variableUniqueId); if (v == null) return false; dataType = v.Labels.Count > 0 ? DataType.Enum : v.Size == 1 ? DataType.Boolean : DataType.UInt8; return true; }
        public bool GetStructDataTypeName(string variableUniqueId, ref string dataType) { var t = DataType.Unknown; if (!GetStructDataType(variableUniqueId, ref t)) return false; dataType = t.ToString(); return true; }
        public uint GetStructOffsetInBytes(string variableUniqueId) { var v = Var(variableUniqueId); return v == null ? 0 : (uint)v.Offset / 8; }
        public uint GetStructSizeInBytes(string variableUniqueId) { var v = Var(variableUniqueId); return v == null ? 0 : (uint)(v.Size + 7) / 8; }
        public uint GetStructOffsetInBits(string variableUniqueId) { var v = Var(variableUniqueId); return v == null ? 0 : (uint)v.Offset; }
        public uint GetStructSizeInBits(string variableUniqueId) { var v = Var(variableUniqueId); return v == null ? 0 : (uint)v.Size; }
        public string GetStructBitInfo(string variableUniqueId) { var v = Var(variableUniqueId); return v == null ? "" : "[" + v.Offset + ".." + (v.Offset + v.Size - 1) + "]"; }
        public bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue) { var v = Var(variableUniqueId); return v != null && Range(0, Math.Pow(2, v.Size) - 1, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue) { var v = Var(variableUniqueId); return v != null && Range(0, Math.Pow(2, v.Size) - 1, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue) { var v = Var(variableUniqueId); return v != null && Range(0, Math.Pow(2, v.Size) - 1, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage) { return GetStructRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage) { return GetStructRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage) { return GetStructRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructEnumRange(string variableUniqueId, ref List<string> enumRange) { var v = Var(variableUniqueId); if (v == null) return false; enumRange = v.Labels.Values.ToList(); return enumRange.Count > 0; }
        public bool GetStructEnumRange(string variableUniqueId, ref List<double> enumRange) { var v = Var(variableUniqueId); return v != null && Enum(v.Labels.Keys, ref enumRange); }
        public bool GetStructEnumRange(string variableUniqueId, ref List<long> enumRange) { var v = Var(variableUniqueId); return v != null && Enum(v.Labels.Keys, ref enumRange); }
        public bool GetStructEnumRange(string variableUniqueId, ref List<ulong> enumRange) { var v = Var(variableUniqueId); return v != null && Enum(v.Labels.Keys, ref enumRange); }
        public bool GetDefaultStructValueFormat(string variableUniqueId, ref ValueFormat valueFormat) { var v = Var(variableUniqueId); if (v == null) return false; valueFormat = v.Labels.Count > 0 ? ValueFormat.Enum : ValueFormat.Dec; return true; }
        public bool GetStructValue(string variableUniqueId, ref string value, ref string unit, ValueFormat format) { var v = Var(variableUniqueId); if (v == null) return false; value = VarText(v, v.Get(Value), format); unit = ""; return true; }
        public bool GetStructValue(string variableUniqueId, ref double value, ref string unit) { var v = Var(variableUniqueId); return v != null && Out(v.Get(Value), ref value, ref unit); }
        public bool GetStructValue(string variableUniqueId, ref long value, ref string unit) { var v = Var(variableUniqueId); return v != null && Out(v.Get(Value), ref value, ref unit); }
        public bool GetStructValue(string variableUniqueId, ref ulong value, ref string unit) { var v = Var(variableUniqueId); return v != null && Out(v.Get(Value), ref value, ref unit); }
        public bool SetStructValue(string variableUniqueId, string value) { var v = Var(variableUniqueId); if (v == null) return false; var label = v.Labels.FirstOrDefault(l => l.Value == value); double number; return label.Value != null ? SetVar(variableUniqueId, label.Key) : Object.Parse(value, out number) && SetVar(variableUniqueId, number); }
        public bool SetStructValue(string variableUniqueId, double value) { return SetVar(variableUniqueId, value); }
        public bool SetStructValue(string variableUniqueId, long value) { return SetVar(variableUniqueId, value); }
        public bool SetStructValue(string variableUniqueId, ulong value) { return SetVar(variableUniqueId, value); }
        public bool GetStructValueDescription(string variableUniqueId, string value, ref string description) { double v; return Object.Parse(value, out v) && GetStructValueDescription(variableUniqueId, v, ref description); }
        public bool GetStructValueDescription(string variableUniqueId, double value, ref string description) { var v = Var(variableUniqueId); string label = null; if (v == null || !v.Labels.TryGetValue((long)value, out label)) return false; description = label; return true; }
        public bool GetStructValueDescription(string variableUniqueId, long value, ref string description) { return GetStructValueDescription(variableUniqueId, (double)value, ref description); }
        public bool GetStructValueDescription(string variableUniqueId, ulong value, ref string description) { return GetStructValueDescription(variableUniqueId, (double)value, ref description); }
        public bool GetDefaultStructValue(string variableUniqueId, ref string value, ref string unit, ValueFormat format) { var v = Var(variableUniqueId); if (v == null) return false; value = VarText(v, v.Get(DefaultValue), format); unit = ""; return true; }
        public bool GetDefaultStructValue(string variableUniqueId, ref double value, ref string unit) { var v = Var(variableUniqueId); return v != null && Out(v.Get(DefaultValue), ref value, ref unit); }
        public bool GetDefaultStructValue(string variableUniqueId, ref long value, ref string unit) { var v = Var(variableUniqueId); return v != null && Out(v.Get(DefaultValue), ref value, ref unit); }
        public bool GetDefaultStructValue(string variableUniqueId, ref ulong value, ref string unit) { var v = Var(variableUniqueId); return v != null && Out(v.Get(DefaultValue), ref value, ref unit); }
        public bool SetDefaultStructValue(string variableUniqueId) { var v = Var(variableUniqueId); return v != null && SetVar(variableUniqueId, v.Get(DefaultValue)); }
        public bool GetSpinnerMode(string variableUniqueId, ParameterSpinnerMode spinnerMode) { return false; }
        #endregion

        #region Sub-parameters (a plain entry has none)
        public ParameterEntryBaseProxy SearchParameter(string uniqueId) { return null; }
        public ParameterEntryProxy SearchParameter(ushort index, ushort subIndex) { return null; }
        public int GetNumberOfSubParameters() { return 0; }
        #endregion
    }

    /// <summary>A parameter filter: a name and the unique ids it lets through.</summary>
    public class FilterHost : IParameterFilterProxyCallback, IInteropCallback
    {
        public readonly string Name;
        public readonly List<string> UniqueIds;

        public FilterHost(string name, IEnumerable<string> uniqueIds)
        {
            Name = name;
            UniqueIds = uniqueIds.ToList();
        }

        public static ParameterFilterProxy Create(string name, IEnumerable<string> uniqueIds)
        {
            var proxy = new ParameterFilterProxy();
            proxy.InitCallbackInterface(new FilterHost(name, uniqueIds));
            return proxy;
        }

        public string GetName() { return Name; }

        public bool GetUniqueIds(List<string> parameterUniqueIds)
        {
            parameterUniqueIds.AddRange(UniqueIds);
            return true;
        }
    }

    /// <summary>
    /// A dictionary of one device: its entries are visible when the default filter and every
    /// filter set under a handle let them through (no filter lets all through).
    /// </summary>
    public class DictionaryHost : IParameterDictionaryProxyCallback, IInteropCallback
    {
        private readonly List<EntryHost> _entries = new List<EntryHost>();
        private readonly SortedDictionary<int, ParameterFilterProxy> _filters = new SortedDictionary<int, ParameterFilterProxy>();
        private ParameterFilterProxy _defaultFilter;

        public static ParameterDictionaryProxy Create(Drive drive)
        {
            var host = new DictionaryHost();
            var proxy = new ParameterDictionaryProxy();
            proxy.InitCallbackInterface(host);
            foreach (var o in drive.Objects)
            {
                var entry = EntryHost.Create(drive, o);
                host._entries.Add((EntryHost)entry.GetCallbackInterface());
                proxy.AddParameter(entry);
            }
            return proxy;
        }

        private bool Apply()
        {
            var filters = _filters.Values.Concat(new[] { _defaultFilter }).Where(f => f != null).Select(f => f.ParameterUniqueIds.ToList()).ToList();
            foreach (var entry in _entries)
            {
                entry.Visible = filters.All(ids => ids.Contains(entry.Object.Name));
            }
            return true;
        }

        public bool SetParameterFilter(ParameterFilterProxy parameterFilter) { _defaultFilter = parameterFilter; return Apply(); }

        public bool AddParameterFilter(ParameterFilterProxy parameterFilter, ref int parameterFilterHandle)
        {
            if (parameterFilter == null)
            {
                return false;
            }
            parameterFilterHandle = _filters.Count == 0 ? 1 : _filters.Keys.Max() + 1;
            _filters[parameterFilterHandle] = parameterFilter;
            return Apply();
        }

        public bool GetParameterFilter(int parameterFilterHandle, ref ParameterFilterProxy parameterFilter)
        {
            return _filters.TryGetValue(parameterFilterHandle, out parameterFilter);
        }

        public bool SetParameterFilter(int parameterFilterHandle, ParameterFilterProxy parameterFilter)
        {
            if (parameterFilter == null)
            {
                return false;
            }
            _filters[parameterFilterHandle] = parameterFilter;
            return Apply();
        }

        public bool ResetParameterFilter(int parameterFilterHandle) { return _filters.Remove(parameterFilterHandle) && Apply(); }

        public bool ResetParameterFilter() { _defaultFilter = null; return Apply(); }
    }

    /// <summary>
    /// The parameter view connection manager of one device: creates dictionaries and entries,
    /// connects parameters, and reads and writes entries from and to the drive.
    /// </summary>
    public class ConnectionManagerHost : IParameterViewConnectionManagerProxyCallback, IInteropCallback
    {
        private readonly Drive _drive;
        private readonly List<ParameterDictionaryProxy> _dictionaries = new List<ParameterDictionaryProxy>();

        public ConnectionManagerHost(Drive drive)
        {
            _drive = drive;
        }

        public bool ConnectParameter(ushort index, byte subIndex, out ViewConnectedParameterProxy connectedParameter)
        {
            connectedParameter = null;
            var o = _drive.Find(index, subIndex);
            if (o == null)
            {
                return false;
            }
            connectedParameter = new ViewConnectedParameterProxy();
            connectedParameter.InitCallbackInterface(new ConnectedHost(_drive, o, connectedParameter));
            connectedParameter.InitParameterEntry(EntryHost.Create(_drive, o));
            return true;
        }

        public bool DisconnectParameter(ViewConnectedParameterProxy connectedParameter)
        {
            var host = connectedParameter.GetCallbackInterface() as ConnectedHost;
            return host != null && host.Disconnect();
        }

        public bool StartParameterConnections() { return true; }
        public bool StopParameterConnections() { return true; }

        public ParameterDictionaryProxy CreateParameterDictionary()
        {
            var dictionary = DictionaryHost.Create(_drive);
            _dictionaries.Add(dictionary);
            return dictionary;
        }

        public bool DeleteParameterDictionary(ParameterDictionaryProxy parameterDictionary)
        {
            return _dictionaries.Remove(parameterDictionary) && parameterDictionary.DeleteAllParameters();
        }

        public ParameterEntryProxy CreateParameter(ushort index, byte subIndex)
        {
            var o = _drive.Find(index, subIndex);
            return o == null ? null : EntryHost.Create(_drive, o);
        }

        public bool DeleteParameter(ParameterEntryProxy parameterEntry) { return Entry(parameterEntry) != null; }
        public bool IsParameterSupported(ushort index, byte subIndex) { return _drive.Find(index, subIndex) != null; }
        public bool IsParameterWritable(ushort index, byte subIndex) { var o = _drive.Find(index, subIndex); return o != null && o.Writable; }
        public bool IsParameterReadable(ushort index, byte subIndex) { var o = _drive.Find(index, subIndex); return o != null && o.Access != AccessType.NoAccess; }

        private static EntryHost Entry(ParameterEntryProxy parameter)
        {
            return parameter == null ? null : parameter.GetCallbackInterface() as EntryHost;
        }

        public bool ReadParameters(List<ParameterEntryProxy> parameterList, ReadAccessMode accessMode)
        {
            return parameterList.Select(p => ReadParameter(p, accessMode)).ToList().All(r => r);
        }

        /// <summary>Online the entry takes the drive's value; from the cache it keeps its own.</summary>
        public bool ReadParameter(ParameterEntryProxy parameter, ReadAccessMode accessMode)
        {
            var entry = Entry(parameter);
            if (entry == null)
            {
                return false;
            }
            return accessMode == ReadAccessMode.Cache || entry.Store(entry.Drive.Get(entry.Object.Index, entry.Object.SubIndex), true);
        }

        public bool WriteParameters(List<ParameterEntryProxy> parameterList, WriteAccessMode accessMode)
        {
            return parameterList.Select(p => WriteParameter(p, accessMode)).ToList().All(r => r);
        }

        public bool WriteParameter(ParameterEntryProxy parameter, WriteAccessMode accessMode)
        {
            var entry = Entry(parameter);
            return entry != null && entry.Drive.Write(entry.Object.Index, entry.Object.SubIndex, entry.Value);
        }
    }

    /// <summary>
    /// A connected parameter: online reads and writes go to the drive and fill the cache; while
    /// auto update runs, and always for a struct object (whose auto update the proxy refuses),
    /// each change of the drive object is pushed to the proxy.
    /// </summary>
    public class ConnectedHost : IViewConnectedParameterProxyCallback, IInteropCallback
    {
        #region SDO abort codes
        private const uint ErrorReadOnly = 0x06010002;
        private const uint ErrorValueRange = 0x06090030;
        #endregion

        private readonly Drive _drive;
        private readonly DriveObject _object;
        private readonly ViewConnectedParameterProxy _proxy;
        private double _cache;
        private bool _autoUpdate;
        private uint _priority;

        public ConnectedHost(Drive drive, DriveObject o, ViewConnectedParameterProxy proxy)
        {
            _drive = drive;
            _object = o;
            _proxy = proxy;
            _cache = drive.Get(o.Index, o.SubIndex);
            _drive.ObjectChanged += OnObjectChanged;
        }

        public bool Disconnect()
        {
            _autoUpdate = false;
            _drive.ObjectChanged -= OnObjectChanged;
            return true;
        }

        private void OnObjectChanged(DriveObject o)
        {
            if ((_autoUpdate || _object.Variables.Count > 0) && o == _object)
            {
                Take(_drive.Get(o.Index, o.SubIndex));
                _proxy.UpdateValue(BitConverter.GetBytes((long)_cache), 1, 0, _object.Unit);
            }
        }

        /// <summary>The cache and the connection's entry take a value read from the drive.</summary>
        private void Take(double value)
        {
            _cache = value;
            var entry = _proxy.ParameterEntry == null ? null : _proxy.ParameterEntry.GetCallbackInterface() as EntryHost;
            if (entry != null)
            {
                entry.Store(value, true);
            }
        }

        private double Read(ReadAccessMode accessMode)
        {
            if (accessMode != ReadAccessMode.Cache)
            {
                Take(_drive.Get(_object.Index, _object.SubIndex));
            }
            return _cache;
        }

        private bool Write(double value, ref uint errorCode)
        {
            if (!_drive.Write(_object.Index, _object.SubIndex, value))
            {
                errorCode = _object.Writable ? ErrorValueRange : ErrorReadOnly;
                return false;
            }
            Take(value);
            return true;
        }

        private bool Out<T>(double value, ref T target, ref string unit)
        {
            return EntryHost.Out(value, _object.Unit, ref target, ref unit);
        }

        private bool VarRange<T>(string id, ref T minValue, ref T maxValue)
        {
            var v = _object.Variable(id);
            return v != null && EntryHost.Range(0, Math.Pow(2, v.Size) - 1, ref minValue, ref maxValue);
        }

        public bool IsEqual(ushort index, byte subIndex) { return _object.Index == index && _object.SubIndex == subIndex; }
        public bool ReadValue(ref byte[] value, ReadAccessMode accessMode, ref uint errorCode) { value = BitConverter.GetBytes((long)Read(accessMode)).Take((int)(_object.SizeInBits + 7) / 8).ToArray(); return true; }
        public bool ReadValue(ref string value, ref string unit, ValueFormat format, ReadAccessMode accessMode, ref uint errorCode) { value = _object.Type == DataType.String ? _object.Default : _object.Format(Read(accessMode), format); unit = _object.Unit; return true; }
        public bool ReadValue(ref double value, ref string unit, ReadAccessMode accessMode, ref uint errorCode) { return Out(Read(accessMode), ref value, ref unit); }
        public bool ReadValue(ref long value, ref string unit, ReadAccessMode accessMode, ref uint errorCode) { return Out(Read(accessMode), ref value, ref unit); }
        public bool ReadValue(ref ulong value, ref string unit, ReadAccessMode accessMode, ref uint errorCode) { var v = Read(accessMode); return v >= 0 && Out(v, ref value, ref unit); }
        public bool WriteValue(string value, WriteAccessMode accessMode, ref uint errorCode) { double v; if (!_object.Parse(value, out v)) { errorCode = ErrorValueRange; return false; } return Write(v, ref errorCode); }
        public bool WriteValue(double value, WriteAccessMode accessMode, ref uint errorCode) { return Write(value, ref errorCode); }
        public bool WriteValue(long value, WriteAccessMode accessMode, ref uint errorCode) { return Write(value, ref errorCode); }
        public bool WriteValue(ulong value, WriteAccessMode accessMode, ref uint errorCode) { return Write(value, ref errorCode); }
        public bool GetRange(ref double minValue, ref double maxValue, ReadAccessMode accessMode, ref uint errorCode) { return EntryHost.Range(_object.Min, _object.Max, ref minValue, ref maxValue); }
        public bool GetRange(ref long minValue, ref long maxValue, ReadAccessMode accessMode, ref uint errorCode) { return EntryHost.Range(_object.Min, _object.Max, ref minValue, ref maxValue); }
        public bool GetRange(ref ulong minValue, ref ulong maxValue, ReadAccessMode accessMode, ref uint errorCode) { return _object.Min >= 0 && EntryHost.Range(_object.Min, _object.Max, ref minValue, ref maxValue); }
        public bool GetRange(ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) { return GetRange(ref minValue, ref maxValue, accessMode, ref errorCode); }
        public bool GetRange(ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) { return GetRange(ref minValue, ref maxValue, accessMode, ref errorCode); }
        public bool GetRange(ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) { return GetRange(ref minValue, ref maxValue, accessMode, ref errorCode); }
        public bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ReadAccessMode accessMode, ref uint errorCode) { return VarRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ReadAccessMode accessMode, ref uint errorCode) { return VarRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ReadAccessMode accessMode, ref uint errorCode) { return VarRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref double minValue, ref double maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) { return VarRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref long minValue, ref long maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) { return VarRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetStructRange(string variableUniqueId, ref ulong minValue, ref ulong maxValue, ref string minMessage, ref string maxMessage, ReadAccessMode accessMode, ref uint errorCode) { return VarRange(variableUniqueId, ref minValue, ref maxValue); }
        public bool GetEnumRange(ref List<string> enumRange, ReadAccessMode accessMode, ref uint errorCode) { enumRange = _object.Labels.Values.ToList(); return enumRange.Count > 0; }
        public bool GetEnumRange(ref List<double> enumRange, ReadAccessMode accessMode, ref uint errorCode) { return EntryHost.Enum(_object.Labels.Keys, ref enumRange); }
        public bool GetEnumRange(ref List<long> enumRange, ReadAccessMode accessMode, ref uint errorCode) { return EntryHost.Enum(_object.Labels.Keys, ref enumRange); }
        public bool GetEnumRange(ref List<ulong> enumRange, ReadAccessMode accessMode, ref uint errorCode) { return _object.Min >= 0 && EntryHost.Enum(_object.Labels.Keys, ref enumRange); }
        public bool GetStructEnumRange(string variableUniqueId, ref List<string> enumRange, ReadAccessMode accessMode, ref uint errorCode) { var v = _object.Variable(variableUniqueId); if (v == null) return false; enumRange = v.Labels.Values.ToList(); return enumRange.Count > 0; }
        public bool GetStructEnumRange(string variableUniqueId, ref List<double> enumRange, ReadAccessMode accessMode, ref uint errorCode) { var v = _object.Variable(variableUniqueId); return v != null && EntryHost.Enum(v.Labels.Keys, ref enumRange); }
        public bool GetStructEnumRange(string variableUniqueId, ref List<long> enumRange, ReadAccessMode accessMode, ref uint errorCode) { var v = _object.Variable(variableUniqueId); return v != null && EntryHost.Enum(v.Labels.Keys, ref enumRange); }
        public bool GetStructEnumRange(string variableUniqueId, ref List<ulong> enumRange, ReadAccessMode accessMode, ref uint errorCode) { var v = _object.Variable(variableUniqueId); return v != null && EntryHost.Enum(v.Labels.Keys, ref enumRange); }
        public bool ReadRawValue(ref long value, ReadAccessMode accessMode, ref uint errorCode) { value = (long)Read(accessMode); return true; }
        public bool ReadRawValue(ref ulong value, ReadAccessMode accessMode, ref uint errorCode) { var v = Read(accessMode); value = (ulong)v; return v >= 0; }
        public bool StartAutoUpdate(uint priority) { _priority = priority; _autoUpdate = true; return true; }
        public bool StopAutoUpdate() { _autoUpdate = false; return true; }
        public uint GetPriority() { return _priority; }
        public bool SetPriority(uint priority) { _priority = priority; return true; }
    }
}
