// Stands for the native core and the frame application (host) on the controller's side: the
// controller with its axes, communication and EtherCAT status, options, private parameters, user
// levels, help and parameter filters.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CommonNetLib.HelpFramework;
using CommonNetLib.HelpFramework.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DownloadManager.Interfaces;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.DtmController.Interfaces;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Definitions;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Interfaces;
using ObdeVik.ManagedProxy.OptionsManager;
using ObdeVik.ManagedProxy.OptionsManager.Interfaces;
using ObdeVik.ManagedProxy.ParameterExportImport.Interfaces;
using ObdeVik.ManagedProxy.ParameterFilterManager;
using ObdeVik.ManagedProxy.ParameterFilterManager.Interfaces;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;
using ObdeVik.ManagedProxy.UserLevelManager;
using ObdeVik.ManagedProxy.UserLevelManager.Interfaces;

namespace Host
{
    /// <summary>
    /// The controller: its own objects (identity), its axes, and the commands that go to all of
    /// them (save, restore defaults, reset, clear, data set store/restore, safe state).
    /// </summary>
    public class ControllerHost : IDtmControllerProxyCallback, IInteropCallback
    {
        #region Fields and constructor
        public readonly Drive Drive;
        public readonly List<AxisHost> Axes = new List<AxisHost>();
        public readonly ControllerStatusHost Status;
        public readonly OptionsHost Options = new OptionsHost();
        public readonly PrivateParameterHost PrivateParameters = new PrivateParameterHost();
        public readonly UserLevelHost UserLevel;
        public readonly HelpHost Help = new HelpHost();
        public readonly FilterManagerHost FilterManager;
        public readonly ConnectionManagerHost Connections;
        public DtmControllerProxy Proxy;
        private Dictionary<Drive, Dictionary<uint, double>> _dataSet;
        private List<AxisHost> _enabledBeforeSafeState;

        public ControllerHost()
        {
            Drive = new Drive("Controller", Drive.ReadObjects("C"));
            Connections = new ConnectionManagerHost(Drive);
            Status = new ControllerStatusHost(this);
            for (var axis = 1; axis <= (int)Drive.Get(0x2004, 0); axis++)
            {
                Axes.Add(new AxisHost(this, (ushort)axis));
            }
            var objects = Drive.Objects.Concat(Axes[0].Drive.Objects).ToList();
            UserLevel = new UserLevelHost(PrivateParameters, objects);
            FilterManager = new FilterManagerHost(objects);
            PrivateParameters.ParameterChanged += id =>
            {
                if (id == PrivateParameterHost.UserLevelLabel)
                {
                    UserLevel.OnUserLevelChanged();
                }
            };
        }

        private IEnumerable<Drive> Drives
        {
            get { return new[] { Drive }.Concat(Axes.Select(a => a.Drive)); }
        }
        #endregion

        #region Identity and topology
        public bool GetLabel(ref string label)
        {
            label = Drive.Find(0x1008, 0).Default;
            return true;
        }

        public bool GetVersion(ref ushort hardwareVersion, ref ushort softwareVersion, ref ushort applicationNumber, ref ushort applicationVersion)
        {
            hardwareVersion = (ushort)Drive.Get(0x1009, 0);
            softwareVersion = (ushort)Drive.Get(0x100A, 0);
            applicationNumber = (ushort)Drive.Get(0x2003, 1);
            applicationVersion = (ushort)Drive.Get(0x2003, 2);
            return true;
        }

        public bool GetControllerPath(ref string path)
        {
            long station = 0;
            PrivateParameters.GetPrivateParameter(PrivateParameterHost.StationId, ref station);
            path = "EtherCAT/" + station.ToString(CultureInfo.InvariantCulture) + "/" + Drive.Find(0x1008, 0).Default;
            return true;
        }

        /// <summary>The device description has no picture.</summary>
        public bool GetControllerPicture(ref string base64PictureData) { return false; }

        public int GetAxisCount() { return Axes.Count; }

        public DtmAxisProxy GetAxis(int index) { return index >= 0 && index < Axes.Count ? Axes[index].Proxy : null; }
        #endregion

