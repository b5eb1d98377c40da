/*
 * Provides the view model for one row that shows the live state of a single digital input or
 * output on a drive axis. A constructor receives either an input proxy or an output proxy, and
 * every helper branches on which one is set. Construction connects four drive parameters in order:
 * logic state, then functionality selection (which in turn connects the I/O state), then polarity.
 * For each of them a struct variable is connected where needed, and its Changed event refreshes a
 * bound property. Show and Hide start and stop auto-update on the connected parameters, a
 * functionality change reconnects the I/O state variable, and Close disconnects the struct
 * variables. Outputs whose I/O state bits end below bit 24 can be toggled through the command.
 */
namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    using ObdeVik.ManagedProxy.DtmAxis;
    using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
    using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
    using ObdeVik.Controls.Classes.UiElement;
    using ObdeVik.Controls.Panels.InputsOutputsPanel.Classes;
    using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

    using CommonNetLib.Common;
    using CommonNetLib.CommunicationModel.Definitions;
    using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
    using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
    using CommonNetLib.MvvmFramework.Commands;

    public class ReadonlyDigitalInputOutputRowViewModel : UiElementViewModel
    {
        private bool _isRisingEdge;
        private string _id;
        private bool _isLedActive;
        private string _logicState;
        private string _ioState;
        private string _functionality;
        private bool _isNone;

        /// <summary>
        /// The connected parameters are the drive-level objects that auto-update is started and
        /// stopped on. The struct variables are members inside them, chosen by unique id, and they
        /// raise the Changed events.
        /// </summary>
        private ViewConnectedParameterProxy _logicStateConnectedParameter;
        private ViewConnectedParameterProxy _ioStateConnectedParameter;
        private ViewConnectedParameterProxy _polarityConnectedParameter;

        private ViewConnectedStructVariableProxy _logicStateStructVariable;
        private ViewConnectedStructVariableProxy _ioState32BitStructVariable;
        private ViewConnectedStructVariableProxy _polarityStructVariable;

        /// <summary>
        /// Exactly one of the input proxy and the output proxy is non-null, depending on the
        /// constructor used. Every address and parameter helper checks the input proxy first.
        /// </summary>
        private readonly DtmAxisProxy _dtmAxisProxy;
        private readonly DigitalInputProxy _digitalInputProxy;
        private readonly DigitalOutputProxy _digitalOutputProxy;
        /// <summary>
        /// Records whether Show started auto-update successfully. Repeated Show calls then do not
        /// start it again, and Hide only stops what was started.
        /// </summary>
        private bool _isAutoUpdateActive;
        private ViewConnectedParameterProxy _functionalitySelectionParameter;
        /// <summary>
        /// The lock is static, so starting and stopping auto-update is serialized across all rows,
        /// not just within one row.
        /// </summary>
        private readonly static object Lock = new object();

        public ReadonlyDigitalInputOutputRowViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy, DigitalInputProxy digitalInputProxy) 
            : base (parent, "ReadonlyDigitalInputOutputRowViewModel", false)
        {
            _dtmAxisProxy = dtmAxisProxy;
            _digitalInputProxy = digitalInputProxy;
            Id = digitalInputProxy.Id;

            // InitLogicState reports success as soon as an address was found, so a failed
            // connection does not by itself stop the later steps. Polarity is only connected when
            // the functionality and I/O state setup also reports success.
            var success = InitLogicState();
            if (success)
            {
                success = InitFunctionality();

                if (success)
                {
                    InitPolarity();
                }
            }
        }

        public ReadonlyDigitalInputOutputRowViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy, DigitalOutputProxy digitalOutputProxy) 
            : base (parent, "ReadonlyDigitalInputOutputRowViewModel", false)
        {
            _dtmAxisProxy = dtmAxisProxy;
            _digitalOutputProxy = digitalOutputProxy;
            Id = digitalOutputProxy.Id;

            var success = InitLogicState();
            if (success)
            {
                success = InitFunctionality();
                if (success)
                {
                    InitPolarity();
                }
            }
        }

        /// <summary>
        /// The command is created on first access and then reused. Its can-execute predicate always
        /// returns true.
        /// </summary>
        public ICommand UserChangedIoStateCommand
        {
            get
            {
                return _userChangedIoStateCommand ?? 
                    (_userChangedIoStateCommand = 
                            new DelegateCommand<RoutedEventArgs>(OnUserChangedIoState, e => true));
            }
        }

        public bool IsInput
        {
            get
            {
                if (_digitalInputProxy != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Inputs are always read-only. For outputs, the answer depends on the bit position of the
        /// currently connected I/O state variable, which is recomputed on every read.
        /// </summary>
        public bool IsReadOnlyIo
        {
            get
            {
                bool isReadOnly = true;
                if (!IsInput)
                {
                    isReadOnly = IsReadOnlyDigitalOutput();
                }
                return isReadOnly;
            }
        }

        public bool IsRisingEdge
        {
            get { return _isRisingEdge; }
            set
            {
                _isRisingEdge = value;
                OnPropertyChanged("IsRisingEdge");
            }
        }

        public string Id 
        { 
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string LogicState
        {
            get { return _logicState; }
            set
            {
                _logicState = value;
                OnPropertyChanged("LogicState");
            }
        }

        public string IoState
        {
            get { return _ioState; }
            set
            {
                _ioState = value;
                OnPropertyChanged("IoState");
            }
        }

        public string Functionality
        {
            get { return _functionality; }
            set
            {
                _functionality = value;
                OnPropertyChanged("Functionality");
            }
        }

        public bool IsLedActive
        {
            get { return _isLedActive; }
            set
            {
                _isLedActive = value;
                OnPropertyChanged("IsLedActive");
            }
        }

        public bool IsNone
        {
            get { return _isNone; }
            set
            {
                _isNone = value;
                OnPropertyChanged("IsNone");
            }
        }

        /// <summary>
        /// Shows the logic state as its enum text. If the parameter is missing or the read fails,
        /// the previous text is kept.
        /// </summary>
        private void OnLogicStateStructVariableChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            var valueText = string.Empty;
            var unit = string.Empty;

            if (args.Parameter != null)
            {
                if (args.Parameter.GetValue(ref valueText, ref unit, ValueFormat.Enum))
                {
                    LogicState = valueText;
                }
            }
        }

        private void OnIoState32BitStructVariableChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null)
            {
                var parameter = args.Parameter;
                if (parameter != null)
                {
                    var valueText = string.Empty;
                    var unit = string.Empty;

                    if (parameter.GetValue(ref valueText, ref unit, ValueFormat.Enum))
                    {
                        IoState = valueText;
                    }

                    // The LED is refreshed even when the text read fails, because it reads the raw
                    // number separately.
                    UpdateActivityLed(parameter);
                }
            }
        }

        private void OnPolarityStructVariableChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null)
            {
                var parameter = args.Parameter;
                if (parameter != null)
                {
                    long value = 0;
                    var unit = string.Empty;

                    if (parameter.GetValue(ref value, ref unit))
                    {
                        // A raw polarity of 0 means rising edge. Any other value, for example 1,
                        // means not rising edge.
                        IsRisingEdge = value == 0 ? true : false;
                    }
                }
            }
        }

        /// <summary>
        /// The I/O state variable id depends on the selected functionality, so every change
        /// reconnects the I/O state variable after updating the text. Here a raw value of 0xFF sets
        /// IsNone.
        /// </summary>
        private void OnFunctionalitySelectionChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null)
            {
                var parameter = args.Parameter;
                if (parameter != null)
                {
                    string value = string.Empty;
                    var physicalUnit = string.Empty;

                    if (parameter.GetValue(ref value, ref physicalUnit, ValueFormat.Enum))
                    {
                        Functionality = value;
                    }

                    long longValue = 0;

                    if (parameter.GetValue(ref longValue, ref physicalUnit))
                    {
                        IsNone = (longValue == 0xFF) ? true : false;
                    }
                }

                // This runs even when the event carries no parameter, so the I/O state variable is
                // rebuilt from the current cached functionality value.
                InitIoState32Bit();
            }
        }

        /// <summary>
        /// Calls base.Show first, then starts auto-update under the shared lock and refreshes every
        /// bound property from the connected values. When auto-update is already active, Show
        /// returns true regardless of what base.Show returned.
        /// </summary>
        public override bool Show()
        {
            var isSuccessful = base.Show();

            if (!_isAutoUpdateActive)
            {
                lock (Lock)
                {
                    if (_logicStateConnectedParameter != null)
                    {
                        // Each StartAutoUpdate call overwrites isSuccessful, so only the last
                        // non-null parameter decides the result. For example, if logic state fails
                        // but polarity succeeds, Show reports success. The functionality
                        // parameter's result is not checked at all.
                        isSuccessful = _logicStateConnectedParameter.StartAutoUpdate(1);
                    }

                    if (_ioStateConnectedParameter != null)
                    {
                        isSuccessful = _ioStateConnectedParameter.StartAutoUpdate(1);
                    }

                    if (_polarityConnectedParameter != null)
                    {
                        isSuccessful = _polarityConnectedParameter.StartAutoUpdate(1);
                    }

                    if (_functionalitySelectionParameter != null)
                    {
                        _functionalitySelectionParameter.StartAutoUpdate(1);
                    }
                }

                // Functionality is refreshed first because a changed selection reconnects the I/O
                // state variable before UpdateIoState32Bit and the LED read from it.
                UpdateFunctionality();
                UpdateLogicState();
                UpdateIoState32Bit();
                UpdateRisingEdge();
                UpdateActivityLed(_ioState32BitStructVariable);

                // If starting failed, the flag stays false and the next Show tries again.
                _isAutoUpdateActive = isSuccessful;
            }
            else
            {
                isSuccessful = true;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Mirrors Show. When auto-update was never started, Hide just returns the result of
        /// base.Hide.
        /// </summary>
        public override bool Hide()
        {
            var isSuccessful = base.Hide();

            if (_isAutoUpdateActive)
            {
                lock (Lock)
                {
                    if (_logicStateConnectedParameter != null)
                    {
                        // As in Show, each stop call overwrites the result, so the last non-null
                        // parameter decides it. The functionality stop result is ignored.
                        isSuccessful = _logicStateConnectedParameter.StopAutoUpdate();
                    }

                    if (_ioStateConnectedParameter != null)
                    {
                        isSuccessful = _ioStateConnectedParameter.StopAutoUpdate();
                    }

                    if (_polarityConnectedParameter != null)
                    {
                        isSuccessful = _polarityConnectedParameter.StopAutoUpdate();
                    }

                    if (_functionalitySelectionParameter != null)
                    {
                        _functionalitySelectionParameter.StopAutoUpdate();
                    }
                }

                // If stopping failed, the flag stays true, so a later Hide tries again and a later
                // Show does nothing.
                _isAutoUpdateActive = !isSuccessful;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Connects the functionality selection parameter, shows its current value and then
        /// connects the I/O state, whose variable id depends on that value. If the address is found
        /// but the connection fails, the method still returns true.
        /// </summary>
        private bool InitFunctionality()
        {
            ushort index;
            byte subIndex;

            var isSuccessful = GetFunctionalitySelectionAddress(out index, out subIndex);

            if (_dtmAxisProxy != null)
            {
                if (isSuccessful)
                {
                    if (_dtmAxisProxy.ConnectParameter(index, subIndex, out _functionalitySelectionParameter))
                    {
                        // Cache read access mode is set on every parameter and struct variable
                        // this class connects.
                        _functionalitySelectionParameter.ReadAccessMode = ReadAccessMode.Cache;
                        _functionalitySelectionParameter.Changed += OnFunctionalitySelectionChanged;

                        UpdateFunctionality();
                        isSuccessful = InitIoState32Bit();
                    }
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Compares against the stored text before assigning it, so a changed selection reconnects
        /// the I/O state variable. On the first call the stored text is null, so any readable text
        /// counts as a change and triggers InitIoState32Bit.
        /// </summary>
        private void UpdateFunctionality()
        {
            var valueText = string.Empty;
            var unit = string.Empty;

            if (_functionalitySelectionParameter != null)
            {
                if (_functionalitySelectionParameter.GetValue(ref valueText, ref unit, ValueFormat.Enum))
                {
                    if (_functionality != valueText)
                    {
                        InitIoState32Bit();
                    }
                    Functionality = valueText;
                }

                long longValue = 0;

                if (_functionalitySelectionParameter.GetValue(ref longValue, ref unit))
                {
                    // A raw functionality value of 0xFF sets IsNone. Any other readable value
                    // clears it.
                    IsNone = longValue == 0xFF ? true : false;
                }
            }
        }
        /// <summary>
        /// The address stays 0/0 and false is returned when the proxy has no functionality
        /// selection parameter.
        /// </summary>
        private bool GetFunctionalitySelectionAddress(out ushort index, out byte subIndex)
        {
            bool isSuccessful = false;
            index = 0;
            subIndex = 0;

            if (_digitalInputProxy != null && _digitalInputProxy.FunctionalitySelectionParameter != null)
            {
                index = _digitalInputProxy.FunctionalitySelectionParameter.Index;
                subIndex = _digitalInputProxy.FunctionalitySelectionParameter.SubIndex;
                isSuccessful = true;
            }
            else if (_digitalOutputProxy != null && _digitalOutputProxy.FunctionalitySelectionParameter != null)
            {
                index = _digitalOutputProxy.FunctionalitySelectionParameter.Index;
                subIndex = _digitalOutputProxy.FunctionalitySelectionParameter.SubIndex;
                isSuccessful = true;
            }

            return isSuccessful;
        }

        private bool InitLogicState()
        {
            ushort index;
            byte subIndex;

            // The address lookup succeeds whenever either proxy is set. It dereferences the axis
            // proxy's DcsElvetraDrive before the null check on the next line.
            var isSuccessful = GetLogicStateAddress(out index, out subIndex);
            if (_dtmAxisProxy != null)
            {
                if (_dtmAxisProxy.ConnectParameter(index, subIndex, out _logicStateConnectedParameter))
                {
                    _logicStateConnectedParameter.ReadAccessMode = ReadAccessMode.Cache;

                    var logicStateParameter = GetLogicStateParameter();

                    // The state parameter's UniqueId selects which struct member inside the
                    // connected logic-state parameter is tracked.
                    if (logicStateParameter != null && GetConnectedStructVariable(logicStateParameter, _logicStateConnectedParameter, out _logicStateStructVariable))
                            {
                                _logicStateStructVariable.ReadAccessMode = ReadAccessMode.Cache;

                                // The current value is read once before subscribing, so the row
                                // shows a value without waiting for the first change.
                                UpdateLogicState();

                                _logicStateStructVariable.Changed += OnLogicStateStructVariableChanged;

                                isSuccessful = true;

                            }
                }

            }

            return isSuccessful;
        }

        private void UpdateLogicState()
        {
            var valueText = string.Empty;
            var unit = string.Empty;

            if (_logicStateStructVariable != null)
            {
                if (_logicStateStructVariable.GetValue(ref valueText, ref unit, ValueFormat.Enum))
                {
                    LogicState = valueText;
                }
            }

        }

        /// <summary>
        /// Returns null when neither proxy is set. InitLogicState then skips the struct variable
        /// connection.
        /// </summary>
        private IParameterModel GetLogicStateParameter()
        {
            IParameterModel logicStateParameter = null;
            if (_digitalInputProxy != null)
            {
                logicStateParameter = _digitalInputProxy.StateParameter;
            }
            else if (_digitalOutputProxy != null)
            {
                logicStateParameter = _digitalOutputProxy.StateParameter;
            }

            return logicStateParameter;
        }

        private bool GetLogicStateAddress(out ushort index, out byte subIndex)
        {
            bool isSuccessful = false;
            // Logic state addresses are taken from DcsElvetraDrive, using the input or output
            // entry depending on which proxy is set.
            var drive = _dtmAxisProxy.DcsElvetraDrive;

            index = 0;
            subIndex = 0;

            if (_digitalInputProxy != null)
            {
                index = drive.DigitalInputPropertiesLogicState.Index;
                subIndex = drive.DigitalInputPropertiesLogicState.SubIndex;
                isSuccessful = true;
            }
            else if (_digitalOutputProxy != null)
            {
                index = drive.DigitalOutputPropertiesLogicState.Index;
                subIndex = drive.DigitalOutputPropertiesLogicState.SubIndex;
                isSuccessful = true;
            }

            return isSuccessful;

        }

        /// <summary>
        /// The I/O state parameter is connected once and reused on later calls. The struct variable
        /// is rebuilt on every call so that it follows the current functionality. If no variable id
        /// can be mapped, false is returned and any previously connected variable is left as it is.
        /// </summary>
        private bool InitIoState32Bit()
        {
            ushort index;
            byte subIndex;

            var isSuccessful = GetIoState32BitAddress(out index, out subIndex);

            if (isSuccessful && _dtmAxisProxy != null)
            {
                if (_ioStateConnectedParameter == null && _dtmAxisProxy.ConnectParameter(index, subIndex, out _ioStateConnectedParameter))
                {
                    _ioStateConnectedParameter.ReadAccessMode = ReadAccessMode.Cache;
                }

                if (_ioStateConnectedParameter != null)
                {
                    string variableUniqueId;

                    isSuccessful = GetCurrentFunctionalityValueVariableId(out variableUniqueId);
                    if (isSuccessful)
                    {
                        if (_ioState32BitStructVariable != null)
                        {
                            // Unsubscribing before disconnecting stops the old variable from
                            // overwriting IoState and the LED after the switch.
                            _ioState32BitStructVariable.Changed -= OnIoState32BitStructVariableChanged;
                            _dtmAxisProxy.DisconnectStructVariable(_ioState32BitStructVariable);
                            _ioState32BitStructVariable = null;
                        }

                        if (_dtmAxisProxy.ConnectStructVariable(_ioStateConnectedParameter, variableUniqueId, out _ioState32BitStructVariable))
                        {
                            if (_ioState32BitStructVariable != null)
                            {
                                _ioState32BitStructVariable.ReadAccessMode = ReadAccessMode.Cache;
                                // Reads the value before subscribing, then sets the LED, so both
                                // are current as soon as the variable is connected.
                                UpdateIoState32Bit();

                                _ioState32BitStructVariable.Changed += OnIoState32BitStructVariableChanged;

                                UpdateActivityLed(_ioState32BitStructVariable);
                            }
                        }
                    }
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// If no I/O state variable is connected yet, this tries to connect one first. A refresh
        /// can therefore create the connection.
        /// </summary>
        private void UpdateIoState32Bit()
        {
            var valueText = string.Empty;
            var unit = string.Empty;

            if (_ioState32BitStructVariable == null)
            {
                InitIoState32Bit();
            }

            if (_ioState32BitStructVariable != null)
            {
                if (_ioState32BitStructVariable.GetValue(ref valueText, ref unit, ValueFormat.Enum))
                {
                    IoState = valueText;
                }
            }
        }

        /// <summary>
        /// Reads the raw functionality number and maps it to a struct variable id through the input
        /// or output mapping table. Returns false when the parameter is missing, the read fails or
        /// the mapping has no entry for that number.
        /// </summary>
        private bool GetCurrentFunctionalityValueVariableId(out string variableUniqueId)
        {
            long functionality = 0;
            var functionalityUnit = string.Empty;
            var isSuccessful = false;

            variableUniqueId = string.Empty;

            if (_functionalitySelectionParameter != null)
            {
                if (_functionalitySelectionParameter.GetValue(ref functionality, ref functionalityUnit))
                {
                    if (_digitalInputProxy != null)
                    {
                        isSuccessful = DigitalInputOutputFunctionalityMapping.GetDigitalInputFunctionalityValueVariableId(ref variableUniqueId, functionality);
                    }
                    else if (_digitalOutputProxy != null)
                    {
                        isSuccessful = DigitalInputOutputFunctionalityMapping.GetDigitalOutputFunctionalityValueVariableId(ref variableUniqueId, functionality);
                    }
                }
            }

            return isSuccessful;
        }

        private bool GetIoState32BitAddress(out ushort index, out byte subIndex)
        {
            bool isSuccessful = false;
            // I/O state addresses come from the CANopen drive description. Logic state and
            // polarity addresses come from the Elvetra drive description.
            var drive = _dtmAxisProxy.DcsCanOpenDrive;

            index = 0;
            subIndex = 0;

            if (_digitalInputProxy != null)
            {
                index = drive.DigitalInputs.Index;
                subIndex = drive.DigitalInputs.SubIndex;
                isSuccessful = true;
            }
            else if (_digitalOutputProxy != null)
            {
                index = drive.PhysicalOutputs.Index;
                subIndex = drive.PhysicalOutputs.SubIndex;
                isSuccessful = true;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Failure is silent here. IsRisingEdge then keeps its default of false, and Show skips the
        /// polarity parameter because its field is null.
        /// </summary>
        private void InitPolarity()
        {
            byte subIndex;
            ushort index;
            var isSuccessful = GetPolarityAddress(out index, out subIndex);

            if (isSuccessful && _dtmAxisProxy != null)
            {
                if (_dtmAxisProxy.ConnectParameter(index, subIndex, out _polarityConnectedParameter))
                {
                    _polarityConnectedParameter.ReadAccessMode = ReadAccessMode.Cache;

                    // The name says digital input, but when the output proxy is set this returns
                    // the output's polarity parameter.
                    var polarityParameter = GetDigitalInputPolarityParameter();

                    if (polarityParameter != null && GetConnectedStructVariable(polarityParameter, _polarityConnectedParameter, out _polarityStructVariable))
                    {
                        _polarityStructVariable.ReadAccessMode = ReadAccessMode.Cache;

                        UpdateRisingEdge();
                        _polarityStructVariable.Changed += OnPolarityStructVariableChanged;
                    }
                }
            }
        }

        private void UpdateRisingEdge()
        {
            long value = 0;
            var unit = string.Empty;

            if (_polarityStructVariable != null)
            {
                if (_polarityStructVariable.GetValue(ref value, ref unit))
                {

                    // Same rule as the change handler: 0 means rising edge.
                    IsRisingEdge = value == 0 ? true : false;
                }
            }
        }

        private IParameterModel GetDigitalInputPolarityParameter()
        {
            IParameterModel polarityParameter = null;
            if (_digitalInputProxy != null)
            {
                polarityParameter = _digitalInputProxy.PolarityParameter;
            }
            else if (_digitalOutputProxy != null)
            {
                polarityParameter = _digitalOutputProxy.PolarityParameter;
            }

            return polarityParameter;
        }

        private bool GetPolarityAddress(out ushort index, out byte subIndex)
        {
            bool isSuccessful = false;
            var drive = _dtmAxisProxy.DcsElvetraDrive;

            index = 0;
            subIndex = 0;

            if (_digitalInputProxy != null)
            {
                index = drive.DigitalInputPropertiesPolarity.Index;
                subIndex = drive.DigitalInputPropertiesPolarity.SubIndex;
                isSuccessful = true;
            }
            else if (_digitalOutputProxy != null)
            {
                index = drive.DigitalOutputPropertiesPolarity.Index;
                subIndex = drive.DigitalOutputPropertiesPolarity.SubIndex;
                isSuccessful = true;
            }

            return isSuccessful;
        }

        /// <summary>
        /// The LED is on only when the raw value is exactly 1. A null parameter or a failed read
        /// leaves the value at 0, so the LED is off. A value of 2 would also leave it off.
        /// </summary>
        private void UpdateActivityLed(IParameterModel ioState32Bit)
        {
            long stateVariableValue = 0;
            string unit = string.Empty;

            if (ioState32Bit != null)
            {
                ioState32Bit.GetValue(ref stateVariableValue, ref unit);
            }

            IsLedActive = stateVariableValue == 1 ? true : false;
        }

        private bool GetConnectedStructVariable(IParameterModel model, ViewConnectedParameterProxy viewConnectedParameter, 
                    out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var isSuccessful = false;
            connectedStructVariable = null;
            // UniqueId is read before any check, so callers must pass a non-null model. Both
            // callers check it first.
            string variableUniqueId = model.UniqueId;

            if (viewConnectedParameter != null && _dtmAxisProxy != null)
            {
                if (_dtmAxisProxy.ConnectStructVariable(viewConnectedParameter, variableUniqueId, out connectedStructVariable) && connectedStructVariable != null)
                {
                    connectedStructVariable.ReadAccessMode = ReadAccessMode.Cache;
                    isSuccessful = true;
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Disconnects only the three struct variables. The result is that of the last disconnect
        /// attempted, and false when none were connected. Stopping auto-update is left to Hide.
        /// </summary>
        public bool Close()
        {
            var isSuccessful = false;

            if (_dtmAxisProxy != null)
            {
                if (_logicStateStructVariable != null)
                {
                    isSuccessful = _dtmAxisProxy.DisconnectStructVariable(_logicStateStructVariable);
                }

                if (_ioState32BitStructVariable != null)
                {
                    isSuccessful = _dtmAxisProxy.DisconnectStructVariable(_ioState32BitStructVariable);
                }

                if (_polarityStructVariable != null)
                {
                    isSuccessful = _dtmAxisProxy.DisconnectStructVariable(_polarityStructVariable);
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Reads the current raw value first and writes only when it differs. An equal value counts
        /// as success without writing, and a failed read returns false without writing.
        /// </summary>
        private bool SetIoState(long newValue)
        {
            var isSuccessful = false;

            if (_ioState32BitStructVariable != null)
            {
                long value = 0;
                var unit = string.Empty;

                if (_ioState32BitStructVariable.GetValue(ref value, ref unit))
                {
                    if (value != newValue)
                    {
                        isSuccessful = _ioState32BitStructVariable.SetValue(newValue);
                    }
                    else
                    {
                        isSuccessful = true;
                    }
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// An output is writable only when OffsetInBits + SizeInBits is below 24. For example,
        /// offset 16 and size 1 give 17, which is writable, while offset 24 and size 1 give 25,
        /// which is read-only. With no connected variable the output counts as read-only.
        /// </summary>
        private bool IsReadOnlyDigitalOutput()
        {
            bool isReadOnly = true;

            if (_ioState32BitStructVariable != null)
            {
                var offsetInBitSizeSum = _ioState32BitStructVariable.OffsetInBits + _ioState32BitStructVariable.SizeInBits;
                if (offsetInBitSizeSum < 24)
                {
                    isReadOnly = false;
                }
            }

            return isReadOnly;
        }
        
        private void OnUserChangedIoState(RoutedEventArgs obj)
        {
            // Events from anything other than a ToggleButton, or from one in the indeterminate
            // state, are ignored. Checked writes 1, unchecked writes 0, and the write result is
            // discarded.
            var clickSender = obj.Source as ToggleButton;
            if (clickSender != null)
            {
                if (clickSender.IsChecked != null)
                {
                    if (clickSender.IsChecked.Value)
                    {
                        SetIoState(1);
                    }
                    else
                    {
                        SetIoState(0);
                    }
                }
            }
        }

        /// <summary>
        /// Backing field for the command property, filled on first access.
        /// </summary>
        private ICommand _userChangedIoStateCommand;
    }
}
