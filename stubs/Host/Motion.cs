// Stands for the native core's target sequence and regulation tuning managers (host): a locked
// sequence of targets run on the axis's drive, and tuning runs in the drive's tuning modes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.RegulationTuningManager;
using ObdeVik.ManagedProxy.RegulationTuningManager.Interfaces;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.TargetSequenceManager.Interfaces;

namespace Host
{
    /// <summary>
    /// A manager that one client at a time locks by its guid; only the owner's calls are taken.
    /// </summary>
    public abstract class LockedManagerHost
    {
        protected Guid _owner;

        protected bool Owns(Guid guid) { return guid != Guid.Empty && guid == _owner; }

        public bool Lock(Guid guid)
        {
            if (guid == Guid.Empty || (_owner != Guid.Empty && _owner != guid))
            {
                return false;
            }
            _owner = guid;
            return true;
        }
    }

    /// <summary>
    /// Target sequences: whoever locks the manager (by guid) adds targets and starts them; the
    /// drive runs each target in turn, the sequence as often as set, and reports running and, once
    /// the motion's time has passed or the drive is stopped, stopped.
    /// </summary>
    public class TargetSequenceHost : LockedManagerHost, ITargetSequenceManagerProxyCallback, IInteropCallback
    {
        /// <summary>A target: current pulse, velocity or position, with the values given for it.</summary>
        private class Target
        {
            public Cia402OperationMode Kind;
            public long[] Values;
            public bool Absolute;
        }