        #region Device commands
        /// <summary>With checkState, parameters are not saved while an axis is enabled.</summary>
        public bool SaveAllParameters(bool showMsg, bool checkState)
        {
            if (checkState && Axes.Any(a => a.Drive.DeviceState == Drive.State.OperationEnabled))
            {
                return false;
            }
            foreach (var drive in Drives)
            {
                drive.Save();
            }
            return true;
        }

        public bool RestoreDefaultParameters(bool showMsg)
        {
            foreach (var drive in Drives)
            {
                drive.RestoreDefaults();
            }
            return true;
        }

        /// <summary>The devices restart from their saved values; the EtherCAT state machine runs up again.</summary>
        public bool ResetDevice(bool oWaitForReboot, uint ulTimeout)
        {
            Status.SetEthercat(EthercatStatus.Init);
            foreach (var drive in Drives)
            {
                drive.Reset();
            }
            if (oWaitForReboot)
            {
                return WaitForReboot(ulTimeout);
            }
            return true;
        }

        public bool WaitForReboot(uint ulTimeout)
        {
            Status.SetEthercat(EthercatStatus.PreOperational);
            Status.SetEthercat(EthercatStatus.SafeOperational);
            Status.SetEthercat(EthercatStatus.Operational);
            return Status.Communication == CommunicationStatus.Online;
        }

        public bool ClearDevice()
        {
            return Axes.Select(a => a.ClearDevice()).ToList().All(r => r);
        }

        public bool Store()
        {
            _dataSet = Drives.ToDictionary(d => d, d => d.Snapshot());
            return true;
        }

        public bool Restore()
        {
            if (_dataSet == null)
            {
                return false;
            }
            foreach (var pair in _dataSet)
            {
                pair.Key.Apply(pair.Value);
            }
            return true;
        }

        public bool Upload() { return Store(); }
        public bool Download() { return Restore(); }

        public bool SuspendCommunication(bool closeCommunication, bool forwardSuspendRefreshToRoot)
        {
            Status.SetCommunication(closeCommunication ? CommunicationStatus.Offline : CommunicationStatus.Paused);
            return true;
        }

        public bool ResumeCommunication(bool startRefreshing, bool forwardResumeRefreshToRoot)
        {
            Status.SetCommunication(CommunicationStatus.Online);
            return true;
        }

        /// <summary>Disables the enabled axes; with backupState they are enabled again by RestoreState.</summary>
        public bool GotoSaveState(bool backupState)
        {
            var enabled = Axes.Where(a => a.Drive.DeviceState == Drive.State.OperationEnabled).ToList();
            if (backupState)
            {
                _enabledBeforeSafeState = enabled;
            }
            return enabled.Select(a => a.Drive.Command(Drive.State.SwitchOnDisabled)).ToList().All(r => r);
        }

        public bool GotoSaveState(bool backupState, bool forwardToRoot) { return GotoSaveState(backupState); }

        public bool RestoreState()
        {
            if (_enabledBeforeSafeState == null)
            {
                return false;
            }
            var result = _enabledBeforeSafeState.Select(a => a.Drive.Command(Drive.State.OperationEnabled)).ToList().All(r => r);
            _enabledBeforeSafeState = null;
            return result;
        }

        public bool RestoreState(bool forwardToRoot) { return RestoreState(); }
        #endregion
    }

    /// <summary>
    /// Communication and EtherCAT status of the controller and the controller's history; changes
    /// are reported to the status manager proxy and, for the communication, to the axes.
    /// </summary>
    public class ControllerStatusHost : IControllerStatusManagerProxyCallback, IInteropCallback
    {
        private readonly ControllerHost _controller;
        public ControllerStatusManagerProxy Proxy;
        public CommunicationStatus Communication = CommunicationStatus.Online;
        public EthercatStatus Ethercat = EthercatStatus.Operational;

        public ControllerStatusHost(ControllerHost controller)
        {
            _controller = controller;
            _controller.Drive.HistoryChanged += () =>
            {
                if (Proxy != null)
                {
                    Proxy.OnMessageHistoryChanged();
                }
            };
        }

