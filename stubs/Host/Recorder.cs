// Stands for the drive's data recorder and the native core's recorder configurations (host):
// configurations of sampling, trigger and channels; samples computed from the recorded objects
// over the sampling period around the trigger; CSV export and import of the samples.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;

namespace Host
{
    /// <summary>
    /// The data recorder of an axis. Started, it waits for its trigger (a level crossing of the
    /// trigger channel's object, a forced trigger, or at once in continuous mode) and then records
    /// each active channel's object at the sampling period, the preceding part before the trigger.
    /// </summary>
    public class RecorderHost : IDataRecorderManagerProxyCallback, IInteropCallback
    {
        #region Fields and constructor
        public const int Channels = 4;
        private const int Stopped = 0;
        private const int Triggered = 1;
        private const int Running = 2;
        private readonly Drive _drive;
        private readonly List<DataRecorderConfigurationProxy> _configurations = new List<DataRecorderConfigurationProxy>();
        private readonly Dictionary<string, string> _saved = new Dictionary<string, string>();
        private DataRecorderConfigurationProxy _active;
        private int _state = Stopped;
        private int _mode;
        private double _startTime;
        private uint _inhibitTime;
        private List<KeyValuePair<string, List<DataRecorderSample>>> _samples = new List<KeyValuePair<string, List<DataRecorderSample>>>();
        public DataRecorderManagerProxy Proxy;

        public RecorderHost(Drive drive)
        {
            _drive = drive;
            _configurations.Add(CreateConfiguration("Position", "Position", true, 0x6062, 0x6064));
            _configurations.Add(CreateConfiguration("Velocity", "Velocity", true, 0x606C, 0x60FF));
            _active = _configurations[0];
            _drive.ObjectChanged += o => Check();
        }

        /// <summary>The objects a channel can record: the readable numeric objects.</summary>
        public IEnumerable<DriveObject> Recordable
        {
            get { return _drive.Objects.Where(o => o.Type != DataType.String); }
        }

        private DataRecorderConfigurationProxy CreateConfiguration(string uniqueId, string label, bool predefined, params ushort[] indexes)
        {
            var configuration = new DataRecorderConfigurationProxy();
            configuration.InitCallbackInterface(new ConfigurationHost { UniqueId = uniqueId, Label = label, Predefined = predefined });
            configuration.Sampling.InitCallbackInterface(new SamplingHost());
            for (uint i = 0; i < Channels; i++)
            {
                var channel = new DataRecorderChannelProxy();
                var channelHost = new ChannelHost(this, i);
                channel.InitCallbackInterface(channelHost);
                if (i < indexes.Length)
                {
                    channelHost.Select(_drive.Find(indexes[i], 0));
                }
                configuration.AddChannel(channel);
            }
            configuration.Trigger.InitCallbackInterface(new TriggerHost(configuration));
            return configuration;
        }
        #endregion

        #region Recording
        private static T Host<T>(object proxy) where T : class
        {
            var init = proxy as IInteropCallbackInit;
            return init == null ? null : init.GetCallbackInterface() as T;
        }

        /// <summary>The object recorded by a channel, null when the channel is off.</summary>
        private static DriveObject Recorded(DataRecorderChannelProxy channel)
        {
            var host = Host<ChannelHost>(channel);
            return host != null && host.On ? host.ActiveObject : null;
        }

        /// <summary>Looks for the trigger between the start and now and records when it is found.</summary>
        private void Check()
        {
            if (_state != Running || _active == null)
            {
                return;
            }
            var sampling = Host<SamplingHost>(_active.Sampling);
            var trigger = Host<TriggerHost>(_active.Trigger);
            if (_mode != (int)DataRecorderAcquisitionMode.SingleTrigger)
            {
                Record(_drive.Time, sampling, trigger);
                return;
            }
            var triggerObject = trigger.Channel < _active.Channels.Count ? Recorded(_active.Channels[trigger.Channel]) : null;
            if (triggerObject == null)
            {
                return;
            }
            var period = sampling.Period / 1000.0;
            var last = _drive.ValueAt(triggerObject, _startTime);
            for (var t = _startTime + period; t <= _drive.Time + period / 2; t += period)
            {
                var value = _drive.ValueAt(triggerObject, t);
                if (trigger.Crosses(last, value))
                {
                    Record(t, sampling, trigger);
                    return;
                }
                last = value;
            }
        }

