/*
 * Watches the polarity field of both incremental-encoder type parameters on the drive through view
 * connections and keeps the local parameter dictionary in step with it.
 * InitSafeTorqueOffMonitoring connects both parameters and their struct variables and hooks their
 * Changed events, and ReleaseSafeTorqueOffMonitoring undoes this. Between those calls,
 * StartSafeTorqueOffMonitoring turns on auto-update for both parameters and, in suspended
 * communication mode, also starts a thread that polls them every 100 ms;
 * StopSafeTorqueOffMonitoring ends both. Each change copies the new value into the matching
 * dictionary entry, then raises SafeTorqueOffConfigurationChanged.
 */
using CommonNetLib;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using System;
using System.Linq;
using System.Threading;

namespace ObdeVik.Common.SafeTorqueOff
{
    /// <summary>
    /// Call order is Init, Start, Stop, Release; Start does nothing unless Init connected both
    /// parameters.
    /// </summary>
    public class SafeTorqueOffMonitor
    {
        // Members

        // Safe Torque Off

        private static readonly object SafeTorqueOffMonitoringLock = new object(); 

        /// <summary>
        /// Each parameter and variable pair is filled by Connect and nulled by Disconnect; Connect
        /// skips a pair unless both references are still null.
        /// </summary>
        private ViewConnectedParameterProxy _safeTorqueOffJumper1Parameter = null;
        private ViewConnectedStructVariableProxy _safeTorqueOffJumper1StructVariable = null;
        private ViewConnectedParameterProxy _safeTorqueOffJumper2Parameter = null;
        private ViewConnectedStructVariableProxy _safeTorqueOffJumper2StructVariable = null;

        /// <summary>
        /// Keep-running flag for the polling thread and the guard against a double start or stop.
        /// </summary>
        private bool _isSafeTorqueOffMonitoringActive = false;
        private Thread _safeTorqueOffMonitoringThread = null;

        // Events

        public event EventHandler SafeTorqueOffConfigurationChanged;

        // Properties

        public bool SuspendedCommunicationMode
        {
            // Read only when monitoring starts: when true, a polling thread runs alongside
            // auto-update.
            get;
            set;
        }

        public DtmAxisProxy DtmAxis
        {
            get;
            set;
        }

        public ParameterDictionaryProxy ParameterDictionary
        {
            get;
            set;
        }

        // Event Handlers

        protected virtual void OnSafeTorqueOffConfigurationChanged()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot lead to a call through null.
            EventHandler safeTorqueOffConfigurationChanged = SafeTorqueOffConfigurationChanged;
            if (safeTorqueOffConfigurationChanged != null)
            {
                safeTorqueOffConfigurationChanged(this, EventArgs.Empty);
            }
        }

        // Methods

        public void InitSafeTorqueOffMonitoring()
        {
            // Both type parameters use the same field name, so the two pairs differ only in which
            // fields they are stored in.
            if (DtmAxis != null)
            {
                ConnectSafeTorqueOffStructVariable(DtmAxis.DcsElvetraDrive.IncrementalEncoder1Type, "SIncEncoderType_Polarity", ref _safeTorqueOffJumper1Parameter, ref _safeTorqueOffJumper1StructVariable);
                ConnectSafeTorqueOffStructVariable(DtmAxis.DcsElvetraDrive.IncrementalEncoder2Type, "SIncEncoderType_Polarity", ref _safeTorqueOffJumper2Parameter, ref _safeTorqueOffJumper2StructVariable);
            }
        }

        public void ReleaseSafeTorqueOffMonitoring()
        {
            if (DtmAxis != null)
            {
                // Each pair is released only if both its parameter and its variable were
                // connected.
                DisconnectSafeTorqueOffStructVariable(ref _safeTorqueOffJumper1Parameter, ref _safeTorqueOffJumper1StructVariable);
                DisconnectSafeTorqueOffStructVariable(ref _safeTorqueOffJumper2Parameter, ref _safeTorqueOffJumper2StructVariable);
            }
        }

