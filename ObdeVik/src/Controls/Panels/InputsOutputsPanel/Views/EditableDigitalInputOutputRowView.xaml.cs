/*
 * Keeps one editable digital input or output row of an IO panel in step with the drive, through
 * the axis proxy. The constructors connect the drive parameters in a fixed chain: logic state
 * first, then the function selection, which itself connects the 32-bit IO state, and then
 * polarity. Each parameter except the function selection is then mapped to a struct variable, and
 * that variable's Changed event updates a bound property. Show starts auto-update on the connected
 * parameters and refreshes the view, and Hide stops it. The function choices are filtered against
 * sibling rows in the parent EditableIoPanelViewModel, and holding-brake and touch-probe
 * sub-view-models are created on first access and then follow this row.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObdeVik.Controls.Panels.InputsOutputsPanel.Classes;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Views
{
    /// <summary>
    /// Exactly one of the two IO proxies is set, depending on which constructor ran. IsInput and
    /// every address or parameter lookup below branch on which one is non-null, always checking the
    /// input proxy first.
    /// </summary>
    public class EditableDigitalInputOutputRowViewModel : UiElementViewModel
    {
        /// <summary>
        /// Backs IsSelected. The setter shows or hides the sub-view-models but raises no change
        /// notification.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// Holds every sub-view-model created so far. Only the lazy getters add to it, and nothing
        /// in this class removes entries, so Show, Hide, Initialize and Release reach each one ever
        /// created.
        /// </summary>
        private List<UiElementViewModel> _subViewModelList = new List<UiElementViewModel>();

        #region Properties

        private bool _isRisingEdge;
        private bool _isLedActive;
        private string _logicState;
        private string _ioState;
        private bool _isNone;
        /// <summary>
        /// Connected drive parameters for logic state, IO state and polarity. Auto-update is
        /// started and stopped on these in Show and Hide, while their values are read through the
        /// struct variables below.
        /// </summary>
        private ViewConnectedParameterProxy _logicStateConnectedParameter;
        private ViewConnectedParameterProxy _ioStateConnectedParameter;
        private ViewConnectedParameterProxy _polarityConnectedParameter;
        /// <summary>
        /// Struct variables mapped out of the connected parameters. The IO-state one is
        /// disconnected and replaced whenever the function changes, so it may be null between those
        /// steps.
        /// </summary>
        private ViewConnectedStructVariableProxy _logicStateStructVariable;
        private ViewConnectedStructVariableProxy _ioState32BitStructVariable;
        private ViewConnectedStructVariableProxy _polarityStructVariable;
        private readonly DtmAxisProxy _dtmAxisProxy;
        private readonly DigitalInputProxy _digitalInputProxy;
        private readonly DigitalOutputProxy _digitalOutputProxy;
        /// <summary>
        /// Static, so a single lock serializes Show and Hide across every row instance, not just
        /// this one.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Guards Show and Hide so auto-update is started once and stopped once. It is set from the
        /// result of the last start or stop call that ran.
        /// </summary>
        private bool _isAutoUpdateActive;
        /// <summary>
        /// Connected directly, without a struct variable. It is read both as a raw long, for the
        /// 255 reset check and the lookups, and as enum text, for display.
        /// </summary>
        private ViewConnectedParameterProxy _functionalitySelectionParameter;
        private string _functionality;
        private List<string> _functionalities;

        /// <summary>
        /// The functions that get their own sub-view. PredefinedFunctionality maps raw function
        /// values onto these members.
        /// </summary>
        public enum EDigitalInputOutputPredefinedFunctionality
        {
            None = 0,
            HoldingBrake,
            TouchProbe
        }

        /// <summary>
        /// Builds a row for a digital input. The label comes from the input proxy, and the drive
        /// connections are made in the order the steps depend on.
        /// </summary>
        public EditableDigitalInputOutputRowViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy, DigitalInputProxy digitalInputProxy)
            : base(parent, "EditableDigitalInputOutputRowViewModel", false)
        {
            _dtmAxisProxy = dtmAxisProxy;
            _digitalInputProxy = digitalInputProxy;

            // Label is set before any connection is made, because the lazy sub-view-model getters
            // pass it along when they create their sub-view-models.
            Label = digitalInputProxy.Label;

            // Each setup step runs only if the one before succeeded; polarity depends on the
            // functionality, and the functionality depends on the logic state.
            if (InitLogicState())
            {
                if (InitFunctionality())
                {
                    InitPolarity();
                }
            }
        }

        /// <summary>
        /// Builds a row for a digital output. It runs the same chain as the input constructor. If
        /// InitLogicState returns false, the function and polarity parameters stay unconnected, so
        /// FunctionalityValue reads 0 and FunctionalityRange is empty.
        /// </summary>
        public EditableDigitalInputOutputRowViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy, DigitalOutputProxy digitalOutputProxy)
            : base(parent, "EditableDigitalInputOutputRowViewModel", false)
        {
            _dtmAxisProxy = dtmAxisProxy;
            _digitalOutputProxy = digitalOutputProxy;

            Label = digitalOutputProxy.Label;

            if (InitLogicState())
            {
                if (InitFunctionality())
                {
                    InitPolarity();
                }
            }
        }

        /// <summary>
        /// Selection only shows or hides sub-view-models that already exist. It does not create
        /// them and does not touch the row's own auto-update.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Deselecting hides every registered sub-view-model even while the row itself
                // stays shown.
                if (_isSelected)
                {
                    ShowSubViewModels();
                }
                else
                {
                    HideSubViewModels();
                }
            }
        }

        /// <summary>
        /// True only for rows built with a digital input proxy; an output row returns false.
        /// </summary>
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
        /// Inputs are always read-only; an output is writable only when its IO-state variable is
        /// connected and sits in the lower 24 bits.
        /// </summary>
        public bool IsReadOnlyIo
        {
            get
            {
                // Starts as read-only, so an input row never reaches the output check.
                var result = true;

                // Inputs are always read-only.
                if (!IsInput)
                {
                    result = IsReadOnlyDigitalOutput();
                }

                return result;
            }
        }

        /// <summary>
        /// Set from the polarity struct variable, both on the first read and on each Changed event.
        /// </summary>
        public bool IsRisingEdge
        {
            get { return _isRisingEdge; }
            set
            {
                _isRisingEdge = value;
                OnPropertyChanged("IsRisingEdge");
            }
        }

        /// <summary>
        /// Holds the enum text of the logic-state struct variable. A failed read keeps the previous
        /// text.
        /// </summary>
        public string LogicState
        {
            get { return _logicState; }
            set
            {
                _logicState = value;
                OnPropertyChanged("LogicState");
            }
        }

        /// <summary>
        /// Holds the enum text of the IO-state struct variable. It is set to an empty string when
        /// no struct variable could be connected for the current function.
        /// </summary>
        public string IoState
        {
            get { return _ioState; }
            set
            {
                _ioState = value;
                OnPropertyChanged("IoState");
            }
        }

        /// <summary>
        /// Drives the activity LED. UpdateActivityLed sets it true only for a raw IO-state value of
        /// exactly 1.
        /// </summary>
        public bool IsLedActive
        {
            get { return _isLedActive; }
            set
            {
                _isLedActive = value;
                OnPropertyChanged("IsLedActive");
            }
        }

        /// <summary>
        /// True while the raw function value is 255, which is the reset or unassigned value.
        /// </summary>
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
        /// Holds the display text of the selected function. It comes from the parameter's enum
        /// text, not from the combo box.
        /// </summary>
        public string Functionality
        {
            get { return _functionality; }
            set
            {
                // Notifications are raised only when the text actually changes. FunctionalityValue
                // and PredefinedFunctionality are announced as well, because they read the
                // parameter on every get.
                if (_functionality != value)
                {
                    _functionality = value;
                    OnPropertyChanged("Functionality");
                    OnPropertyChanged("FunctionalityValue");
                    OnPropertyChanged("PredefinedFunctionality");
                }
            }
        }

        /// <summary>
        /// Maps the raw function value onto the functions that have their own sub-view: 26 is touch
        /// probe, but only for inputs, and 24 is holding brake, but only for outputs. Every other
        /// value maps to None.
        /// </summary>
        public EDigitalInputOutputPredefinedFunctionality PredefinedFunctionality
        {
            get
            {
                // For example, an input with value 26 yields TouchProbe, while an output with
                // value 26 yields None; an output with value 24 yields HoldingBrake.
                EDigitalInputOutputPredefinedFunctionality result;

                if (IsInput)
                {
                    switch (FunctionalityValue)
                    {
                        case 26:
                            result = EDigitalInputOutputPredefinedFunctionality.TouchProbe;
                            break;
                        default:
                            result = EDigitalInputOutputPredefinedFunctionality.None;
                            break;
                    }
                }
                else
                {
                    switch (FunctionalityValue)
                    {
                        case 24:
                            result = EDigitalInputOutputPredefinedFunctionality.HoldingBrake;
                            break;
                        default:
                            result = EDigitalInputOutputPredefinedFunctionality.None;
                            break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// True when either IO proxy is set. GetFunctionality uses it as a guard before reading the
        /// enum ranges.
        /// </summary>
        private bool IsDigitalInputOutputReady
        {
            get
            {
                if (_digitalInputProxy != null || _digitalOutputProxy != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The value of the selected functionality which represents an index within the
        /// the functinonality range.
        /// </summary>
        public long FunctionalityValue
        {
            get
            {
                // Returns 0 when there is no parameter or the read fails, which cannot be told
                // apart from a real function value of 0.
                long result = 0;
                // The raw value is read from the parameter on every get, so this property always
                // reflects the last cached parameter value.
                if (_functionalitySelectionParameter != null)
                {
                    string unit = string.Empty;
                    long value = 0;
                    if (_functionalitySelectionParameter != null)
                    {
                        if (_functionalitySelectionParameter.GetValue(ref value, ref unit))
                        {
                            result = value;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Builds a new list on every get from the enum texts of the function parameter. It returns
        /// an empty list when the parameter is missing or its range cannot be read, so callers may
        /// change the result in place.
        /// </summary>
        public List<string> FunctionalityRange
        {
            get
            {
                var result = new List<string>();
                if (_functionalitySelectionParameter != null)
                {
                    List<string> functionalityRange = new List<string>();
                    if (_functionalitySelectionParameter != null)
                    {
                        if (_functionalitySelectionParameter.GetEnumRange(ref functionalityRange))
                        {
                            result = functionalityRange;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The filtered choice list bound to the function combo box. UpdateFunctionalities replaces
        /// it whole and raises the change notification.
        /// </summary>
        public List<string> Functionalities
        {
            get { return _functionalities; }
            set
            {
                _functionalities = value;
                OnPropertyChanged("Functionalities");
            }
        }

        /// <summary>
        /// Created lazily by PolarityViewModel. InitPolarity binds it to the polarity struct
        /// variable when that connection succeeds.
        /// </summary>
        private ParameterComboViewModel _polarityViewModel;
        /// <summary>
        /// ViewModel to adap the polarity parameter via the generic combo box for enumerations.
        /// </summary>
        public ParameterComboViewModel PolarityViewModel
        {
            // Created on first access, so it never returns null, and RefreshView can always call
            // InitModelData on it.
            get { return _polarityViewModel ?? (_polarityViewModel = new ParameterComboViewModel { ShowLabel = false }); }
        }

        private HoldingBrakeFunctionalityViewModel _holdingBrakeFunctionalityViewModel;

        /// <summary>
        /// On first access it creates, initializes, shows and registers the sub-view-model, which
        /// later passes it along to Show, Hide, Initialize and Release. Label and Functionality are
        /// taken as they are at that moment.
        /// </summary>
        public HoldingBrakeFunctionalityViewModel HoldingBrakeFunctionalityViewModel
        {
            get
            {
                if (_holdingBrakeFunctionalityViewModel == null)
                {
                    _holdingBrakeFunctionalityViewModel = new HoldingBrakeFunctionalityViewModel(this, _dtmAxisProxy, Label, Functionality);
                    // The sub-view-model is initialized in Maximized mode before it is shown,
                    // which is the only mode InitializeSubViewModels and ReleaseSubViewModels pass
                    // on to sub-view-models later.
                    _holdingBrakeFunctionalityViewModel.Initialize(UiElementInitializeMode.Maximized);
                    _holdingBrakeFunctionalityViewModel.Show();
                    // Registration is what lets IsSelected, Show, Hide, Initialize and Release
                    // reach this sub-view-model from now on.
                    _subViewModelList.Add(_holdingBrakeFunctionalityViewModel);
                }
                return _holdingBrakeFunctionalityViewModel;
            }
        }

        private TouchProbeFunctionalityViewModel _touchProbeFunctionalityViewModel;

        /// <summary>
        /// Created on first access in the same way as the holding-brake sub-view-model, with Label
        /// and Functionality captured at that moment and the instance registered in the
        /// sub-view-model list.
        /// </summary>
        public TouchProbeFunctionalityViewModel TouchProbeFunctionalityViewModel
        {
            get
            {
                if (_touchProbeFunctionalityViewModel == null)
                {
                    _touchProbeFunctionalityViewModel = new TouchProbeFunctionalityViewModel(this, _dtmAxisProxy, Label, Functionality);
                    _touchProbeFunctionalityViewModel.Initialize(UiElementInitializeMode.Maximized);
                    _touchProbeFunctionalityViewModel.Show();
                    _subViewModelList.Add(_touchProbeFunctionalityViewModel);
                }
                return _touchProbeFunctionalityViewModel;
            }
        }

        private ICommand _functionalitySelectionChanged;
        /// <summary>
        /// Bound to the function combo box's selection change. It can always execute, and it hands
        /// the routed event to the command handler of the same name.
        /// </summary>
        public ICommand FunctionalitySelectionChanged
        {
            get
            {
                return _functionalitySelectionChanged ??
                       (_functionalitySelectionChanged = new DelegateCommand<RoutedEventArgs>(OnFunctionalitySelectionChanged, args => true));
            }
        }

        private ICommand _userChangedIoStateCommand;

        /// <summary>
        /// Bound to the IO-state checkbox. It can always execute and passes the routed event to
        /// OnUserChangedIoState.
        /// </summary>
        public ICommand UserChangedIoStateCommand
        {
            get
            {
                return _userChangedIoStateCommand ??
                       (_userChangedIoStateCommand = new DelegateCommand<RoutedEventArgs>(OnUserChangedIoState, args => true));
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Takes the combo box's selected value as text and writes it to the function parameter by
        /// that text. It does nothing when the event, the source, the parameter or the text is
        /// missing.
        /// </summary>
        private void OnFunctionalitySelectionChanged(RoutedEventArgs e)
        {
            if (e != null)
            {
                // Only a Selector source is handled; any other event source is ignored.
                var comboBox = e.Source as Selector;
                if (comboBox != null)
                {
                    if (_functionalitySelectionParameter != null)
                    {
                        string functionalitySelectionString = comboBox.SelectedValue as string;
                        // A null or empty selection, for example while the combo box is being
                        // cleared, writes nothing.
                        if (!String.IsNullOrEmpty(functionalitySelectionString) && _functionalitySelectionParameter != null)
                        {
                            // Only a successful write makes the other rows of the same kind
                            // rebuild their choice lists; this row's own list is refreshed later
                            // by RefreshView in Show.
                            if (_functionalitySelectionParameter.SetValue(functionalitySelectionString))
                            {
                                // The sibling rows come from the parent panel. With any other
                                // parent, the write still happens but no sibling list is rebuilt.
                                var digitalInOutRowViewModel = Parent as EditableIoPanelViewModel;
                                if (digitalInOutRowViewModel != null)
                                {
                                    if (IsInput)
                                    {
                                        foreach (var inputRowViewModel in digitalInOutRowViewModel.InputsRowViewModelsList)
                                        {
                                            // Each sibling of the same kind rebuilds its list, so
                                            // the function just taken disappears from their
                                            // choices and the one given up can reappear. This row
                                            // is skipped.
                                            if (!inputRowViewModel.Equals(this))
                                            {
                                                inputRowViewModel.UpdateFunctionalities();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var outputRowViewModel in digitalInOutRowViewModel.OutputsRowViewModelsList)
                                        {
                                            if (!outputRowViewModel.Equals(this))
                                            {
                                                outputRowViewModel.UpdateFunctionalities();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps LogicState current from the logic-state struct variable's Changed event. A failed
        /// enum read leaves the previous text.
        /// </summary>
        private void OnLogicStateStructVariableChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            string stringValue = string.Empty;
            string unit = string.Empty;

            if (args.Parameter != null)
            {
                if (args.Parameter.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                {
                    LogicState = stringValue;
                }
            }
        }

        /// <summary>
        /// Keeps IoState and the LED current from the IO-state struct variable. InitIoState32Bit
        /// attaches this handler, and DisconnectIoState32Bit detaches it.
        /// </summary>
        private void OnIoState32BitStructVariableChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null)
            {
                var ioStateParameter = args.Parameter;
                if (ioStateParameter != null)
                {
                    string stringValue = string.Empty;
                    string unit = string.Empty;

                    if (ioStateParameter.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                    {
                        IoState = stringValue;
                    }
                    // The LED is updated even when the enum text read fails, because it reads the
                    // raw value separately.
                    UpdateActivityLed(ioStateParameter);
                }
            }
        }

        /// <summary>
        /// Keeps IsRisingEdge current from the polarity struct variable. A failed read keeps the
        /// previous edge.
        /// </summary>
        private void OnPolarityStructVariableChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null)
            {
                var polarityParameter = args.Parameter;
                if (polarityParameter != null)
                {
                    long longValue = 0;
                    string unit = string.Empty;

                    if (polarityParameter.GetValue(ref longValue, ref unit))
                    {
                        // A polarity value of 0 is shown as a rising edge; any other value is
                        // shown as falling.
                        IsRisingEdge = (longValue == 0);
                    }
                }
            }
        }

        /// <summary>
        /// This is the parameter Changed handler, attached in InitFunctionality. It shares its name
        /// with the command handler but differs by signature, and it reacts to changes coming from
        /// the drive, including the row's own writes.
        /// </summary>
        private void OnFunctionalitySelectionChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args != null)
            {
                var functionalitySelectionParameter = args.Parameter;
                if (functionalitySelectionParameter != null)
                {
                    string unit = string.Empty;

                    long longValue = 0;
                    if (functionalitySelectionParameter.GetValue(ref longValue, ref unit))
                    {
                        // 255 means no function is assigned, the same value ResetFunctionality
                        // writes.
                        IsNone = (longValue == 255);
                    }

                    // The text is read separately from the raw value, so IsNone and Functionality
                    // can each update on their own if one read fails.
                    string functionalitySelectionString = string.Empty;
                    if (functionalitySelectionParameter.GetValue(ref functionalitySelectionString, ref unit, ValueFormat.Enum))
                    {
                        Functionality = functionalitySelectionString;
                    }
                }

                // The IO-state struct variable depends on the selected function, so it is
                // reconnected after every function change.
                InitIoState32Bit();
            }
        }

        #endregion

        #region Overrides of UiElementViewModel

        /// <summary>
        /// Sub-view-models are initialized before the row itself. In any mode other than Maximized,
        /// only the base initialization runs.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            InitializeSubViewModels(mode);
            return base.Initialize(mode);
        }

        /// <summary>
        /// Sub-view-models are released before the row itself, which is the reverse of the order
        /// used in Initialize.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            ReleaseSubViewModels(mode);
            return base.Release(mode);
        }

        /// <summary>
        /// Starts auto-update at an interval of 1 on each connected parameter, shows
        /// sub-view-models for a selected row, and refreshes every property. The base result is
        /// returned unless a start call replaces it.
        /// </summary>
        public override bool Show()
        {
            var result = base.Show();

            // The flag makes repeated Show calls do nothing more than return true, instead of
            // starting auto-update again.
            if (!_isAutoUpdateActive)
            {
                // All the starts, the sub-view showing and the refresh run under the shared lock,
                // so two rows cannot interleave these steps.
                lock (Lock)
                {
                    if (_logicStateConnectedParameter != null)
                    {
                        // Each successful start overwrites the result, so the flag reflects only
                        // the last parameter that was actually started; the functionality
                        // parameter's result is ignored.
                        result = _logicStateConnectedParameter.StartAutoUpdate(1u);
                    }
                    if (_ioStateConnectedParameter != null)
                    {
                        result = _ioStateConnectedParameter.StartAutoUpdate(1u);
                    }
                    if (_polarityConnectedParameter != null)
                    {
                        result = _polarityConnectedParameter.StartAutoUpdate(1u);
                    }
                    if (_functionalitySelectionParameter != null)
                    {
                        _functionalitySelectionParameter.StartAutoUpdate(1u);
                    }
                    // Sub-view-models are shown here only for a selected row. Otherwise they stay
                    // hidden until IsSelected turns true.
                    if (IsSelected)
                    {
                        ShowSubViewModels();
                    }

                    // Refresh the view last to be sure all properties are up to date.
                    RefreshView();
                }
                // If no parameter was connected, result keeps base.Show()'s value.
                _isAutoUpdateActive = result;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Mirrors Show: it stops auto-update on the same parameters and hides the sub-view-models
        /// of a selected row. It acts only while the flag says auto-update is running.
        /// </summary>
        public override bool Hide()
        {
            var result = base.Hide();

            if (_isAutoUpdateActive)
            {
                lock (Lock)
                {
                    if (_logicStateConnectedParameter != null)
                    {
                        result = _logicStateConnectedParameter.StopAutoUpdate();
                    }
                    if (_ioStateConnectedParameter != null)
                    {
                        result = _ioStateConnectedParameter.StopAutoUpdate();
                    }
                    if (_polarityConnectedParameter != null)
                    {
                        result = _polarityConnectedParameter.StopAutoUpdate();
                    }
                    if (_functionalitySelectionParameter != null)
                    {
                        _functionalitySelectionParameter.StopAutoUpdate();
                    }
                    // Matches Show, which shows the sub-view-models only when the row is selected.
                    if (IsSelected)
                    {
                        HideSubViewModels();
                    }
                }
                // Auto-update counts as inactive again only when the last stop that ran succeeded.
                _isAutoUpdateActive = !result;
            }
            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Forwards the mode to every registered sub-view-model, but only in Maximized mode. Other
        /// modes leave the sub-view-models untouched.
        /// </summary>
        private void InitializeSubViewModels(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Maximized)
            {
                foreach (UiElementViewModel subViewModel in _subViewModelList)
                {
                    subViewModel.Initialize(mode);
                }
            }
        }

        private void ReleaseSubViewModels(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Maximized)
            {
                foreach (UiElementViewModel subViewModel in _subViewModelList)
                {
                    subViewModel.Release(mode);
                }
            }
        }

        /// <summary>
        /// Shows every registered sub-view-model, whatever its function. A sub-view-model exists
        /// only once its getter has been read.
        /// </summary>
        private void ShowSubViewModels()
        {
            foreach (UiElementViewModel subViewModel in _subViewModelList)
            {
                subViewModel.Show();
            }
        }

        /// <summary>
        /// Hides every registered sub-view-model. IsSelected and Hide both call this.
        /// </summary>
        private void HideSubViewModels()
        {
            foreach (UiElementViewModel subViewModel in _subViewModelList)
            {
                subViewModel.Hide();
            }
        }

        /// <summary>
        /// Connects the function parameter, reads the current selection and connects the IO state.
        /// It returns the address lookup result when the axis proxy is missing or the connection
        /// fails, so it returns false only when the proxy has no function parameter or
        /// InitIoState32Bit fails.
        /// </summary>
        private bool InitFunctionality()
        {
            ushort functionalityIndex;
            byte functionalitySubIndex;
            bool result = GetFunctionalitySelectionAddress(out functionalityIndex, out functionalitySubIndex);
            
            if (_dtmAxisProxy != null)
            {
                if (result && _dtmAxisProxy.ConnectParameter(functionalityIndex, functionalitySubIndex, out _functionalitySelectionParameter))
                {
                    // Cache mode is set before the first read, so the reads below use the
                    // parameter's cached value.
                    _functionalitySelectionParameter.ReadAccessMode = ReadAccessMode.Cache;
                    _functionalitySelectionParameter.Changed += OnFunctionalitySelectionChanged;

                    // Reads the current selection before IoState is connected, because the
                    // IO-state struct variable is chosen by the selected function.
                    UpdateFunctionalitySelection();

                    result = InitIoState32Bit();
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the raw value into IsNone and the enum text into Functionality. Each read that
        /// fails leaves its property as it was.
        /// </summary>
        private void UpdateFunctionalitySelection()
        {
            string unit = string.Empty;
            if (_functionalitySelectionParameter != null)
            {
                long functionalityTypeValue = 0;
                if (_functionalitySelectionParameter.GetValue(ref functionalityTypeValue, ref unit))
                {
                    IsNone = (functionalityTypeValue == 255);
                }

                string functionalityString;
                if (GetFunctionalitySelection(out functionalityString))
                {
                    Functionality = functionalityString;
                }
            }
        }

        /// <summary>
        /// Takes the index and sub-index from the IO proxy's own function parameter. It returns
        /// false when that parameter is absent, so the constructor then skips InitPolarity.
        /// </summary>
        private bool GetFunctionalitySelectionAddress(out ushort index, out byte subIndex)
        {
            bool result = false;
            index = 0;
            subIndex = 0;
            if (_digitalInputProxy != null)
            {
                if (_digitalInputProxy.FunctionalitySelectionParameter != null)
                {
                    index = _digitalInputProxy.FunctionalitySelectionParameter.Index;
                    subIndex = _digitalInputProxy.FunctionalitySelectionParameter.SubIndex;
                    result = true;
                }
            }
            else if (_digitalOutputProxy != null)
            {
                if (_digitalOutputProxy.FunctionalitySelectionParameter != null)
                {
                    index = _digitalOutputProxy.FunctionalitySelectionParameter.Index;
                    subIndex = _digitalOutputProxy.FunctionalitySelectionParameter.SubIndex;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Connects the logic-state parameter, maps the proxy's state parameter into it, and reads
        /// the first value. Because result starts from the address lookup, it reports true whenever
        /// either proxy is set, even if a connection fails.
        /// </summary>
        private bool InitLogicState()
        {
            ushort index;
            byte subIndex;
            bool result = GetLogicStateAddress(out index, out subIndex);

            if (_dtmAxisProxy != null)
            {
                if (_dtmAxisProxy.ConnectParameter(index, subIndex, out _logicStateConnectedParameter))
                {
                    _logicStateConnectedParameter.ReadAccessMode = ReadAccessMode.Cache;

                    // The struct variable to map is the IO proxy's state parameter. When the proxy
                    // returns null, the connected parameter stays without a struct variable.
                    var logicStateParameter = GetLogicStateParameter();
                    if (logicStateParameter != null)
                    {
                        if (GetConnectedStructVariable(logicStateParameter, _logicStateConnectedParameter, out _logicStateStructVariable))
                        {
                            _logicStateStructVariable.ReadAccessMode = ReadAccessMode.Cache;

                            // The initial value is read before the Changed handler is attached.
                            UpdateLogicState();
                            _logicStateStructVariable.Changed += OnLogicStateStructVariableChanged;
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the enum text of the logic-state struct variable into LogicState. It does nothing
        /// while that variable is null.
        /// </summary>
        private void UpdateLogicState()
        {
            string stringValue = string.Empty;
            string unit = string.Empty;
            if (_logicStateStructVariable != null)
            {
                if (_logicStateStructVariable.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                {
                    LogicState = stringValue;
                }
            }
        }

        /// <summary>
        /// Returns the state parameter of whichever IO proxy is set, or null when neither is set.
        /// </summary>
        private IParameterModel GetLogicStateParameter()
        {
            IParameterModel result = null;
            if (_digitalInputProxy != null)
            {
                result = _digitalInputProxy.StateParameter;
            }
            else if (_digitalOutputProxy != null)
            {
                result = _digitalOutputProxy.StateParameter;
            }
            return result;
        }

        /// <summary>
        /// Takes the logic-state address from the axis configuration: the input address for an
        /// input row, the output address for an output row.
        /// </summary>
        private bool GetLogicStateAddress(out ushort index, out byte subIndex)
        {
            bool result = false;
            // Logic state and polarity use the DcsElvetraDrive addresses, while the 32-bit IO
            // state uses the DcsCanOpenDrive addresses.
            var cfg = _dtmAxisProxy.DcsElvetraDrive;

            index = 0;
            subIndex = 0;
            if (_digitalInputProxy != null)
            {
                index = cfg.DigitalInputPropertiesLogicState.Index;
                subIndex = cfg.DigitalInputPropertiesLogicState.SubIndex;
                result = true;
            }
            else if (_digitalOutputProxy != null)
            {
                index = cfg.DigitalOutputPropertiesLogicState.Index;
                subIndex = cfg.DigitalOutputPropertiesLogicState.SubIndex;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The IO-state parameter is connected once and kept, while its struct variable is rebuilt
        /// for the function that is selected now. The result is false only when the address lookup
        /// fails or the function's variable id cannot be resolved.
        /// </summary>
        private bool InitIoState32Bit()
        {
            ushort index;
            byte subIndex;
            bool result = GetIoState32BitAddress(out index, out subIndex);
            if (result)
            {
                if (_dtmAxisProxy != null)
                {
                    // Try to connect the IO state parameter if not already done.
                    if (_ioStateConnectedParameter == null && _dtmAxisProxy.ConnectParameter(index, subIndex, out _ioStateConnectedParameter))
                    {
                        _ioStateConnectedParameter.ReadAccessMode = ReadAccessMode.Cache;
                    }

                    // Try to connect the IO state struct variable.
                    if (_ioStateConnectedParameter != null)
                    {
                        string functionalityValueVariableId;
                        // For example, a raw value of 255 gives an empty id with result true,
                        // which reaches the else branch, clears IoState and keeps the result true.
                        result = GetCurrentFunctionalityValueVariableId(out functionalityValueVariableId);

                        // The old struct variable is released before a new one is connected, so at
                        // most one IO-state Changed subscription is active.
                        DisconnectIoState32Bit();

                        // An empty id (the 255 reset case) or a failed struct connection falls
                        // into the else branch, which clears IoState but still reports success.
                        if (result && !string.IsNullOrEmpty(functionalityValueVariableId) &&
                            _dtmAxisProxy.ConnectStructVariable(_ioStateConnectedParameter, functionalityValueVariableId, out _ioState32BitStructVariable) &&
                            _ioState32BitStructVariable != null)
                        {
                            _ioState32BitStructVariable.ReadAccessMode = ReadAccessMode.Cache;

                            // The value is read first and the Changed handler is attached
                            // afterwards, the same order used for the logic state. The LED is then
                            // set from the new variable.
                            UpdateIoState32Bit();
                            _ioState32BitStructVariable.Changed += OnIoState32BitStructVariableChanged;
                            UpdateActivityLed(_ioState32BitStructVariable);
                        }
                        else
                        {
                            // Clear the IO state, because the proper functionality id is not available.
                            IoState = string.Empty;
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Detaches and disconnects the IO-state struct variable, so the next update connects the
        /// one of the current functionality.
        /// </summary>
        private void DisconnectIoState32Bit()
        {
            // The struct variable is only detached and disconnected when an axis proxy exists, but
            // the field is cleared in every case.
            if (_ioState32BitStructVariable != null && _dtmAxisProxy != null)
            {
                _ioState32BitStructVariable.Changed -= OnIoState32BitStructVariableChanged;
                _dtmAxisProxy.DisconnectStructVariable(_ioState32BitStructVariable);
            }
            _ioState32BitStructVariable = null;
        }

        /// <summary>
        /// Reads the enum text of the IO-state struct variable into IoState, first trying to
        /// connect that variable if it is missing.
        /// </summary>
        private void UpdateIoState32Bit()
        {
            string stringValue = string.Empty;
            string unit = string.Empty;

            // This retries the connection on every refresh until it succeeds, for example after
            // the function changes away from 255.
            if (_ioState32BitStructVariable == null)
            {
                // Try to update the io state variable only if no connection
                // was established during the initialization at startup.
                InitIoState32Bit();
            }

            if (_ioState32BitStructVariable != null)
            {
                if (_ioState32BitStructVariable.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                {
                    IoState = stringValue;
                }
            }
        }

        /// <summary>
        /// Resolves the struct-variable id for the current raw function value through the input or
        /// output mapping. For example, an input with value 3 looks up index 3 in the input
        /// mapping, while value 255 skips the lookup and returns true with an empty id. A failed
        /// raw read returns false.
        /// </summary>
        private bool GetCurrentFunctionalityValueVariableId(out string variableUniqueId)
        {
            long functionalityValueIndex = 0;
            string unit = string.Empty;
            bool result = false;
            variableUniqueId = string.Empty;
            if (_functionalitySelectionParameter != null)
            {
                // Read the actual functionality value.
                if (_functionalitySelectionParameter.GetValue(ref functionalityValueIndex, ref unit))
                {
                    if (_digitalInputProxy != null)
                    {
                        // IMPORTANT: The drive returns 255 index for reset functionality. This index is out of range of the list.
                        if (functionalityValueIndex != 255)
                        {
                            result = DigitalInputOutputFunctionalityMapping.GetDigitalInputFunctionalityValueVariableId(ref variableUniqueId, functionalityValueIndex);
                        }
                    }
                    else if (_digitalOutputProxy != null)
                    {
                        // IMPORTANT: The drive returns 255 index for reset functionality. This index is out of range of the list.
                        if (functionalityValueIndex != 255)
                        {
                            result = DigitalInputOutputFunctionalityMapping.GetDigitalOutputFunctionalityValueVariableId(ref variableUniqueId, functionalityValueIndex);
                        }
                    }

                    // Must be checked at last we will return true as default, otherwise out parameters would be set twice.
                    if (functionalityValueIndex == 255)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the 32-bit IO-state address from the axis configuration, using the digital inputs
        /// entry for an input row and the physical outputs entry for an output row.
        /// </summary>
        private bool GetIoState32BitAddress(out ushort index, out byte subIndex)
        {
            bool result = false;
            var cfg = _dtmAxisProxy.DcsCanOpenDrive;

            index = 0;
            subIndex = 0;
            if (_digitalInputProxy != null)
            {
                index = cfg.DigitalInputs.Index;
                subIndex = cfg.DigitalInputs.SubIndex;
                result = true;
            }
            else if (_digitalOutputProxy != null)
            {
                index = cfg.PhysicalOutputs.Index;
                subIndex = cfg.PhysicalOutputs.SubIndex;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Connects the polarity parameter and maps the proxy's polarity parameter into it. Any
        /// failure leaves polarity unconnected without reporting it, so IsRisingEdge keeps its
        /// default.
        /// </summary>
        private void InitPolarity()
        {
            byte subIndex;
            ushort index;
            bool result = GetPolarityAddress(out index, out subIndex);

            if (result && _dtmAxisProxy != null && _dtmAxisProxy.ConnectParameter(index, subIndex, out _polarityConnectedParameter))
            {
                _polarityConnectedParameter.ReadAccessMode = ReadAccessMode.Cache;

                var polarityParameter = GetDigitalInputPolarityParameter();
                if (polarityParameter != null)
                {
                    if (GetConnectedStructVariable(polarityParameter, _polarityConnectedParameter, out _polarityStructVariable))
                    {
                        _polarityStructVariable.ReadAccessMode= ReadAccessMode.Cache;

                        // The combo view-model is bound to the struct variable before the first
                        // edge read, so both reflect the same variable.
                        PolarityViewModel.InitModel(_polarityStructVariable);
                        UpdateRisingEdge();
                        _polarityStructVariable.Changed += OnPolarityStructVariableChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the raw polarity into IsRisingEdge: 0 gives true and any other value gives false.
        /// A failed read changes nothing.
        /// </summary>
        private void UpdateRisingEdge()
        {
            long longValue = 0;
            string unit = string.Empty;
            if (_polarityStructVariable != null)
            {
                if (_polarityStructVariable.GetValue(ref longValue, ref unit))
                {
                    IsRisingEdge = (longValue == 0);
                }
            }
        }

        /// <summary>
        /// Returns the polarity parameter of the input proxy for an input row and of the output
        /// proxy for an output row, or null when neither is set.
        /// </summary>
        private IParameterModel GetDigitalInputPolarityParameter()
        {
            IParameterModel result = null;
            if (_digitalInputProxy != null)
            {
                result = _digitalInputProxy.PolarityParameter;
            }
            else if (_digitalOutputProxy != null)
            {
                result = _digitalOutputProxy.PolarityParameter;
            }
            return result;
        }

        /// <summary>
        /// Takes the polarity address from the axis configuration, in the same way as
        /// GetLogicStateAddress.
        /// </summary>
        private bool GetPolarityAddress(out ushort index, out byte subIndex)
        {
            bool result = false;
            var cfg = _dtmAxisProxy.DcsElvetraDrive;

            index = 0;
            subIndex = 0;
            if (_digitalInputProxy != null)
            {
                index = cfg.DigitalInputPropertiesPolarity.Index;
                subIndex = cfg.DigitalInputPropertiesPolarity.SubIndex;
                result = true;
            }
            else if (_digitalOutputProxy != null) 
            {
                index = cfg.DigitalOutputPropertiesPolarity.Index;
                subIndex = cfg.DigitalOutputPropertiesPolarity.SubIndex;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Sets IsLedActive from the raw value of the given IO-state parameter.
        /// </summary>
        private void UpdateActivityLed(IParameterModel ioState32Bit)
        {
            long longValue = 0;
            string unit = string.Empty;
            if (ioState32Bit != null)
            {
                ioState32Bit.GetValue(ref longValue, ref unit);
            }

            // The LED lights only for a value of exactly 1; a null parameter or a failed read
            // leaves 0, so the LED is off.
            IsLedActive = (longValue == 1);
        }
        /// <summary>
        /// Maps the parameter model's UniqueId into the connected parameter and sets the result to
        /// cache reads. It returns false and a null struct variable when the connected parameter or
        /// the axis proxy is missing, or when the mapping fails.
        /// </summary>
        private bool GetConnectedStructVariable(IParameterModel model, ViewConnectedParameterProxy viewConnectedParameter, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            bool result = false;
            connectedStructVariable = null;

            // The model is read before any check. Both callers pass only models they have already
            // tested for null.
            string uniqueId = model.UniqueId;

            if (viewConnectedParameter != null)
            {
                if (_dtmAxisProxy != null && _dtmAxisProxy.ConnectStructVariable(
                    viewConnectedParameter,
                    uniqueId,
                    out connectedStructVariable))
                {
                    if (connectedStructVariable != null)
                    {
                        connectedStructVariable.ReadAccessMode = ReadAccessMode.Cache;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Disconnects the three struct variables that are currently set. It returns false if none
        /// was set or the axis proxy is missing.
        /// </summary>
        public bool Close()
        {
            // The result is that of the last disconnect that ran; the functionality and connected
            // parameters are not disconnected here.
            bool result = false;
            if (_dtmAxisProxy != null)
            {
                if (_logicStateStructVariable != null)
                {
                    result = _dtmAxisProxy.DisconnectStructVariable(_logicStateStructVariable);
                }
                if (_ioState32BitStructVariable != null)
                {
                    result = _dtmAxisProxy.DisconnectStructVariable(_ioState32BitStructVariable);
                }
                if (_polarityStructVariable != null)
                {
                    result = _dtmAxisProxy.DisconnectStructVariable(_polarityStructVariable);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes 255 to the function parameter. On success it drops the IO-state struct variable
        /// and marks the row as having no function, and it returns whether the write succeeded.
        /// </summary>
        public bool ResetFunctionality()
        {
            bool result = false;
            if (_functionalitySelectionParameter != null)
            {
                // 255 is the value the drive uses for a reset or unassigned function; the same
                // value is tested by IsNone, the filters and the variable-id lookup.
                result = _functionalitySelectionParameter.SetValue(255L);
                if (result)
                {
                    // Make sure we don't access an invalid struct variable afterwards.
                    DisconnectIoState32Bit();
                    IsNone = true;
                }
            }
            // Runs whether or not the reset succeeded, so the view always shows the drive's
            // current values afterwards.
            RefreshView();
            return result;
        }

        /// <summary>
        /// Rebuilds this row's choice list from the full enum range, minus what sibling rows use
        /// and minus the mutually exclusive pairs.
        /// </summary>
        private void UpdateFunctionalities()
        {
            List<string> filteredFunctionalities;
            FilterUsedDigitalInputsOutputs(FunctionalityRange, out filteredFunctionalities);
            Functionalities = filteredFunctionalities;
        }

        /// <summary>
        /// Refreshes everything in the order its dependencies need: the choice list first, then the
        /// selection, then the IO state, which depends on the selection, and the LED last.
        /// </summary>
        public void RefreshView()
        {
            // PolarityViewModel creates itself on access, so this check always passes and the
            // combo data is always reloaded.
            if (PolarityViewModel != null)
            {
                PolarityViewModel.InitModelData();
            }

            UpdateFunctionalities();
            UpdateFunctionalitySelection();
            UpdateIoState32Bit();
            UpdateLogicState();
            UpdateRisingEdge();
            UpdateActivityLed(_ioState32BitStructVariable);
        }

        /// <summary>
        /// Removes from the list the function text of each sibling row of the same kind, then
        /// applies the exclusive pairs. For example, if two sibling inputs use texts X and Y,
        /// neither is offered here, while this row's own current choice stays because the row
        /// itself is skipped.
        /// </summary>
        private void FilterUsedDigitalInputsOutputs(List<string> functionalities, out List<string> result)
        {
            // The filter works on the same list instance it receives; FunctionalityRange builds a
            // new list on each get, so nothing shared is changed.
            result = functionalities;
            // Without an EditableIoPanelViewModel parent, the list is returned unfiltered and no
            // exclusion is applied.
            var digitalInOutRowViewModel = Parent as EditableIoPanelViewModel;
            if (digitalInOutRowViewModel != null)
            {
                if (IsInput)
                {
                    // Collect all used functionalities for the inputs.
                    foreach (var inputRowViewModel in digitalInOutRowViewModel.InputsRowViewModelsList)
                    {
                        if (!inputRowViewModel.Equals(this))
                        {
                            // Rows set to 255 are skipped so that the reset entry is never taken
                            // out of this row's choices.
                            if (inputRowViewModel.FunctionalityValue != 255 && result != null)
                            {
                                result.Remove(inputRowViewModel.Functionality);
                            }
                        }
                    }
                }
                else
                {
                    // Collect all used functionalities for the outputs.
                    foreach (var outputRowViewModel in digitalInOutRowViewModel.OutputsRowViewModelsList)
                    {
                        if (!outputRowViewModel.Equals(this))
                        {
                            if (outputRowViewModel.FunctionalityValue != 255 && result != null)
                            {
                                result.Remove(outputRowViewModel.Functionality);
                            }
                        }
                    }
                }

                // The holding brake and the holding brake feedback are mutual exclusive for security reasons.
                MutualFunctionalityExclusion(result, digitalInOutRowViewModel, 0, 24);

                // The internal and the external enable are mutual exclusive for security reasons.
                MutualFunctionalityExclusion(result, digitalInOutRowViewModel, 1, 25);
            }
        }

        /// <summary>
        /// Removes both paired functions from the list if another row of the same kind, input or
        /// output, already uses either one. The list is changed in place, and a null list is left
        /// as it is.
        /// </summary>
        private void MutualFunctionalityExclusion(List<string> functionalities, EditableIoPanelViewModel digitalInputsViewModel, long firstFunctionality, long secondFunctionality)
        {
            string firstFunctionalityString;
            string secondFunctionalityString;

            if (IsInput)
            {
                // Collect all used functionalities for the inputs.
                foreach (var inputRowViewModel in digitalInputsViewModel.InputsRowViewModelsList)
                {
                    if (!inputRowViewModel.Equals(this))
                    {
                        if (inputRowViewModel.FunctionalityValue == firstFunctionality ||
                            inputRowViewModel.FunctionalityValue == secondFunctionality)
                        {
                            if (functionalities != null)
                            {
                                if (GetFunctionality(firstFunctionality, out firstFunctionalityString))
                                {
                                    functionalities.Remove(firstFunctionalityString);
                                }
                                if (GetFunctionality(secondFunctionality, out secondFunctionalityString))
                                {
                                    functionalities.Remove(secondFunctionalityString);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Collect all used functionalities for the outputs.
                foreach (var inputRowViewModel in digitalInputsViewModel.OutputsRowViewModelsList)
                {
                    if (!inputRowViewModel.Equals(this))
                    {
                        if (inputRowViewModel.FunctionalityValue == firstFunctionality ||
                            inputRowViewModel.FunctionalityValue == secondFunctionality)
                        {
                            if (functionalities != null)
                            {
                                if (GetFunctionality(firstFunctionality, out firstFunctionalityString))
                                {
                                    functionalities.Remove(firstFunctionalityString);
                                }
                                if (GetFunctionality(secondFunctionality, out secondFunctionalityString))
                                {
                                    functionalities.Remove(secondFunctionalityString);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns an enum value into its display text by matching the value range against the text
        /// range position by position. Returns false if either range cannot be read or the two
        /// ranges differ in length.
        /// </summary>
        private bool GetFunctionality(long functionalityValue, out string functionality)
        {
            bool result = false;
            functionality = string.Empty;
            if (IsDigitalInputOutputReady)
            {
                var functionalitySelectionValue = new List<long>();
                var functionalitySelectionText = new List<string>();
                // The same parameter is read twice through GetEnumRange: once as the list of raw
                // values and once as the list of texts. Both lists are assumed to be in matching
                // order.
                if (
                    (_functionalitySelectionParameter != null && _functionalitySelectionParameter.GetEnumRange(ref functionalitySelectionValue)) &&
                    (_functionalitySelectionParameter != null && _functionalitySelectionParameter.GetEnumRange(ref functionalitySelectionText))
                    )
                {
                    if (functionalitySelectionText.Count == functionalitySelectionValue.Count)
                    {
                        // Example: values [0, 1, 24] and texts [X, Y, Z], asked for 24, give Z and
                        // true. A value that is not in the range leaves an empty string and false.
                        for (int i = 0; i < functionalitySelectionValue.Count; i++)
                        {
                            if (functionalitySelectionValue[i] == functionalityValue)
                            {
                                functionality = functionalitySelectionText[i];
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the function parameter's enum text. It returns false and an empty string when the
        /// parameter is missing or the read fails.
        /// </summary>
        private bool GetFunctionalitySelection(out string functionalitySelection)
        {
            bool result = false;
            functionalitySelection = string.Empty;
            if (_functionalitySelectionParameter != null)
            {
                string unit = string.Empty;
                string functionalitySelectionString = string.Empty;
                if (_functionalitySelectionParameter.GetValue(ref functionalitySelectionString, ref unit, ValueFormat.Enum))
                {
                    functionalitySelection = functionalitySelectionString;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the new raw value to the IO-state struct variable only if it differs from the
        /// current one. It returns false when the variable is missing or the current value cannot
        /// be read, and in that case nothing is written.
        /// </summary>
        private bool SetIoState(long newValue)
        {
            bool result = false;
            if (_ioState32BitStructVariable != null)
            {
                long ioState32BitValue = 0;
                string unit = string.Empty;
                if (_ioState32BitStructVariable.GetValue(ref ioState32BitValue, ref unit))
                {
                    // Only set the value when it is different.
                    if (ioState32BitValue != newValue)
                    {
                        result = _ioState32BitStructVariable.SetValue(newValue);
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// An output with no IO-state struct variable, for example after a reset to 255, counts as
        /// read-only.
        /// </summary>
        private bool IsReadOnlyDigitalOutput()
        {
            bool result = true;
            if (_ioState32BitStructVariable != null)
            {
                // Offset plus size gives the bit just past this output's slice of the 32-bit
                // state, e.g. offset 20 and size 1 give 21, which is below 24, so the output is
                // writable; a slice ending at 24 or above counts as read-only.
                uint idx = _ioState32BitStructVariable.OffsetInBits + _ioState32BitStructVariable.SizeInBits;

                // Digital outputs which are in the upper part of the struct variable 
                // are actually 8-Bit outputs which are replicated into the 32-Bit input state.
                if (idx < 24)
                {
                    result = false;
                }
            }
            return result;
        }
        #endregion

        #region Click Handler

        /// <summary>
        /// Writes 1 for a checked box and 0 for an unchecked one. The result of SetIoState is not
        /// used, and IoState is not set here.
        /// </summary>
        private void OnUserChangedIoState(RoutedEventArgs obj)
        {
            var checkbox = obj.Source as ToggleButton;
            if (checkbox != null)
            {
                var isChecked = checkbox.IsChecked;
                // An indeterminate checkbox has no value and writes nothing.
                if (isChecked != null)
                {
                    if (checkbox.IsChecked.Value)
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

        #endregion
    }
}