        public void SetCommunication(CommunicationStatus status)
        {
            var old = Communication;
            Communication = status;
            if (old != status)
            {
                _controller.Drive.AddHistory(HistoryMessageType.Info, "Communication " + status, "", 0);
                if (Proxy != null)
                {
                    Proxy.OnCommunicationStatusChanged(old, status);
                }
                foreach (var axis in _controller.Axes)
                {
                    axis.Status.OnCommunicationChanged(old, status);
                }
            }
        }

        public void SetEthercat(EthercatStatus status)
        {
            var old = Ethercat;
            Ethercat = status;
            if (old != status && Proxy != null)
            {
                Proxy.OnEthercatStatusChanged(old, status);
            }
        }

        public bool GetCommunicationStatus(ref CommunicationStatus status) { status = Communication; return true; }
        public bool GetEthercatStatus(ref EthercatStatus status) { status = Ethercat; return true; }
        public int GetHistoryMessageCount() { return _controller.Drive.History.Count; }

        public bool GetHistoryMessage(int index, ref HistoryMessageType type, ref string source, ref string message, ref string description, List<HistoryMessageSolution> solutions, ref ushort errorCode)
        {
            return StatusHistory.Get(_controller.Drive, index, ref type, ref source, ref message, ref description, solutions, ref errorCode);
        }
    }

    /// <summary>Reads one message of a drive's history.</summary>
    public static class StatusHistory
    {
        public static bool Get(Drive drive, int index, ref HistoryMessageType type, ref string source, ref string message, ref string description, List<HistoryMessageSolution> solutions, ref ushort errorCode)
        {
            if (index < 0 || index >= drive.History.Count)
            {
                return false;
            }
            var entry = drive.History[index];
            type = entry.Type;
            source = entry.Source;
            message = entry.Message;
            description = entry.Description;
            errorCode = entry.ErrorCode;
            solutions.AddRange(entry.Solutions);
            return true;
        }
    }

    /// <summary>
    /// Options of the frame, named by group and name, from the data file; registered options report
    /// their changes to the options provider proxy.
    /// </summary>
    public class OptionsHost : IOptionsProviderProxyCallback, IInteropCallback
    {
        private class Option
        {
            public string Type;
            public object Value;
            public long Min;
            public long Max;
            public List<string> Entries;
        }

        private readonly Dictionary<string, Option> _options = new Dictionary<string, Option>();
        private readonly HashSet<string> _registered = new HashSet<string>();
        public OptionsProviderProxy Proxy;

        public OptionsHost()
        {
            foreach (var c in Drive.ReadLines("O"))
            {
                var option = new Option { Type = c[3], Entries = c[7].Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries).ToList() };
                option.Value = option.Type == "bool" ? (object)bool.Parse(c[4]) : option.Type == "long" ? (object)long.Parse(c[4]) : c[4];
                option.Min = c[5].Length > 0 ? long.Parse(c[5]) : long.MinValue;
                option.Max = c[6].Length > 0 ? long.Parse(c[6]) : long.MaxValue;
                _options[c[1] + "/" + c[2]] = option;
            }
        }

        private Option Find(string group, string name)
        {
            Option option;
            _options.TryGetValue(group + "/" + name, out option);
            return option;
        }

        private bool Get<T>(string group, string name, ref T value)
        {
            var option = Find(group, name);
            if (option == null || !(option.Value is T))
            {
                return false;
            }
            value = (T)option.Value;
            return true;
        }

        private bool Set(string group, string name, object value)
        {
            var option = Find(group, name);
            if (option == null || option.Value.GetType() != value.GetType() ||
                (value is long && ((long)value < option.Min || (long)value > option.Max)) ||
                (value is string && option.Entries.Count > 0 && !option.Entries.Contains((string)value)))
            {
                return false;
            }
            option.Value = value;
            Changed(group, name);
            return true;
        }

        private void Changed(string group, string name)
        {
            if (Proxy != null && _registered.Contains(group + "/" + name))
            {
                Proxy.OnUpdate();
            }
        }

