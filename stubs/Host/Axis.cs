// Stands for the native core (host) on an axis's side: the axis commands on its drive (device
// state, operation mode, homing, profile moves) and the axis status (communication, CiA-402, history).
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.DtmAxis.Interfaces;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;

namespace Host
{
    /// <summary>
    /// One axis of the controller and its drive. Device states map onto the CiA-402 state machine:
    /// Enabled = operation enabled, Stopped = quick stop active, Fault = fault, else Disabled.
    /// </summary>
    public class AxisHost : IDtmAxisProxyCallback, IInteropCallback
    {
        #region Fields and constructor
        public readonly ControllerHost Controller;
        public readonly ushort Id;
        public readonly Drive Drive;
        public readonly ConnectionManagerHost Connections;
        public readonly AxisStatusHost Status;
        public readonly TargetSequenceHost TargetSequence;
        public readonly TuningHost Tuning;
        public readonly DiagnosticsHost Diagnostics;
        public readonly RecorderHost Recorder;
        public DtmAxisProxy Proxy;
        private string _label;
        private Dictionary<uint, double> _dataSet;

        public AxisHost(ControllerHost controller, ushort id)
        {
            Controller = controller;
            Id = id;
            _label = "Axis " + id;
            Drive = new Drive(_label, Drive.ReadObjects("A"));
            Connections = new ConnectionManagerHost(Drive);
            Status = new AxisStatusHost(this);
            TargetSequence = new TargetSequenceHost(Drive);
            Tuning = new TuningHost(Drive);
            Diagnostics = new DiagnosticsHost(Drive);
            Recorder = new RecorderHost(Drive);
        }
        #endregion

        #region Identity
        public bool GetLabel(ref string label) { label = _label; return true; }

        public bool GetAxisPath(ref string path)
        {
            Controller.GetControllerPath(ref path);
            path += "/" + _label;
            return true;
        }

        public ushort GetAxisId() { return Id; }
        #endregion

        #region Parameters and data sets
        public bool SaveAllParameters(bool showMsg, bool checkState)
        {
            if (checkState && Drive.DeviceState == Drive.State.OperationEnabled)
            {
                return false;
            }
            Drive.Save();
            return true;
        }

        public bool RestoreDefaultParameters(bool showMsg) { Drive.RestoreDefaults(); return true; }
        public bool Store() { _dataSet = Drive.Snapshot(); return true; }
        public bool Restore() { if (_dataSet == null) return false; Drive.Apply(_dataSet); return true; }
        public bool Upload() { return Store(); }
        public bool Download() { return Restore(); }
        #endregion

        #region Sub-models
        /// <summary>The drive description's recorder buffers are not modelled: the axis records through its data recorder manager.</summary>
        public DataRecorderProxy CreateDataRecorder() { return null; }
        public bool DeleteDataRecorder(DataRecorderProxy dataRecorderProxy) { return false; }
        /// <summary>Handed out joined to a dictionary of the axis (unfiltered), as the native core makes it for the axis.</summary>
        public InputsOutputsProxy CreateInputsOutputs() { var io = InputsOutputsHost.Create(); io.ConnectParameterDictionary(DictionaryHost.Create(Drive)); return io; }
        public bool DeleteInputsOutputs(InputsOutputsProxy inputsOutputsProxy) { return inputsOutputsProxy != null && inputsOutputsProxy.GetCallbackInterface() is InputsOutputsHost; }
        public ConnectorsProxy CreateConnectors() { return ConnectorsHost.Create(); }
        public bool DeleteConnectors(ConnectorsProxy connectorsProxy) { return connectorsProxy != null && connectorsProxy.GetCallbackInterface() is ConnectorsHost; }
        public ParameterUnitsProxy CreateUnits() { return UnitsHost.Create(); }
        public bool DeleteUnits(ParameterUnitsProxy unitsProxy) { return unitsProxy != null && unitsProxy.GetCallbackInterface() is UnitsHost; }
        #endregion

        #region Device state
        public bool ClearDevice() { return Drive.FaultReset(); }
        public bool GotoSafeState() { return Drive.Command(Drive.State.SwitchOnDisabled); }

        public bool SetDeviceState(Cia402DeviceState eState)
        {
            switch (eState)
            {
                case Cia402DeviceState.Enabled: return Drive.Command(Drive.State.OperationEnabled);
                case Cia402DeviceState.Disabled: return Drive.Command(Drive.State.ReadyToSwitchOn);
                case Cia402DeviceState.Stopped: return Drive.Command(Drive.State.QuickStopActive);
                default: return false;
            }
        }

        public bool GetDeviceState(ref Cia402DeviceState eState)
        {
            switch (Drive.DeviceState)
            {
                case Drive.State.OperationEnabled: eState = Cia402DeviceState.Enabled; break;
                case Drive.State.QuickStopActive: eState = Cia402DeviceState.Stopped; break;
                case Drive.State.Fault: eState = Cia402DeviceState.Fault; break;
                default: eState = Cia402DeviceState.Disabled; break;
            }
            return true;
        }

        public bool SetOperationMode(Cia402OperationMode eOperationMode) { return Drive.Write(0x6060, 0, (int)eOperationMode); }
        public bool GetOperationMode(ref Cia402OperationMode eOperationMode) { eOperationMode = (Cia402OperationMode)(int)Drive.Get(0x6061, 0); return true; }
        public bool GetMovementState(ref bool targetReached) { targetReached = Drive.TargetReached; return true; }
        public bool GetCurrentIs(ref short current) { current = (short)Drive.Get(0x6078, 0); return true; }
        public bool GetPositionIs(ref int positon) { positon = (int)Drive.Get(0x6064, 0); return true; }
        public bool GetVelocityIs(ref int velocity) { velocity = (int)Drive.Get(0x606C, 0); return true; }
        #endregion