        public void StartSafeTorqueOffMonitoring()
        {
            if (!_isSafeTorqueOffMonitoringActive)
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(SafeTorqueOffMonitoringLock, ref lockTaken);
                    // Both parameters must be connected; with only one connected, nothing starts
                    // and the flag stays false.
                    if (_safeTorqueOffJumper1Parameter != null && 
                        _safeTorqueOffJumper2Parameter != null)
                    {
                        _safeTorqueOffJumper1Parameter.StartAutoUpdate(3);
                        _safeTorqueOffJumper2Parameter.StartAutoUpdate(3);
                        _isSafeTorqueOffMonitoringActive = true;
                    
                        if (SuspendedCommunicationMode)
                        {
                            ThreadStart monitoringThreadStart = new ThreadStart(DoMonitoring);
                            _safeTorqueOffMonitoringThread = new Thread(monitoringThreadStart);
                            _safeTorqueOffMonitoringThread.Start();
                        }
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(SafeTorqueOffMonitoringLock);
                }
            }
        }

        public void StopSafeTorqueOffMonitoring()
        {
            if (_isSafeTorqueOffMonitoringActive)
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(SafeTorqueOffMonitoringLock, ref lockTaken);
                    if (_safeTorqueOffJumper1Parameter != null && 
                        _safeTorqueOffJumper2Parameter != null)
                    {
                        // The flag is cleared before Join so the polling loop can exit, and
                        // auto-update is stopped only after the thread has ended.
                        _isSafeTorqueOffMonitoringActive = false;

                        if (_safeTorqueOffMonitoringThread != null)
                        {
                            _safeTorqueOffMonitoringThread.Join();
                        }

                        _safeTorqueOffJumper1Parameter.StopAutoUpdate();
                        _safeTorqueOffJumper2Parameter.StopAutoUpdate();
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(SafeTorqueOffMonitoringLock);
                }
            }
        }

        /// <summary>
        /// Polls both parameters every 100 ms until StopSafeTorqueOffMonitoring clears the flag.
        /// </summary>
        private void DoMonitoring()
        {
            while (_isSafeTorqueOffMonitoringActive)
            {
                // Each read writes into the same value and unit strings, and both results are
                // thrown away; these reads only keep the parameters polled.
                string value = "";
                string unit = "";

                if (_safeTorqueOffJumper1Parameter != null)
                {
                    _safeTorqueOffJumper1Parameter.GetValue(ref value, ref unit, ValueFormat.Hex);
                }

                if (_safeTorqueOffJumper2Parameter != null)
                {
                    _safeTorqueOffJumper2Parameter.GetValue(ref value, ref unit, ValueFormat.Hex);
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Handles Changed events from both struct variables. The event is raised after the
        /// dictionary update, even when that update found nothing to write.
        /// </summary>
        private void OnSafeTorqueOffConfigurationChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null && args.Parameter != null)
            {
                UpdateOfflineSafeTorqueOffConfiguration(args.Parameter);

                OnSafeTorqueOffConfigurationChanged();
            }
        }

        /// <summary>
        /// Finds the dictionary entry by the changed item's index and subindex. It then looks for
        /// the struct variable whose entry id, an underscore and its own id equal the changed
        /// item's id: entry P with variable V matches P_V. A match receives the value; otherwise
        /// the whole entry does. If the value cannot be read as an integer, nothing is written.
        /// </summary>
        private void UpdateOfflineSafeTorqueOffConfiguration(IParameterModel parameter)
        {
            if (parameter != null && ParameterDictionary != null)
            {
                ParameterEntryProxy parameterEntry = ParameterDictionary.SearchParameter(parameter.Index, parameter.SubIndex);

                if (parameterEntry != null)
                {
                    ulong value = 0;
                    string unit = "";

                    if (parameter.GetValue(ref value, ref unit))
                    {
                        ParameterStructVariableProxy variable = parameterEntry.StructVariables.FirstOrDefault(
                            variableValue => parameterEntry.UniqueId + "_" + variableValue.UniqueId == parameter.UniqueId);

                        if (variable != null)
                        {
                            variable.SetValue(value);
                        }
                        else
                        {
                            parameterEntry.SetValue(value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the connected parameter, then its named struct variable, to online reads and
        /// subscribes to the variable's changes. Each later step runs only if the one before
        /// returned true with a non-null result.
        /// </summary>
        private void ConnectSafeTorqueOffStructVariable(CANopenObject parameter, string variableUniqueId, ref ViewConnectedParameterProxy connectedParameter, ref ViewConnectedStructVariableProxy connectedVariable)
        {
            if (DtmAxis != null &&
                parameter != null && 
                connectedParameter == null && 
                connectedVariable == null)
            {
                if (DtmAxis.ConnectParameter(parameter.Index, parameter.SubIndex, out connectedParameter))
                {
                    if (connectedParameter != null)
                    {
                        connectedParameter.ReadAccessMode = ReadAccessMode.Online;

                        if (DtmAxis.ConnectStructVariable(connectedParameter, variableUniqueId, out connectedVariable))
                        {
                            if (connectedVariable != null)
                            {
                                connectedVariable.ReadAccessMode = ReadAccessMode.Online;

                                connectedVariable.Changed += OnSafeTorqueOffConfigurationChanged;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes before disconnecting so no change event arrives for a released variable.
        /// The variable is disconnected before its parameter, and both references are nulled so a
        /// later Init can connect the pair again.
        /// </summary>
        private void DisconnectSafeTorqueOffStructVariable(ref ViewConnectedParameterProxy connectedParameter, ref ViewConnectedStructVariableProxy connectedVariable)
        {
            if (DtmAxis != null &&
                connectedParameter != null && 
                connectedVariable != null)
            {
                connectedVariable.Changed -= OnSafeTorqueOffConfigurationChanged;

                DtmAxis.DisconnectStructVariable(connectedVariable);
                DtmAxis.DisconnectParameter(connectedParameter);

                connectedVariable = null;
                connectedParameter = null;
            }
        }
    }
}