        public bool RegisterEvents(string group, string name) { return Find(group, name) != null && _registered.Add(group + "/" + name); }
        public bool UnregisterEvents() { _registered.Clear(); return true; }
        public bool GetOptionValue(string group, string name, ref bool value) { return Get(group, name, ref value); }
        public bool GetOptionValue(string group, string name, ref long value) { return Get(group, name, ref value); }
        public bool GetOptionValue(string group, string name, ref string value) { return Get(group, name, ref value); }
        public bool GetOptionValueMin(string group, string name, ref long valueMin) { var o = Find(group, name); if (o == null || o.Type != "long") return false; valueMin = o.Min; return true; }
        public bool GetOptionValueMax(string group, string name, ref long valueMax) { var o = Find(group, name); if (o == null || o.Type != "long") return false; valueMax = o.Max; return true; }
        public bool GetOptionEnumEntries(string group, string name, ref List<string> enumEntries) { var o = Find(group, name); if (o == null || o.Entries.Count == 0) return false; enumEntries = new List<string>(o.Entries); return true; }

        /// <summary>Options are grouped under their group; the group is the parent.</summary>
        public bool GetParentOptionInfo(string group, string name, ref string parentGroup, ref string parentName, ref string parentType)
        {
            if (Find(group, name) == null)
            {
                return false;
            }
            parentGroup = "";
            parentName = group;
            parentType = "group";
            return true;
        }