        private readonly Drive _drive;
        private readonly List<Target> _targets = new List<Target>();
        private readonly List<int>[] _recorded = { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
        private Cia402OperationMode _mode = Cia402OperationMode.ProfilePositionMode;
        private long _sequences = 1;
        private int _recorderPeriod = 1;
        private uint _count;
        private bool _running;
        private Timer _end;
        public TargetSequenceManagerProxy Proxy;

        public TargetSequenceHost(Drive drive)
        {
            _drive = drive;
            _drive.ObjectChanged += OnObjectChanged;
        }

        /// <summary>The sequence belongs to whoever locked it: unlocking drops its targets.</summary>
        public bool Unlock(Guid guid) { if (!Owns(guid)) return false; _owner = Guid.Empty; _targets.Clear(); return true; }
        public bool ResetSequence(Guid guid) { if (!Owns(guid)) return false; _targets.Clear(); _count = 0; return true; }
        public bool SetOperationMode(Guid guid, int operationMode) { if (!Owns(guid) || !Enum.IsDefined(typeof(Cia402OperationMode), operationMode)) return false; _mode = (Cia402OperationMode)operationMode; return true; }
        public bool SetNumberOfSequences(Guid guid, long value) { if (!Owns(guid) || value < 1) return false; _sequences = value; return true; }
        public bool SetRecorderTimePeriod(Guid guid, int value) { if (!Owns(guid) || value < 1) return false; _recorderPeriod = value; return true; }

        private int Add(Guid guid, Target target)
        {
            if (!Owns(guid))
            {
                return -1;
            }
            _targets.Add(target);
            return _targets.Count - 1;
        }

        private bool Change(Guid guid, int targetIndex, Target target)
        {
            if (!Owns(guid) || targetIndex < 0 || targetIndex >= _targets.Count || _targets[targetIndex].Kind != target.Kind)
            {
                return false;
            }
            _targets[targetIndex] = target;
            return true;
        }

        private static Target Pulse(long current, long width) { return new Target { Kind = Cia402OperationMode.CurrentPulseMode, Values = new[] { current, width } }; }
        private static Target Velocity(long velocity, long acceleration, long deceleration, long plateau) { return new Target { Kind = Cia402OperationMode.ProfileVelocityMode, Values = new[] { velocity, acceleration, deceleration, plateau } }; }
        private static Target Position(long position, bool absolute, long profile, long velocity, long acceleration, long deceleration, long plateau) { return new Target { Kind = Cia402OperationMode.ProfilePositionMode, Absolute = absolute, Values = new[] { position, profile, velocity, acceleration, deceleration, plateau } }; }

        public int AddTarget(Guid guid, long targetCurrent, long pulseWidth) { return Add(guid, Pulse(targetCurrent, pulseWidth)); }
        public int AddTarget(Guid guid, long targetVelocity, long acceleration, long deceleration, long plateauTime) { return Add(guid, Velocity(targetVelocity, acceleration, deceleration, plateauTime)); }
        public int AddTarget(Guid guid, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime) { return Add(guid, Position(targetPosition, targetType, profileType, velocity, acceleration, deceleration, plateauTime)); }
        public bool ChangeTarget(Guid guid, int targetIndex, long targetCurrent, long pulseWidth) { return Change(guid, targetIndex, Pulse(targetCurrent, pulseWidth)); }
        public bool ChangeTarget(Guid guid, int targetIndex, long targetVelocity, long acceleration, long deceleration, long plateauTime) { return Change(guid, targetIndex, Velocity(targetVelocity, acceleration, deceleration, plateauTime)); }
        public bool ChangeTarget(Guid guid, int targetIndex, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime) { return Change(guid, targetIndex, Position(targetPosition, targetType, profileType, velocity, acceleration, deceleration, plateauTime)); }

        public bool GetRecordedData(List<int> demandValue, List<int> actualValue, List<int> errorValue, List<int> timeStamp)
        {
            demandValue.AddRange(_recorded[0]);
            actualValue.AddRange(_recorded[1]);
            errorValue.AddRange(_recorded[2]);
            timeStamp.AddRange(_recorded[3]);
            return true;
        }

        public uint GetSequenceCount() { return _count; }

        /// <summary>
        /// Runs the sequence on the enabled axis in the set mode; a dummy sequence checks the
        /// targets without moving. With recordData, demand and actual position are sampled at the
        /// recorder period (ms) over the run. Stopped is reported after the call, when the run's time
        /// on the drive clock has passed; a run left moving (a velocity target without plateau time)
        /// ends when the drive stands still.
        /// </summary>
        public bool StartSequence(Guid guid, bool recordData, bool dummySequence = false)
        {
            if (!Owns(guid) || _running || _targets.Count == 0 || _targets.Any(t => t.Kind != _mode) ||
                _drive.DeviceState != Drive.State.OperationEnabled || !_drive.Write(0x6060, 0, (int)_mode))
            {
                return false;
            }
            Report(TargetSequenceManagerProxy.TargetSequenceManagerState.Running);
            var start = _drive.Time;
            var result = true;
            _count = 0;
            for (var n = 0; n < _sequences && result && !dummySequence; n++)
            {
                foreach (var target in _targets)
                {
                    result = result && Run(target);
                }
                _count++;
            }
            foreach (var list in _recorded)
            {
                list.Clear();
            }
            var position = _drive.Find(0x6064, 0);
            var demand = _drive.Find(0x6062, 0);
            var period = _recorderPeriod / 1000.0;
            for (var i = 0; recordData && start + (i - 1) * period < _drive.Time; i++)
            {
                var t = Math.Min(start + i * period, _drive.Time);
                _recorded[0].Add((int)_drive.ValueAt(demand, t));
                _recorded[1].Add((int)_drive.ValueAt(position, t));
                _recorded[2].Add(_recorded[0].Last() - _recorded[1].Last());
                _recorded[3].Add((int)Math.Round((t - start) * 1000));
            }
            lock (_targets)
            {
                _running = true;
                if (_drive.Get(0x606C, 0) == 0)
                {
                    _end = new Timer(o => End(), null, (long)Math.Round((_drive.Time - start) * 1000), Timeout.Infinite);
                }
            }
            return result;
        }

        /// <summary>
        /// One target on the drive; plateau and pulse times advance the drive clock (ms). A velocity
        /// without plateau time is kept until the drive is stopped; the current (mA) is written in
        /// thousandths of the nominal current.
        /// </summary>
        private bool Run(Target target)
        {
            var v = target.Values;
            switch (target.Kind)
            {
                case Cia402OperationMode.ProfilePositionMode:
                    var ok = _drive.Write(0x6086, 0, v[1]) && _drive.Write(0x6081, 0, v[2]) && _drive.Write(0x6083, 0, v[3]) &&
                             _drive.Write(0x6084, 0, v[4]) && _drive.MoveToPosition((int)v[0], target.Absolute);
                    _drive.Time += v[5] / 1000.0;
                    return ok;
                case Cia402OperationMode.ProfileVelocityMode:
                    ok = _drive.Write(0x6083, 0, v[1]) && _drive.Write(0x6084, 0, v[2]) && _drive.Write(0x60FF, 0, v[0]);
                    _drive.Time += v[3] / 1000.0;
                    return ok && (v[3] == 0 || _drive.Write(0x60FF, 0, 0));
                default:
                    ok = _drive.Write(0x30A9, 1, Math.Round(v[0] * 1000.0 / _drive.Get(0x3001, 1))) && _drive.Write(0x30AA, 1, v[1]);
                    _drive.Time += v[1] / 1000.0;
                    return ok && _drive.Write(0x30A9, 1, 0);
            }
        }

        public bool StopSequence(Guid guid)
        {
            if (!Owns(guid))
            {
                return false;
            }
            _drive.Halt();
            End();
            return true;
        }

        /// <summary>The drive standing still ends a run that was left moving.</summary>
        private void OnObjectChanged(DriveObject o)
        {
            if (_running && o.Index == 0x606C && _drive.Get(0x606C, 0) == 0)
            {
                End();
            }
        }

        /// <summary>The run is over (its time has passed or the drive stopped): reports stopped once.</summary>
        private void End()
        {
            lock (_targets)
            {
                if (!_running)
                {
                    return;
                }
                _running = false;
                if (_end != null)
                {
                    _end.Dispose();
                    _end = null;
                }
                Report(TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped);
            }
        }

        private void Report(TargetSequenceManagerProxy.TargetSequenceManagerState state)
        {
            if (Proxy != null)
            {
                Proxy.OnTargetSequenceManagerStateChange((int)state);
            }
        }
    }