        #region Homing and profile moves
        public bool SetHomingParameter(uint homingAcceleration, uint speedSwitch, uint speedIndex, int homeOffset, ushort currentThreshold, int homePosition)
        {
            return Drive.Write(0x609A, 0, homingAcceleration) & Drive.Write(0x6099, 1, speedSwitch) & Drive.Write(0x6099, 2, speedIndex) &
                   Drive.Write(0x30B1, 0, homeOffset) & Drive.Write(0x30B2, 0, currentThreshold) & Drive.Write(0x30B0, 0, homePosition);
        }

        public bool GetHomingParameter(ref uint homingAcceleration, ref uint speedSwitch, ref uint speedIndex, ref int homeOffset, ref ushort currentThreshold, ref int homePosition)
        {
            homingAcceleration = (uint)Drive.Get(0x609A, 0);
            speedSwitch = (uint)Drive.Get(0x6099, 1);
            speedIndex = (uint)Drive.Get(0x6099, 2);
            homeOffset = (int)Drive.Get(0x30B1, 0);
            currentThreshold = (ushort)Drive.Get(0x30B2, 0);
            homePosition = (int)Drive.Get(0x30B0, 0);
            return true;
        }

        public bool FindHome(Cia402HomingMethod p_bMethod) { return Drive.FindHome((int)p_bMethod); }
        public bool StopHoming() { return Drive.Halt(); }
        public bool DefinePosition(int p_lHomePosition) { Drive.DefinePosition(p_lHomePosition); return true; }

        public bool SetPositionProfile(uint profileVelocity, uint profileAcceleration, uint profileDeceleration)
        {
            return Drive.Write(0x6081, 0, profileVelocity) & Drive.Write(0x6083, 0, profileAcceleration) & Drive.Write(0x6084, 0, profileDeceleration);
        }

        public bool GetPositionProfile(ref uint profileVelocity, ref uint profileAcceleration, ref uint profileDeceleration)
        {
            profileVelocity = (uint)Drive.Get(0x6081, 0);
            profileAcceleration = (uint)Drive.Get(0x6083, 0);
            profileDeceleration = (uint)Drive.Get(0x6084, 0);
            return true;
        }

        public bool MoveToPosition(int targetPosition, bool absolute, bool immediately) { return Drive.MoveToPosition(targetPosition, absolute); }
        public bool GetTargetPosition(ref int targetPosition) { targetPosition = (int)Drive.Get(0x607A, 0); return true; }
        public bool HaltPositionMovement() { return Drive.Halt(); }

        public bool SetVelocityProfile(uint profileAcceleration, uint profileDeceleration)
        {
            return Drive.Write(0x6083, 0, profileAcceleration) & Drive.Write(0x6084, 0, profileDeceleration);
        }

        public bool GetVelocityProfile(ref uint profileAcceleration, ref uint profileDeceleration)
        {
            profileAcceleration = (uint)Drive.Get(0x6083, 0);
            profileDeceleration = (uint)Drive.Get(0x6084, 0);
            return true;
        }

        public bool MoveWithVelocity(int targetVelocity) { return Drive.DeviceState == Drive.State.OperationEnabled && Drive.Get(0x6061, 0) == (int)Cia402OperationMode.ProfileVelocityMode && Drive.Write(0x60FF, 0, targetVelocity); }
        public bool GetTargetVelocity(ref int targetVelocity) { targetVelocity = (int)Drive.Get(0x60FF, 0); return true; }
        public bool HaltVelocityMovement() { return Drive.Halt(); }
        #endregion
    }

    /// <summary>
    /// Communication (the controller's), CiA-402 status and history of an axis; changes are
    /// reported to the axis status manager proxy.
    /// </summary>
    public class AxisStatusHost : IAxisStatusManagerProxyCallback, IInteropCallback
    {
        private readonly AxisHost _axis;
        public AxisStatusManagerProxy Proxy;

        public AxisStatusHost(AxisHost axis)
        {
            _axis = axis;
            _axis.Drive.Cia402StatusChanged += (oldStatus, newStatus) =>
            {
                if (Proxy != null)
                {
                    Proxy.OnCia402StatusChanged(oldStatus, newStatus);
                }
            };
            _axis.Drive.HistoryChanged += () =>
            {
                if (Proxy != null)
                {
                    Proxy.OnMessageHistoryChanged();
                }
            };
        }

        public void OnCommunicationChanged(CommunicationStatus oldStatus, CommunicationStatus newStatus)
        {
            if (Proxy != null)
            {
                Proxy.OnCommunicationStatusChanged(oldStatus, newStatus);
            }
        }

        public bool GetCommunicationStatus(ref CommunicationStatus status) { status = _axis.Controller.Status.Communication; return true; }
        public bool GetCia402Status(ref Cia402Status status) { status = _axis.Drive.Cia402Status; return true; }
        public int GetHistoryMessageCount() { return _axis.Drive.History.Count; }

        public bool GetHistoryMessage(int index, ref HistoryMessageType type, ref string source, ref string message, ref string description, List<HistoryMessageSolution> solutions, ref ushort errorCode)
        {
            return StatusHistory.Get(_axis.Drive, index, ref type, ref source, ref message, ref description, solutions, ref errorCode);
        }
    }
}
