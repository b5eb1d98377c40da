// Stands for the drive behind the native core (host): the objects of drive.txt with their working,
// saved and default values, the CiA-402 device state machine, the motion, the absolute encoder
// commands, the digital inputs/outputs and the history of messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace Host
{
    /// <summary>
    /// One object of the data file: address, type, access, default, range, unit, labels, struct variables.
    /// </summary>
    public class DriveObject
    {
        public ushort Index;
        public byte SubIndex;
        public string Name;
        public DataType Type;
        public AccessType Access;
        public bool Persistent;
        public string Default;
        public double Min;
        public double Max;
        public string Unit;
        public string Group;
        public bool Expert;
        public SortedDictionary<long, string> Labels = new SortedDictionary<long, string>();
        public List<StructVariable> Variables = new List<StructVariable>();

        public uint Key
        {
            get { return Drive.KeyOf(Index, SubIndex); }
        }

        public bool Writable
        {
            get { return Access == AccessType.ReadWrite || Access == AccessType.Write; }
        }

        public uint SizeInBits
        {
            get
            {
                switch (Type)
                {
                    case DataType.Int8: case DataType.UInt8: case DataType.Boolean: return 8;
                    case DataType.Int16: case DataType.UInt16: return 16;
                    case DataType.Int32: case DataType.UInt32: case DataType.Float: return 32;
                    case DataType.String: return (uint)(8 * Default.Length);
                    default: return 64;
                }
            }
        }

        public StructVariable Variable(string id)
        {
            return Variables.FirstOrDefault(v => v.Id == id);
        }

        /// <summary>
        /// Text of a value in the given format: hex, label of an enumerated value, or decimal.
        /// </summary>
        public string Format(double value, ValueFormat format)
        {
            string label;
            if (format == ValueFormat.Hex)
            {
                return "0x" + ((long)value).ToString("X", CultureInfo.InvariantCulture);
            }
            if (format == ValueFormat.Enum && Labels.TryGetValue((long)value, out label))
            {
                return label;
            }
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a label, a hex ("0x..") or a decimal text.
        /// </summary>
        public bool Parse(string text, out double value)
        {
            value = 0;
            if (text == null)
            {
                return false;
            }
            text = text.Trim();
            var label = Labels.FirstOrDefault(l => l.Value == text);
            if (label.Value != null)
            {
                value = label.Key;
                return true;
            }
            long hex;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) &&
                long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hex))
            {
                value = hex;
                return true;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// True when the value is in range and, for enumerated objects, one of the labelled values.
        /// </summary>
        public bool Accepts(double value)
        {
            return value >= Min && value <= Max && (Labels.Count == 0 || Labels.ContainsKey((long)value));
        }
    }

    /// <summary>
    /// A bit field of a struct object.
    /// </summary>
    public class StructVariable
    {
        public string Id;
        public int Offset;
        public int Size;
        public SortedDictionary<long, string> Labels = new SortedDictionary<long, string>();

        public double Get(double structValue)
        {
            return ((ulong)structValue >> Offset) & ((1UL << Size) - 1);
        }

        public double Set(double structValue, double value)
        {
            var mask = ((1UL << Size) - 1) << Offset;
            return ((ulong)structValue & ~mask) | (((ulong)value << Offset) & mask);
        }
    }

    /// <summary>
    /// One message of the history.
    /// </summary>
    public class HistoryEntry
    {
        public HistoryMessageType Type;
        public string Source;
        public string Message;
        public string Description;
        public ushort ErrorCode;
        public List<HistoryMessageSolution> Solutions = new List<HistoryMessageSolution>();
    }

    /// <summary>
    /// A finished move: from position P0 at time T0 to P1 at T1 (seconds of the drive clock).
    /// </summary>
    public class Move
    {
        public double T0;
        public double T1;
        public double P0;
        public double P1;
    }

    /// <summary>
    /// The object store of one device (the controller or an axis) and the logic behind its objects.
    /// </summary>
    public class Drive
    {
        #region CiA-402 states
        public enum State
        {
            NotReadyToSwitchOn,
            SwitchOnDisabled,
            ReadyToSwitchOn,
            SwitchedOn,
            OperationEnabled,
            QuickStopActive,
            Fault
        }
        #endregion

        #region Fields
        private readonly Dictionary<uint, DriveObject> _objects = new Dictionary<uint, DriveObject>();
        private readonly Dictionary<uint, double> _working = new Dictionary<uint, double>();
        private readonly Dictionary<uint, double> _saved = new Dictionary<uint, double>();
        private State _state = State.SwitchOnDisabled;
        private ushort _lastControlword;
        #endregion

        #region Constructor
        public Drive(string name, IEnumerable<DriveObject> objects)
        {
            Name = name;
            foreach (var o in objects)
            {
                _objects[o.Key] = o;
                double value;
                o.Parse(o.Default, out value);
                _working[o.Key] = value;
                _saved[o.Key] = value;
            }
            History = new List<HistoryEntry>();
            Moves = new List<Move>();
            UpdateInputs();
        }
        #endregion

        #region Properties and events
        public string Name { get; private set; }
        public List<HistoryEntry> History { get; private set; }
        public List<Move> Moves { get; private set; }
        /// <summary>Drive clock in seconds: moves advance it by their duration.</summary>
        public double Time { get; set; }
        public State DeviceState
        {
            get { return _state; }
        }
        public IEnumerable<DriveObject> Objects
        {
            get { return _objects.Values.OrderBy(o => o.Key); }
        }
        /// <summary>Raised with each object whose working value changed.</summary>
        public event Action<DriveObject> ObjectChanged;
        public event Action<Cia402Status, Cia402Status> Cia402StatusChanged;
        public event Action HistoryChanged;

        public Cia402Status Cia402Status
        {
            get
            {
                switch (_state)
                {
                    case State.OperationEnabled: return Cia402Status.Enabled;
                    case State.Fault: return Cia402Status.Fault;
                    default: return Cia402Status.Disabled;
                }
            }
        }
        #endregion

        #region Data file
        public static uint KeyOf(ushort index, byte subIndex)
        {
            return ((uint)index << 8) | subIndex;
        }

        /// <summary>
        /// Lines of the data file beside the host for one scope, split into their columns.
        /// </summary>
        public static List<string[]> ReadLines(string scope)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "drive.txt");
            return File.ReadAllLines(path)
                .Where(l => l.StartsWith(scope + ";"))
                .Select(l => l.Split(';'))
                .ToList();
        }

        public static List<DriveObject> ReadObjects(string scope)
        {
            var list = new List<DriveObject>();
            foreach (var c in ReadLines(scope))
            {
                var o = new DriveObject
                {
                    Index = ushort.Parse(c[1], NumberStyles.HexNumber),
                    SubIndex = byte.Parse(c[2], NumberStyles.HexNumber),
                    Name = c[3],
                    Type = (DataType)Enum.Parse(typeof(DataType), c[4], true),
                    Access = c[5] == "const" ? AccessType.Const : c[5] == "ro" ? AccessType.Read : AccessType.ReadWrite,
                    Persistent = c[5] == "rw",
                    Default = c[6],
                    Min = c[7].Length > 0 ? double.Parse(c[7], CultureInfo.InvariantCulture) : double.MinValue,
                    Max = c[8].Length > 0 ? double.Parse(c[8], CultureInfo.InvariantCulture) : double.MaxValue,
                    Unit = c[9],
                    Group = c[10],
                    Expert = c[11] == "E"
                };
                foreach (var label in c[12].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var pair = label.Split('=');
                    o.Labels[long.Parse(pair[0], CultureInfo.InvariantCulture)] = pair[1];
                }
                foreach (var variable in c[13].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var part = variable.Split(':');
                    var v = new StructVariable { Id = part[0], Offset = int.Parse(part[1]), Size = int.Parse(part[2]) };
                    foreach (var label in part.Skip(3).SelectMany(l => l.Split(',')).Select(l => l.Split('=')))
                    {
                        v.Labels[long.Parse(label[0], CultureInfo.InvariantCulture)] = label[1];
                    }
                    o.Variables.Add(v);
                }
                list.Add(o);
            }
            return list;
        }
        #endregion

        #region Object access
        public DriveObject Find(ushort index, byte subIndex)
        {
            DriveObject o;
            _objects.TryGetValue(KeyOf(index, subIndex), out o);
            return o;
        }

        public DriveObject Find(string uniqueId)
        {
            return _objects.Values.FirstOrDefault(o => o.Name == uniqueId);
        }

        public double Get(ushort index, byte subIndex)
        {
            double value;
            _working.TryGetValue(KeyOf(index, subIndex), out value);
            return value;
        }

        /// <summary>
        /// Write from outside (the bus): rejected for unknown and read-only objects and values out of
        /// range; then the drive reacts to the new value.
        /// </summary>
        public bool Write(ushort index, byte subIndex, double value)
        {
            var o = Find(index, subIndex);
            if (o == null || !o.Writable || !o.Accepts(value))
            {
                return false;
            }
            Set(o, value);
            React(o, value);
            return true;
        }

        /// <summary>
        /// Sets a working value inside the drive, without checks, and tells who listens.
        /// </summary>
        private void Set(DriveObject o, double value)
        {
            var old = _working[o.Key];
            _working[o.Key] = value;
            if (old != value && ObjectChanged != null)
            {
                ObjectChanged(o);
            }
        }

        private void Set(ushort index, byte subIndex, double value)
        {
            var o = Find(index, subIndex);
            if (o != null)
            {
                Set(o, value);
            }
        }
        #endregion

        #region Store, restore, reset
        /// <summary>Copies the working values of the persistent objects to the saved ones.</summary>
        public void Save()
        {
            foreach (var o in _objects.Values.Where(o => o.Persistent))
            {
                _saved[o.Key] = _working[o.Key];
            }
            AddHistory(HistoryMessageType.Info, "Parameters saved", "", 0);
        }

        /// <summary>Sets the working values of the persistent objects to their defaults.</summary>
        public void RestoreDefaults()
        {
            foreach (var o in _objects.Values.Where(o => o.Persistent))
            {
                double value;
                o.Parse(o.Default, out value);
                Set(o, value);
            }
            UpdateInputs();
            AddHistory(HistoryMessageType.Info, "Default parameters restored", "", 0);
        }

        /// <summary>A reset: working values back to the saved ones and the device state machine restarted.</summary>
        public void Reset()
        {
            foreach (var o in _objects.Values)
            {
                Set(o, _saved[o.Key]);
            }
            _lastControlword = 0;
            TargetReached = false;
            ChangeState(State.SwitchOnDisabled);
            UpdateInputs();
            AddHistory(HistoryMessageType.Info, "Device reset", "", 0);
        }

        /// <summary>The working values of the persistent objects (a data set).</summary>
        public Dictionary<uint, double> Snapshot()
        {
            return _objects.Values.Where(o => o.Persistent).ToDictionary(o => o.Key, o => _working[o.Key]);
        }

        /// <summary>Writes a data set back into the working values.</summary>
        public void Apply(Dictionary<uint, double> dataSet)
        {
            foreach (var pair in dataSet)
            {
                Set(_objects[pair.Key], pair.Value);
            }
            UpdateInputs();
        }
        #endregion

        #region History and faults
        public void AddHistory(HistoryMessageType type, string message, string description, ushort errorCode, params HistoryMessageSolution[] solutions)
        {
            History.Add(new HistoryEntry
            {
                Type = type,
                Source = Name,
                Message = message,
                Description = description,
                ErrorCode = errorCode,
                Solutions = solutions.ToList()
            });
            if (HistoryChanged != null)
            {
                HistoryChanged();
            }
        }

        /// <summary>An error found by the drive: it stops, goes to Fault and reports the error.</summary>
        public void Fault(ushort errorCode, string message)
        {
            Set(0x603F, 0, errorCode);
            Set(0x606C, 0, 0);
            ChangeState(State.Fault);
            AddHistory(HistoryMessageType.Error, message, "Error 0x" + errorCode.ToString("X4"), errorCode,
                HistoryMessageSolution.Diagnostic);
        }
        #endregion

        #region CiA-402 state machine
        private void ChangeState(State state)
        {
            var oldStatus = Cia402Status;
            _state = state;
            UpdateStatusword();
            if (oldStatus != Cia402Status && Cia402StatusChanged != null)
            {
                Cia402StatusChanged(oldStatus, Cia402Status);
            }
        }

        private void UpdateStatusword()
        {
            StatuswordBits bits;
            switch (_state)
            {
                case State.SwitchOnDisabled: bits = StatuswordBits.SwitchOnDisabled; break;
                case State.ReadyToSwitchOn: bits = StatuswordBits.ReadyToSwitchOn; break;
                case State.SwitchedOn: bits = StatuswordBits.SwitchedOn; break;
                case State.OperationEnabled: bits = StatuswordBits.OperationEnabled; break;
                case State.QuickStopActive: bits = StatuswordBits.QuickStopActive; break;
                case State.Fault: bits = StatuswordBits.Fault; break;
                default: bits = StatuswordBits.NotReadyToSwitchOn; break;
            }
            var value = (int)bits;
            if (TargetReached)
            {
                value |= (int)StatuswordBits.TargetReached;
            }
            // Bit 12 in profile velocity mode: speed is 0.
            if (Get(0x6061, 0) == (int)Cia402OperationMode.ProfileVelocityMode && Get(0x606C, 0) == 0)
            {
                value |= 0x1000;
            }
            Set(0x6041, 0, value);
        }

        public bool TargetReached { get; private set; }

        /// <summary>Device control commands of the controlword (CiA-402).</summary>
        private void Controlword(ushort cw)
        {
            var rising = (ushort)(cw & ~_lastControlword);
            _lastControlword = cw;
            if (_state == State.Fault)
            {
                if ((rising & 0x80) != 0)
                {
                    Set(0x603F, 0, 0);
                    ChangeState(State.SwitchOnDisabled);
                }
                return;
            }
            if ((cw & 0x02) == 0)
            {
                ChangeState(State.SwitchOnDisabled);
            }
            else if ((cw & 0x06) == 0x02)
            {
                if (_state == State.OperationEnabled)
                {
                    Set(0x606C, 0, 0);
                    // Option codes 1 to 4 end the quick stop by disabling the drive, 5 to 8 stay in it.
                    var option = Get(0x605A, 0);
                    ChangeState(option >= 5 ? State.QuickStopActive : State.SwitchOnDisabled);
                }
                else if (_state != State.QuickStopActive)
                {
                    ChangeState(State.SwitchOnDisabled);
                }
            }
            else if ((cw & 0x87) == 0x06)
            {
                if (_state == State.SwitchOnDisabled || _state == State.SwitchedOn || _state == State.OperationEnabled)
                {
                    ChangeState(State.ReadyToSwitchOn);
                }
            }
            else if ((cw & 0x8F) == 0x07)
            {
                if (_state == State.ReadyToSwitchOn || _state == State.OperationEnabled)
                {
                    ChangeState(State.SwitchedOn);
                }
            }
            else if ((cw & 0x8F) == 0x0F)
            {
                if (_state == State.SwitchedOn || _state == State.QuickStopActive)
                {
                    ChangeState(State.OperationEnabled);
                }
                if (_state == State.OperationEnabled && (rising & 0x10) != 0 && Get(0x6060, 0) == (int)Cia402OperationMode.ProfilePositionMode)
                {
                    var target = Get(0x607A, 0);
                    MoveTo((cw & 0x40) != 0 ? Get(0x6064, 0) + target : target);
                }
                if ((cw & 0x100) != 0)
                {
                    Set(0x606C, 0, 0);
                    UpdateStatusword();
                }
            }
        }
        #endregion

        #region Motion
        /// <summary>Encoder increments per second at a speed in rpm.</summary>
        private double IncrementsPerSecond(double rpm)
        {
            return rpm * Get(0x3000, 5) / 60.0;
        }

        /// <summary>
        /// Runs a profile position move to the target (clipped to the position limits) at the
        /// profile velocity; the drive clock advances by its duration.
        /// </summary>
        private void MoveTo(double target)
        {
            target = Math.Max(Get(0x607D, 1), Math.Min(Get(0x607D, 2), target));
            var start = Get(0x6064, 0);
            var speed = IncrementsPerSecond(Get(0x6081, 0));
            var move = new Move { T0 = Time, P0 = start, P1 = target, T1 = Time + Math.Abs(target - start) / speed };
            Moves.Add(move);
            Time = move.T1;
            Set(0x6062, 0, target);
            Set(0x6064, 0, target);
            Set(0x606C, 0, 0);
            TargetReached = true;
            UpdateStatusword();
        }

        /// <summary>Value of an object at a time of the drive clock: positions and velocity follow the moves.</summary>
        public double ValueAt(DriveObject o, double t)
        {
            var key = o.Key;
            if (key == KeyOf(0x6064, 0) || key == KeyOf(0x6062, 0) || key == KeyOf(0x606C, 0))
            {
                var move = Moves.LastOrDefault(m => m.T0 <= t);
                if (move == null)
                {
                    return key == KeyOf(0x606C, 0) ? 0 : Moves.Count > 0 ? Moves[0].P0 : Get(o.Index, o.SubIndex);
                }
                var running = t < move.T1;
                if (key == KeyOf(0x606C, 0))
                {
                    return running ? Math.Sign(move.P1 - move.P0) * Get(0x6081, 0) : 0;
                }
                return running ? move.P0 + (move.P1 - move.P0) * (t - move.T0) / (move.T1 - move.T0) : move.P1;
            }
            return Get(o.Index, o.SubIndex);
        }
        #endregion

        #region Reactions
        /// <summary>
        /// What the drive does after a write: device control, mode display, velocity, encoder
        /// commands and the digital inputs/outputs.
        /// </summary>
        private void React(DriveObject o, double value)
        {
            switch (o.Key)
            {
                case 0x604000:
                    TargetReached = (_state == State.OperationEnabled) && TargetReached && ((ushort)value & 0x10) == 0;
                    Controlword((ushort)value);
                    break;
                case 0x606000:
                    Set(0x6061, 0, value);
                    UpdateStatusword();
                    break;
                case 0x60FF00:
                    if (_state == State.OperationEnabled && Get(0x6061, 0) == (int)Cia402OperationMode.ProfileVelocityMode)
                    {
                        Set(0x606C, 0, value);
                        TargetReached = true;
                        UpdateStatusword();
                    }
                    break;
                case 0x301401:
                    BissCommand((int)value);
                    break;
                case 0x301301:
                    EnDatCommand((int)value);
                    break;
                case 0x314102:
                case 0x314201:
                case 0x314202:
                case 0x314203:
                case 0x314204:
                case 0x315001:
                case 0x315002:
                case 0x315101:
                case 0x315102:
                    UpdateInputs();
                    break;
                case 0x60FE01:
                    // Physical outputs: each output with a functionality takes the bit of it.
                    var outputs = (long)Get(0x3150, 1);
                    for (byte j = 1; j <= 2; j++)
                    {
                        if (Get(0x3151, j) < 32)
                        {
                            outputs = ((long)value & (1L << (int)Get(0x3151, j))) != 0 ? outputs | (1L << (j - 1)) : outputs & ~(1L << (j - 1));
                        }
                    }
                    Set(0x3150, 1, outputs);
                    UpdateInputs();
                    break;
            }
        }

        /// <summary>
        /// BiSS encoder commands: identify reads the attached encoder's identity and data bits,
        /// reinitialize checks the settings; both end in the statusword (status idle or error, and
        /// the error code).
        /// </summary>
        private void BissCommand(int command)
        {
            int error = 0;
            if (command == 1)
            {
                // The attached BiSS encoder: 13 single-turn and 12 multi-turn bits.
                Set(0x3014, 0x6, (0x0C << 8) | 0x0D);
                Set(0x3014, 0x7, 25);
                Set(0x3014, 0xB, 0x0002);
                Set(0x3014, 0xC, 0x00012345);
                Set(0x3014, 0xD, 0x00004D42);
                Set(0x3014, 0xE, 0x4956);
            }
            else if (command == 2)
            {
                var bits = (int)Get(0x3014, 0x6);
                error = ((bits & 0xFF) + ((bits >> 8) & 0xFF)) != (int)Get(0x3014, 0x7) ? 2 : 0;
            }
            if (command != 0)
            {
                Set(0x3014, 0x2, error == 0 ? 0 : (error << 8) | 0xFF);
            }
        }

        /// <summary>EnDat encoder commands, ending like the BiSS ones in the statusword.</summary>
        private void EnDatCommand(int command)
        {
            int error = 0;
            if (command == 1)
            {
                // The attached EnDat encoder: 25 position bits.
                Set(0x3013, 0x4, 25);
            }
            else if (command == 2)
            {
                error = Get(0x3013, 0x4) == 0 ? 2 : 0;
            }
            if (command != 0)
            {
                Set(0x3013, 0x2, error << 8);
            }
        }

        /// <summary>
        /// Inputs: logic state = physical state xor polarity, a functionality is active where an input
        /// with a functionality is set. Outputs: physical state = logic state xor polarity. The
        /// CiA-402 digital inputs and physical outputs hold, at the bit numbered by each
        /// functionality, the logic state of the input or output that has it.
        /// </summary>
        private void UpdateInputs()
        {
            if (Find(0x3141, 1) == null)
            {
                return;
            }
            var logic = (long)Get(0x3140, 1) ^ (long)Get(0x3141, 2);
            Set(0x3141, 1, logic);
            long functions = 0, inputs = 0, outputs = 0;
            for (byte i = 1; i <= 4; i++)
            {
                if (Get(0x3142, i) != 255 && (logic & (1 << (i - 1))) != 0)
                {
                    functions |= 1L << (i - 1);
                    inputs |= Get(0x3142, i) < 32 ? 1L << (int)Get(0x3142, i) : 0;
                }
            }
            for (byte j = 1; j <= 2; j++)
            {
                if (Get(0x3151, j) < 32 && ((long)Get(0x3150, 1) & (1 << (j - 1))) != 0)
                {
                    outputs |= 1L << (int)Get(0x3151, j);
                }
            }
            Set(0x3141, 3, functions);
            Set(0x60FD, 0, inputs);
            Set(0x60FE, 1, outputs);
            Set(0x3150, 3, (long)Get(0x3150, 1) ^ (long)Get(0x3150, 2));
        }
        #endregion

        #region Device commands
        /// <summary>Controlword sequence that takes the state machine to the requested state.</summary>
        public bool Command(Drive.State target)
        {
            if (_state == State.Fault && target != State.Fault)
            {
                return false;
            }
            switch (target)
            {
                case State.OperationEnabled:
                    if (_state == State.SwitchOnDisabled) Write(0x6040, 0, 0x06);
                    if (_state == State.ReadyToSwitchOn) Write(0x6040, 0, 0x07);
                    Write(0x6040, 0, 0x0F);
                    break;
                case State.ReadyToSwitchOn:
                    if (_state == State.QuickStopActive) Write(0x6040, 0, 0x00);
                    Write(0x6040, 0, 0x06);
                    break;
                case State.QuickStopActive:
                    Write(0x6040, 0, 0x02);
                    break;
                case State.SwitchOnDisabled:
                    Write(0x6040, 0, 0x00);
                    break;
                default:
                    return false;
            }
            return _state == target || (target == State.QuickStopActive && _state == State.SwitchOnDisabled);
        }

        /// <summary>Fault reset (rising edge of controlword bit 7).</summary>
        public bool FaultReset()
        {
            if (_state != State.Fault)
            {
                return true;
            }
            Write(0x6040, 0, 0x00);
            Write(0x6040, 0, 0x80);
            Write(0x6040, 0, 0x00);
            if (_state == State.SwitchOnDisabled)
            {
                AddHistory(HistoryMessageType.Info, "Errors cleared", "", 0);
                return true;
            }
            return false;
        }

        /// <summary>Profile position move through the controlword's new set-point bit.</summary>
        public bool MoveToPosition(int target, bool absolute)
        {
            if (_state != State.OperationEnabled || Get(0x6061, 0) != (int)Cia402OperationMode.ProfilePositionMode || !Write(0x607A, 0, target))
            {
                return false;
            }
            var cw = absolute ? 0x0F : 0x4F;
            return Write(0x6040, 0, cw) && Write(0x6040, 0, cw | 0x10) && Write(0x6040, 0, cw);
        }

        /// <summary>Homing: the actual position becomes the home position plus the home offset.</summary>
        public bool FindHome(int method)
        {
            if (_state != State.OperationEnabled || !Write(0x6060, 0, (int)Cia402OperationMode.HomingMode) || !Write(0x6098, 0, method))
            {
                return false;
            }
            var home = Get(0x30B0, 0) + Get(0x30B1, 0);
            Set(0x6064, 0, home);
            Set(0x6062, 0, home);
            TargetReached = true;
            UpdateStatusword();
            return true;
        }

        public void DefinePosition(double position)
        {
            Set(0x6064, 0, position);
            Set(0x6062, 0, position);
        }

        /// <summary>Halt bit of the controlword: the motion stops.</summary>
        public bool Halt()
        {
            return Write(0x6040, 0, (ushort)Get(0x6040, 0) | 0x100) && Write(0x6040, 0, (ushort)Get(0x6040, 0) & ~0x100);
        }
        #endregion
    }
}