        /// <summary>Computes the samples of the active channels around the trigger time, timed from the first sample.</summary>
        private void Record(double triggerTime, SamplingHost sampling, TriggerHost trigger)
        {
            var period = sampling.Period / 1000.0;
            var preceding = (int)Math.Round(sampling.Recorded * trigger.Ratio / 100);
            _samples = new List<KeyValuePair<string, List<DataRecorderSample>>>();
            foreach (var channel in _active.Channels)
            {
                var o = Recorded(channel);
                var samples = new List<DataRecorderSample>();
                for (var i = 0; o != null && i < sampling.Recorded; i++)
                {
                    var t = (i - preceding) * period;
                    samples.Add(new DataRecorderSample(i * period * 1000.0, _drive.ValueAt(o, triggerTime + t)));
                }
                _samples.Add(new KeyValuePair<string, List<DataRecorderSample>>(o == null ? null : o.Name + " [" + o.Unit + "]", samples));
            }
            if (_mode != (int)DataRecorderAcquisitionMode.Continuous)
            {
                SetState(Triggered);
                SetState(Stopped);
            }
            if (Proxy != null)
            {
                Proxy.OnDataRecorderManagerNewSamplesRecorded();
            }
        }

        private void SetState(int state)
        {
            var old = _state;
            _state = state;
            if (old != state && Proxy != null)
            {
                Proxy.OnDataRecorderManagerStateChanged(old, state);
            }
        }

        public bool Start(int mode)
        {
            if (_active == null || mode < 0 || mode > 2 || !_active.Channels.Any(c => Recorded(c) != null))
            {
                return false;
            }
            _mode = mode;
            _startTime = _drive.Time;
            SetState(Running);
            if (mode == (int)DataRecorderAcquisitionMode.ForceTrigger)
            {
                return ForceTrigger();
            }
            Check();
            return true;
        }

        public bool Stop() { SetState(Stopped); return true; }

        public bool ForceTrigger()
        {
            if (_state != Running)
            {
                return false;
            }
            Record(_drive.Time, Host<SamplingHost>(_active.Sampling), Host<TriggerHost>(_active.Trigger));
            return true;
        }

        public bool GetInhibitTime(out uint inhibitTime) { inhibitTime = _inhibitTime; return true; }
        public bool SetInhibitTime(uint inhibitTime) { _inhibitTime = inhibitTime; return true; }
        public bool GetState(out int state) { state = _state; return true; }

        public bool GetSamples(List<DataRecorderChannelSamplesProxy> samples)
        {
            for (var i = 0; i < _samples.Count; i++)
            {
                if (_samples[i].Key != null)
                {
                    var proxy = new DataRecorderChannelSamplesProxy();
                    proxy.InitCallbackInterface(new ChannelSamplesHost((uint)i, _samples[i].Value));
                    samples.Add(proxy);
                }
            }
            return true;
        }

        public bool ReleaseSamples() { return true; }

        public bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies)
        {
            parameterEntryProxies = Recordable.Select(o => EntryHost.Create(_drive, o)).ToList();
            return true;
        }
        #endregion

        #region Configurations
        /// <summary>All settings of a configuration as one text, to compare configurations.</summary>
        private static string Describe(DataRecorderConfigurationProxy c)
        {
            var sampling = Host<SamplingHost>(c.Sampling);
            var trigger = Host<TriggerHost>(c.Trigger);
            return string.Join(";", new object[] { c.AcquisitionMode, sampling.Period, sampling.Max, sampling.Recorded, trigger.Ratio, trigger.Channel, trigger.Mode, trigger.Level }
                .Concat(c.Channels.Select(ch => (object)(Recorded(ch) == null ? "-" : Recorded(ch).Name))));
        }

        private DataRecorderConfigurationProxy Find(string uniqueId)
        {
            return _configurations.FirstOrDefault(c => c.UniqueId == uniqueId);
        }