    /// <summary>
    /// Regulation tuning: whoever locks it (by guid) chooses current or position control and the
    /// test signal; a started tuning runs the drive in the tuning mode of that control until stopped.
    /// </summary>
    public class TuningHost : LockedManagerHost, IRegulationTuningManagerProxyCallback, IInteropCallback
    {
        private readonly Drive _drive;
        private RegulationTuningManagerProxy.TuningControl _control;
        private long[] _signal;
        private double _modeBefore;
        private Drive.State _stateBefore;
        private bool _running;
        public RegulationTuningManagerProxy Proxy;

        public TuningHost(Drive drive)
        {
            _drive = drive;
        }

        public bool Unlock(Guid guid) { if (!Owns(guid) || _running) return false; _owner = Guid.Empty; return true; }
        public bool ResetRegulationTuning(Guid guid) { if (!Owns(guid) || _running) return false; _control = RegulationTuningManagerProxy.TuningControl.Unknown; _signal = null; return true; }

        public bool SetTuningControl(Guid guid, int tuningControl)
        {
            if (!Owns(guid) || tuningControl < 1 || tuningControl > 2)
            {
                return false;
            }
            _control = (RegulationTuningManagerProxy.TuningControl)tuningControl;
            return true;
        }

        public bool InitTestSignal(Guid guid, long period, long amplitude) { if (!Owns(guid) || period <= 0) return false; _signal = new[] { period, amplitude }; return true; }
        public bool InitTestSignal(Guid guid, long positionOne, long positionTwo, long velocity, long acceleration, long deceleration) { if (!Owns(guid) || velocity <= 0) return false; _signal = new[] { positionOne, positionTwo, velocity, acceleration, deceleration }; return true; }

        /// <summary>
        /// The run switches the power stage on itself (from any state but fault) in the tuning mode;
        /// StopTuning puts back the device state and mode it found.
        /// </summary>
        public bool StartTuning(Guid guid, int tuningType)
        {
            var mode = _control == RegulationTuningManagerProxy.TuningControl.Current ? Cia402OperationMode.CurrentTuningMode : Cia402OperationMode.PositionTuningMode;
            if (!Owns(guid) || _running || _signal == null || _control == RegulationTuningManagerProxy.TuningControl.Unknown ||
                tuningType < 1 || tuningType > 3)
            {
                return false;
            }
            _modeBefore = _drive.Get(0x6060, 0);
            _stateBefore = _drive.DeviceState;
            if (!_drive.Command(Drive.State.OperationEnabled) || !_drive.Write(0x6060, 0, (int)mode))
            {
                _drive.Command(_stateBefore);
                return false;
            }
            _running = true;
            Report(RegulationTuningManagerProxy.RegulationTuningManagerState.Running);
            return true;
        }

        public bool StopTuning(Guid guid)
        {
            if (!Owns(guid) || !_running)
            {
                return false;
            }
            _running = false;
            _drive.Command(_stateBefore);
            _drive.Write(0x6060, 0, _modeBefore);
            Report(RegulationTuningManagerProxy.RegulationTuningManagerState.Stopped);
            return true;
        }

        private void Report(RegulationTuningManagerProxy.RegulationTuningManagerState state)
        {
            if (Proxy != null)
            {
                Proxy.OnRegulationTuningManagerStateChange((int)state);
            }
        }
    }
}