        public bool SetOptionValue(string group, string name, bool value) { return Set(group, name, value); }
        public bool SetOptionValue(string group, string name, long value) { return Set(group, name, value); }
        public bool SetOptionValue(string group, string name, string value) { return Set(group, name, value); }
        public bool SetOptionValueMin(string group, string name, long valueMin) { var o = Find(group, name); if (o == null || o.Type != "long" || valueMin > o.Max) return false; o.Min = valueMin; Changed(group, name); return true; }
        public bool SetOptionValueMax(string group, string name, long valueMax) { var o = Find(group, name); if (o == null || o.Type != "long" || valueMax < o.Min) return false; o.Max = valueMax; Changed(group, name); return true; }
        public bool SetOptionEnumEntries(string group, string name, List<string> enumEntries) { var o = Find(group, name); if (o == null || o.Type != "string") return false; o.Entries = new List<string>(enumEntries); Changed(group, name); return true; }
    }

    /// <summary>
    /// The DTM's private parameters (station id, position address, user level); each change is
    /// reported to the private parameter manager proxy.
    /// </summary>
    public class PrivateParameterHost : IDtmPrivateParameterManagerProxyCallback, IInteropCallback
    {
        public const string StationId = "StationId";
        public const string PositionAddr = "PositionAddr";
        public const string UserLevelLabel = "UserLevelLabel";

        private class Parameter
        {
            public string UniqueId;
            public EPrivateParameterType Type;
            public EPrivateParameterRangeType RangeType;
            public long Min;
            public long Max;
            public List<string> Labels;
            public string Value;
        }

        private readonly List<Parameter> _parameters = new List<Parameter>
        {
            new Parameter { UniqueId = StationId, Type = EPrivateParameterType.DecInteger, RangeType = EPrivateParameterRangeType.MinMaxRange, Min = 0, Max = 65535, Value = "1001" },
            new Parameter { UniqueId = PositionAddr, Type = EPrivateParameterType.HexInteger, RangeType = EPrivateParameterRangeType.MinMaxRange, Min = 0, Max = 65535, Value = "0" },
            new Parameter { UniqueId = UserLevelLabel, Type = EPrivateParameterType.String, RangeType = EPrivateParameterRangeType.EnumRange, Labels = new List<string> { UserLevelHost.Operator, UserLevelHost.Expert }, Value = UserLevelHost.Operator }
        };

        public DtmPrivateParameterManagerProxy Proxy;

        private Parameter Find(string uniqueId)
        {
            return _parameters.FirstOrDefault(p => p.UniqueId == uniqueId);
        }

        public int GetPrivateParameterCount() { return _parameters.Count; }

        public bool GetPrivateParameterInfo(int index, ref string uniqueId, ref string label, ref EPrivateParameterType type, ref EPrivateParameterRangeType rangeType, ref bool readOnly, ref bool visible, ref bool persistent)
        {
            if (index < 0 || index >= _parameters.Count)
            {
                return false;
            }
            var p = _parameters[index];
            uniqueId = p.UniqueId;
            label = p.UniqueId;
            type = p.Type;
            rangeType = p.RangeType;
            readOnly = false;
            visible = true;
            persistent = true;
            return true;
        }

        public bool GetPrivateParameterRange(int index, ref long minData, ref long maxData)
        {
            if (index < 0 || index >= _parameters.Count || _parameters[index].RangeType != EPrivateParameterRangeType.MinMaxRange)
            {
                return false;
            }
            minData = _parameters[index].Min;
            maxData = _parameters[index].Max;
            return true;
        }

        public bool GetPrivateParameterRange(int index, List<string> enumData)
        {
            if (index < 0 || index >= _parameters.Count || _parameters[index].Labels == null)
            {
                return false;
            }
            enumData.AddRange(_parameters[index].Labels);
            return true;
        }

        public bool GetPrivateParameterRange(int index, List<long> enumData) { return false; }

        public bool SetPrivateParameter(string uniqueId, string data)
        {
            var p = Find(uniqueId);
            long number;
            if (p == null || (p.Labels != null && !p.Labels.Contains(data)) ||
                (p.Type != EPrivateParameterType.String && !long.TryParse(data, out number)))
            {
                return false;
            }
            if (p.Type != EPrivateParameterType.String)
            {
                return SetPrivateParameter(uniqueId, long.Parse(data));
            }
            p.Value = data;
            Changed(p);
            return true;
        }

        public bool SetPrivateParameter(string uniqueId, long data)
        {
            var p = Find(uniqueId);
            if (p == null || p.Type == EPrivateParameterType.String || data < p.Min || data > p.Max)
            {
                return false;
            }
            p.Value = data.ToString(CultureInfo.InvariantCulture);
            Changed(p);
            return true;
        }

        /// <summary>Raised with the unique id of each changed private parameter.</summary>
        public event System.Action<string> ParameterChanged;

        private void Changed(Parameter p)
        {
            if (ParameterChanged != null)
            {
                ParameterChanged(p.UniqueId);
            }
            if (Proxy != null)
            {
                Proxy.OnPrivateParameterChanged(p.UniqueId, p.Value);
            }
        }

        public bool GetPrivateParameter(string uniqueId, ref string data)
        {
            var p = Find(uniqueId);
            if (p == null)
            {
                return false;
            }
            data = p.Value;
            return true;
        }

        public bool GetPrivateParameter(string uniqueId, ref long data)
        {
            var p = Find(uniqueId);
            if (p == null || p.Type == EPrivateParameterType.String)
            {
                return false;
            }
            data = long.Parse(p.Value, CultureInfo.InvariantCulture);
            return true;
        }
    }

    /// <summary>
    /// User levels: the level is the private parameter UserLevelLabel. An operator sees the
    /// operator objects and has the parameter panels disabled; an expert has all.
    /// </summary>
    public class UserLevelHost : IControllerUserLevelManagerProxyCallback, IAxisUserLevelManagerProxyCallback, IInteropCallback
    {
        public const string Operator = "Operator";
        public const string Expert = "Expert";
        private readonly PrivateParameterHost _privateParameters;
        private readonly List<DriveObject> _objects;
        public readonly List<ControllerUserLevelManagerProxy> ControllerProxies = new List<ControllerUserLevelManagerProxy>();
        public readonly List<AxisUserLevelManagerProxy> AxisProxies = new List<AxisUserLevelManagerProxy>();
        private UserAccessLevel _panelLevel;

        public UserLevelHost(PrivateParameterHost privateParameters, List<DriveObject> objects)
        {
            _privateParameters = privateParameters;
            _objects = objects;
            _panelLevel = PanelLevel();
        }

        public string Level
        {
            get
            {
                var level = Operator;
                _privateParameters.GetPrivateParameter(PrivateParameterHost.UserLevelLabel, ref level);
                return level;
            }
        }

        private UserAccessLevel PanelLevel()
        {
            return Level == Expert ? UserAccessLevel.Enabled : UserAccessLevel.Disabled;
        }

        /// <summary>Reports a level change of the parameter panels to the user level proxies.</summary>
        public void OnUserLevelChanged()
        {
            var old = _panelLevel;
            _panelLevel = PanelLevel();
            if (old != _panelLevel)
            {
                ControllerProxies.ForEach(p => p.OnUserAccessLevelChanged(old, _panelLevel));
                AxisProxies.ForEach(p => p.OnUserAccessLevelChanged(old, _panelLevel));
            }
        }

        public bool GetUserAccessLevel(int functionId, string functionData, ref UserAccessLevel userAccessLevel)
        {
            if (string.IsNullOrEmpty(functionData))
            {
                return false;
            }
            userAccessLevel = functionData.EndsWith("parameterPanelContainer") ? _panelLevel : UserAccessLevel.Enabled;
            return true;
        }

        public bool CreateParameterFilter(int functionId, string functionData, ref ParameterFilterProxy parameterFilterProxy)
        {
            var level = Level;
            parameterFilterProxy = FilterHost.Create(level, _objects.Where(o => level == Expert || !o.Expert).Select(o => o.Name));
            return true;
        }
    }

    /// <summary>The frame's online help: remembers the help shown and the dynamic help.</summary>
    public class HelpHost : IHelpSinkProviderProxyCallback, IInteropCallback
    {
        public uint ShownHelpId;
        public uint DynamicHelpId;

        public bool ShowHelp(uint helpId) { ShownHelpId = helpId; return helpId != 0; }
        public bool RefreshDynamicHelp(uint helpId) { DynamicHelpId = helpId; return true; }
    }

    /// <summary>
    /// Named parameter filters: "All" and one per object group of the data file, plus filters
    /// defined by the user; one is selected.
    /// </summary>
    public class FilterManagerHost : IParameterFilterManagerProxyCallback, IInteropCallback
    {
        private readonly List<KeyValuePair<string, List<string>>> _filters = new List<KeyValuePair<string, List<string>>>();
        private string _selected = "All";
        public ParameterFilterManagerProxy Proxy;

        public FilterManagerHost(List<DriveObject> objects)
        {
            _filters.Add(new KeyValuePair<string, List<string>>("All", objects.Select(o => o.Name).ToList()));
            foreach (var group in objects.GroupBy(o => o.Group))
            {
                _filters.Add(new KeyValuePair<string, List<string>>(group.Key, group.Select(o => o.Name).ToList()));
            }
        }

        private List<string> Find(string name)
        {
            return _filters.Where(f => f.Key == name).Select(f => f.Value).FirstOrDefault();
        }

        public bool GetParameterFilterNames(List<string> filterNames) { filterNames.AddRange(_filters.Select(f => f.Key)); return true; }

        public bool GetParameterFilter(string filterName, ref ParameterFilterProxy parameterFilterProxy)
        {
            var ids = Find(filterName);
            if (ids == null)
            {
                return false;
            }
            parameterFilterProxy = FilterHost.Create(filterName, ids);
            return true;
        }

        public bool SetSelectedParameterFilter(string filterName)
        {
            if (Find(filterName) == null)
            {
                return false;
            }
            _selected = filterName;
            return true;
        }

        public bool GetSelectedParameterFilter(ref string filterName) { filterName = _selected; return true; }

        /// <summary>Defines a new filter, a copy of the selected one, under a new name ("User n"), selects it and hands that name back.</summary>
        public bool DefineParameterFilter(ref string selectedFilterName)
        {
            var n = 1;
            while (Find("User " + n) != null)
            {
                n++;
            }
            var name = "User " + n;
            _filters.Add(new KeyValuePair<string, List<string>>(name, new List<string>(Find(_selected))));
            _selected = selectedFilterName = name;
            if (Proxy != null)
            {
                Proxy.OnFilterAdded(name);
            }
            return true;
        }
    }

    /// <summary>The download of the firmware: the proxy asks nothing of the native core.</summary>
    public class DownloadHost : IDownloadManagerProxyCallback, IInteropCallback
    {
    }

    /// <summary>The parameter export/import: the proxy asks nothing of the native core.</summary>
    public class ExportImportHost : IParameterExportImportManagerProxyCallback, IInteropCallback
    {
    }
}