        public bool CreateRecorderConfiguration(string uniqueId, ref DataRecorderConfigurationProxy configuration)
        {
            if (string.IsNullOrEmpty(uniqueId) || Find(uniqueId) != null)
            {
                return false;
            }
            configuration = CreateConfiguration(uniqueId, uniqueId, false);
            return true;
        }

        public bool GetRecorderConfigurations(List<DataRecorderConfigurationProxy> configurations) { configurations.AddRange(_configurations); return true; }

        public bool GetRecorderConfiguration(string uniqueId, ref DataRecorderConfigurationProxy configuration)
        {
            var found = Find(uniqueId);
            if (found == null)
            {
                return false;
            }
            configuration = found;
            return true;
        }

        /// <summary>Keeps the settings to compare with and makes the configuration the one the recorder records with.</summary>
        public bool SaveRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            if (configuration == null || Find(configuration.UniqueId) == null)
            {
                return false;
            }
            _saved[configuration.UniqueId] = Describe(configuration);
            _active = configuration;
            return true;
        }

        /// <summary>Makes the configuration the one the recorder records with.</summary>
        public bool LoadRecorderConfiguration(string uniqueId, ref DataRecorderConfigurationProxy configuration)
        {
            if (!GetRecorderConfiguration(uniqueId, ref configuration))
            {
                return false;
            }
            _active = configuration;
            return true;
        }

        public bool InsertRecorderConfiguration(int index, DataRecorderConfigurationProxy configuration)
        {
            if (configuration == null || Find(configuration.UniqueId) != null || index < 0 || index > _configurations.Count)
            {
                return false;
            }
            _configurations.Insert(index, configuration);
            return true;
        }

        public bool DeleteRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            if (configuration == null || configuration.Predefined || !_configurations.Remove(configuration))
            {
                return false;
            }
            _saved.Remove(configuration.UniqueId);
            if (_active == configuration)
            {
                _active = _configurations[0];
            }
            return true;
        }

        /// <summary>Copies the settings into the custom configuration of the same unique id.</summary>
        public bool UpdateCustomRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            var custom = configuration == null ? null : Find(configuration.UniqueId);
            if (custom == null || custom.Predefined)
            {
                return false;
            }
            if (custom != configuration)
            {
                custom.CopyFrom(configuration);
            }
            if (Proxy != null)
            {
                Proxy.OnDataRecorderManagerUpdated();
            }
            return true;
        }

        public bool CompareRecorderConfigurations(DataRecorderConfigurationProxy configuration1, DataRecorderConfigurationProxy configuration2, ref bool equal)
        {
            if (configuration1 == null || configuration2 == null)
            {
                return false;
            }
            equal = Describe(configuration1) == Describe(configuration2);
            return true;
        }

        public bool IsRecorderConfigurationChanged(string uniqueId, DataRecorderConfigurationProxy configuration, ref bool changed)
        {
            string saved;
            if (configuration == null || !_saved.TryGetValue(uniqueId, out saved))
            {
                return false;
            }
            changed = saved != Describe(configuration);
            return true;
        }
        #endregion

        #region CSV
        /// <summary>One line per sample: the time in ms and the value of each recorded channel.</summary>
        public bool ExportRecorderDataToCsvFile(string fileName, DataRecorderConfigurationProxy configuration, out int errorInfo)
        {
            var channels = _samples.Where(s => s.Key != null).ToList();
            if (channels.Count == 0)
            {
                errorInfo = (int)DataRecorderManagerProxy.DataRecorderExportError.ExportAborted;
                return false;
            }
            var lines = new List<string> { string.Join(";", new[] { "Time [ms]" }.Concat(channels.Select(c => c.Key))) };
            for (var i = 0; i < channels[0].Value.Count; i++)
            {
                lines.Add(string.Join(";", new[] { channels[0].Value[i].Timestamp }.Concat(channels.Select(c => c.Value[i].Value))
                    .Select(v => v.ToString(CultureInfo.InvariantCulture))));
            }
            try
            {
                File.WriteAllLines(fileName, lines);
            }
            catch (IOException)
            {
                errorInfo = (int)DataRecorderManagerProxy.DataRecorderExportError.FileInUse;
                return false;
            }
            catch (Exception)
            {
                errorInfo = (int)DataRecorderManagerProxy.DataRecorderExportError.UnknownError;
                return false;
            }
            errorInfo = (int)DataRecorderManagerProxy.DataRecorderExportError.Succeeded;
            return true;
        }

        public bool ImportRecorderDataFromCsvFile(string fileName, out int errorInfo)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(fileName);
            }
            catch (Exception)
            {
                errorInfo = (int)DataRecorderManagerProxy.DataRecorderImportError.UnknownError;
                return false;
            }
            var header = lines.Length > 0 ? lines[0].Split(';') : new string[0];
            var samples = header.Skip(1).Select(h => new KeyValuePair<string, List<DataRecorderSample>>(h, new List<DataRecorderSample>())).ToList();
            foreach (var line in lines.Skip(1))
            {
                var cells = line.Split(';');
                double[] values;
                try
                {
                    values = cells.Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
                }
                catch (FormatException)
                {
                    values = null;
                }
                if (values == null || values.Length != header.Length)
                {
                    errorInfo = (int)DataRecorderManagerProxy.DataRecorderImportError.FileCorrupt;
                    return false;
                }
                for (var c = 0; c < samples.Count; c++)
                {
                    samples[c].Value.Add(new DataRecorderSample(values[0], values[c + 1]));
                }
            }
            if (samples.Count == 0)
            {
                errorInfo = (int)DataRecorderManagerProxy.DataRecorderImportError.FileCorrupt;
                return false;
            }
            _samples = samples;
            errorInfo = (int)DataRecorderManagerProxy.DataRecorderImportError.Succeeded;
            if (Proxy != null)
            {
                Proxy.OnDataRecorderManagerNewSamplesRecorded();
            }
            return true;
        }
        #endregion

        #region Channel variables
        /// <summary>A selectable variable of a channel: one recordable object.</summary>
        public DataRecorderChannelVariableProxy CreateVariable(ChannelHost channel, DriveObject o)
        {
            var variable = new DataRecorderChannelVariableProxy();
            variable.InitCallbackInterface(new VariableHost(_drive, channel, o));
            return variable;
        }
        #endregion
    }

    /// <summary>Identity and acquisition mode of a recorder configuration.</summary>
    public class ConfigurationHost : IDataRecorderConfigurationProxyCallback, IInteropCallback
    {
        public string UniqueId;
        public string Label;
        public bool Predefined;
        public int Mode = (int)DataRecorderAcquisitionMode.SingleTrigger;

        public string GetUniqueId() { return UniqueId; }
        public string GetLabel() { return Label; }
        public bool SetUniqueId(string uniqueId) { if (Predefined || string.IsNullOrEmpty(uniqueId)) return false; UniqueId = uniqueId; return true; }
        public bool SetLabel(string label) { Label = label; return true; }
        public bool IsPredefined() { return Predefined; }
        public int GetAcquisitionMode() { return Mode; }
        public bool SetAcquisitionMode(int mode) { if (mode < 0 || mode > 2) return false; Mode = mode; return true; }
    }

    /// <summary>
    /// Sampling period (ms), buffer size and recorded samples; the total time is period times
    /// recorded samples, so setting it sets the number of recorded samples.
    /// </summary>
    public class SamplingHost : IDataRecorderSamplingProxyCallback, IInteropCallback
    {
        private const double MinPeriod = 0.1;
        private const double MaxPeriod = 1000;
        private const int MinSamples = 16;
        private const int MaxSamples = 8192;
        public double Period = 1;
        public int Max = 1000;
        public int Recorded = 1000;

        public bool GetSamplingPeriod(ref double samplingPeriod, ref string unit, ref uint decimalPlaces) { samplingPeriod = Period; unit = "ms"; decimalPlaces = 1; return true; }
        public bool GetSamplingPeriodRange(ref double minSamplingPeriod, ref double maxSamplingPeriod) { minSamplingPeriod = MinPeriod; maxSamplingPeriod = MaxPeriod; return true; }
        public bool SetSamplingPeriod(double samplingPeriod, string unit, uint decimalPlaces) { return unit == "ms" && SetSamplingPeriod(samplingPeriod); }
        public bool SetSamplingPeriod(double samplingPeriod) { if (samplingPeriod < MinPeriod || samplingPeriod > MaxPeriod) return false; Period = samplingPeriod; return true; }
        public bool GetMaxNbOfSamples(ref int maxNbOfSamples) { maxNbOfSamples = Max; return true; }
        public bool GetMaxNbOfSamplesRange(ref int minMaxNbOfSamples, ref int maxMaxNbOfSamples) { minMaxNbOfSamples = MinSamples; maxMaxNbOfSamples = MaxSamples; return true; }
        public bool SetMaxNbOfSamples(int maxNbOfSamples) { if (maxNbOfSamples < MinSamples || maxNbOfSamples > MaxSamples) return false; Max = maxNbOfSamples; Recorded = Math.Min(Recorded, Max); return true; }
        public bool GetNbOfRecordedSamples(ref int nbOfSamples) { nbOfSamples = Recorded; return true; }
        public bool GetNbOfRecordedSamplesRange(ref int minNbOfSamples, ref int maxNbOfSamples) { minNbOfSamples = MinSamples; maxNbOfSamples = Max; return true; }
        public bool SetNbOfRecordedSamples(int nbOfSamples) { if (nbOfSamples < MinSamples || nbOfSamples > Max) return false; Recorded = nbOfSamples; return true; }
        public bool GetTotalTime(ref double totalTime, ref string unit, ref uint decimalPlaces) { totalTime = Period * Recorded; unit = "ms"; decimalPlaces = 1; return true; }
        public bool GetTotalTimeRange(ref double minTotalTime, ref double maxTotalTime) { minTotalTime = Period * MinSamples; maxTotalTime = Period * Max; return true; }
        public bool SetTotalTime(double totalTime) { return SetNbOfRecordedSamples((int)Math.Round(totalTime / Period)); }
    }

    /// <summary>
    /// Trigger of a configuration: group "Channel", a trigger per channel, rising or falling edge
    /// through the level attribute, and the share of samples preceding the trigger (percent, as the
    /// recorder panel's 0/25/50/75/100 buttons write it).
    /// </summary>
    public class TriggerHost : IDataRecorderTriggerProxyCallback, IInteropCallback
    {
        private const string Group = "Channel";
        private static readonly string[] Modes = { "Rising edge", "Falling edge" };
        private readonly DataRecorderConfigurationProxy _configuration;
        public int Channel;
        public string Mode = Modes[0];
        public double Ratio = 10;
        public double Level;

        public TriggerHost(DataRecorderConfigurationProxy configuration)
        {
            _configuration = configuration;
        }

        public bool Crosses(double before, double after)
        {
            return Mode == Modes[0] ? before < Level && after >= Level : before > Level && after <= Level;
        }

        private SamplingHost Sampling
        {
            get { return (SamplingHost)_configuration.Sampling.GetCallbackInterface(); }
        }

        private static string TriggerName(int channel) { return "Channel " + (channel + 1); }

        public bool GetPrecedingTime(ref double precedingTime, ref string unit, ref uint decimalPlaces) { precedingTime = Ratio / 100 * Sampling.Period * Sampling.Recorded; unit = "ms"; decimalPlaces = 1; return true; }
        public bool SetPrecedingTime(double precedingTime, string unit, uint decimalPlaces) { return unit == "ms" && SetPrecedingTime(precedingTime); }
        public bool SetPrecedingTime(double precedingTime) { return SetPrecedingSamplesRatio(100 * precedingTime / (Sampling.Period * Sampling.Recorded)); }
        public bool GetPrecedingSamplesRatio(ref double precedingSamplesRatio) { precedingSamplesRatio = Ratio; return true; }
        public bool SetPrecedingSamplesRatio(double precedingSamplesRatio) { if (precedingSamplesRatio < 0 || precedingSamplesRatio > 100) return false; Ratio = precedingSamplesRatio; return true; }
        public bool GetActiveTriggerGroup(ref string triggerGroup) { triggerGroup = Group; return true; }
        public bool SetActiveTriggerGroup(string triggerGroup) { return triggerGroup == Group; }
        public bool GetTriggerGroupSelection(List<string> triggerGroupList) { triggerGroupList.Add(Group); return true; }
        public bool GetActiveTrigger(ref string trigger) { trigger = TriggerName(Channel); return true; }

        public bool SetActiveTrigger(string trigger)
        {
            for (var i = 0; i < RecorderHost.Channels; i++)
            {
                if (TriggerName(i) == trigger)
                {
                    Channel = i;
                    return true;
                }
            }
            return false;
        }

        public bool GetTriggerSelection(List<string> triggerList) { triggerList.AddRange(Enumerable.Range(0, RecorderHost.Channels).Select(TriggerName)); return true; }
        public bool GetActiveTriggerMode(ref string triggerMode) { triggerMode = Mode; return true; }
        public bool SetActiveTriggerMode(string triggerMode) { if (!Modes.Contains(triggerMode)) return false; Mode = triggerMode; return true; }
        public bool GetTriggerModeSelection(List<string> triggerModeList) { triggerModeList.AddRange(Modes); return true; }

        public bool GetAttributeList(List<DataRecorderTriggerAttributeProxy> attributeList)
        {
            var attribute = new DataRecorderTriggerAttributeProxy();
            attribute.InitCallbackInterface(new TriggerLevelHost(this, _configuration));
            attributeList.Add(attribute);
            return true;
        }

        public bool UpdateAttributes() { return true; }
    }

    /// <summary>The trigger level, in the unit and range of the trigger channel's object.</summary>
    public class TriggerLevelHost : IDataRecorderTriggerAttributeProxyCallback, IInteropCallback
    {
        private readonly TriggerHost _trigger;
        private readonly DataRecorderConfigurationProxy _configuration;

        public TriggerLevelHost(TriggerHost trigger, DataRecorderConfigurationProxy configuration)
        {
            _trigger = trigger;
            _configuration = configuration;
        }

        private DriveObject Object
        {
            get
            {
                var channel = (ChannelHost)_configuration.Channels[_trigger.Channel].GetCallbackInterface();
                return channel.ActiveObject;
            }
        }

        public string GetName() { return "Level"; }
        public bool GetDefaultValueFormat(ref ValueFormat valueFormat, ref uint decimalPlaces) { valueFormat = ValueFormat.Dec; decimalPlaces = 0; return true; }
        public bool GetValue(ref double value, ref string unit) { value = _trigger.Level; unit = Object == null ? "" : Object.Unit; return true; }

        public bool SetValue(double value)
        {
            if (Object == null || value < Object.Min || value > Object.Max)
            {
                return false;
            }
            _trigger.Level = value;
            return true;
        }

        public bool GetRange(ref double minValue, ref double maxValue)
        {
            if (Object == null)
            {
                return false;
            }
            minValue = Object.Min;
            maxValue = Object.Max;
            return true;
        }

        public bool GetChannelIndex(ref int channelIndex) { channelIndex = _trigger.Channel; return true; }
    }

    /// <summary>A recorder channel: on or off, and the variable (object) it records when on.</summary>
    public class ChannelHost : IDataRecorderChannelProxyCallback, IInteropCallback
    {
        private readonly RecorderHost _recorder;
        private readonly List<DataRecorderChannelVariableProxy> _variables = new List<DataRecorderChannelVariableProxy>();
        public uint Index;
        public bool On;
        public DriveObject ActiveObject;

        public ChannelHost(RecorderHost recorder, uint index)
        {
            _recorder = recorder;
            Index = index;
            foreach (var o in recorder.Recordable)
            {
                _variables.Add(recorder.CreateVariable(this, o));
            }
        }

        public void Select(DriveObject o)
        {
            ActiveObject = o;
            On = o != null;
        }

        private static DriveObject ObjectOf(DataRecorderChannelVariableProxy variable)
        {
            var host = variable == null ? null : variable.GetCallbackInterface() as VariableHost;
            return host == null ? null : host.Object;
        }

        public bool SetChannelIndex(uint channelIndex) { return channelIndex == Index; }
        public bool GetChannelIndex(ref uint channelIndex) { channelIndex = Index; return true; }

        /// <summary>Takes a variable of another channel too, by its object.</summary>
        public bool SetActiveVariable(DataRecorderChannelVariableProxy activeVariable)
        {
            var o = ObjectOf(activeVariable);
            if (o == null || !_variables.Any(v => ObjectOf(v) == o))
            {
                return false;
            }
            ActiveObject = o;
            return true;
        }

        public bool ResetActiveVariable() { ActiveObject = null; return true; }

        public bool GetActiveVariable(ref DataRecorderChannelVariableProxy activeVariable)
        {
            activeVariable = _variables.FirstOrDefault(v => ObjectOf(v) == ActiveObject);
            return activeVariable != null;
        }

        public bool AddVariable(DataRecorderChannelVariableProxy variable)
        {
            if (ObjectOf(variable) == null || _variables.Any(v => ObjectOf(v) == ObjectOf(variable)))
            {
                return false;
            }
            _variables.Add(variable);
            return true;
        }

        public bool GetVariableList(List<DataRecorderChannelVariableProxy> variableList) { variableList.AddRange(_variables); return true; }
        public bool IsActive(ref bool active) { active = On; return true; }
        public bool SetActive(bool active) { On = active; return true; }
    }

    /// <summary>A variable of a channel: a recordable object, addressed by label or index and subindex.</summary>
    public class VariableHost : IDataRecorderChannelVariableProxyCallback, IInteropCallback
    {
        private readonly Drive _drive;
        private readonly ChannelHost _channel;
        public DriveObject Object;

        public VariableHost(Drive drive, ChannelHost channel, DriveObject o)
        {
            _drive = drive;
            _channel = channel;
            Object = o;
        }

        private bool Take(DriveObject o)
        {
            if (o == null || o.Type == DataType.String)
            {
                return false;
            }
            Object = o;
            return true;
        }

        public bool SetLabel(string uniqueId) { return Take(_drive.Find(uniqueId)); }
        public bool GetLabel(ref string uniqueId) { uniqueId = Object.Name; return true; }
        public bool SetVariable(ushort index, byte subIndex) { return Take(_drive.Find(index, subIndex)); }
        public bool GetVariable(ref ushort index, ref byte subIndex) { index = Object.Index; subIndex = Object.SubIndex; return true; }
        public bool IsActive(ref bool active) { active = _channel.ActiveObject == Object; return true; }
        public ParameterEntryProxy GetVariableParameter() { return EntryHost.Create(_drive, Object); }
        public bool ResetVariableParameter() { return true; }
    }

    /// <summary>The recorded samples of one channel.</summary>
    public class ChannelSamplesHost : IDataRecorderChannelSamplesProxyCallback, IInteropCallback
    {
        private readonly uint _index;
        private readonly List<DataRecorderSample> _samples;

        public ChannelSamplesHost(uint index, List<DataRecorderSample> samples)
        {
            _index = index;
            _samples = samples;
        }

        public bool GetChannelIndex(out uint index) { index = _index; return true; }

        public bool GetSamples(List<DataRecorderSampleProxy> samples)
        {
            foreach (var sample in _samples)
            {
                var proxy = new DataRecorderSampleProxy();
                proxy.InitCallbackInterface(new SampleHost(sample.Timestamp, sample.Value));
                samples.Add(proxy);
            }
            return true;
        }

        public bool ReleaseSamples() { return true; }
    }

    /// <summary>One sample: timestamp (ms from the first sample) and value.</summary>
    public class SampleHost : IDataRecorderSampleProxyCallback, IInteropCallback
    {
        private readonly double _timestamp;
        private readonly double _value;

        public SampleHost(double timestamp, double value)
        {
            _timestamp = timestamp;
            _value = value;
        }

        public bool GetValue(out double value) { value = _value; return true; }
        public bool GetTimestamp(out double timestamp) { timestamp = _timestamp; return true; }
    }
}
