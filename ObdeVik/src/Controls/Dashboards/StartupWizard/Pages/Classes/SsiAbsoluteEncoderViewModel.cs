/*
 * Backs a startup-wizard page for an SSI absolute encoder by binding a set of parameter editors to
 * entries and struct variables found in the parent's parameter dictionary for its drive. The
 * constructor runs Init, which looks up each parameter in a fixed order and stops at the first
 * step that fails. It then runs InitialShow, which loads current values into the editors and asks
 * the encoder model to calculate its refresh rate. The encoding-type entry is cached and shared by
 * the type and direction steps, so type must be set up before direction. Direction is kept as two
 * opposite flags mirrored to a polarity variable, and the encoder's Changed event refreshes the
 * refresh-rate warning or info text.
 */
#region

using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.ManagedProxy;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;
using Microsoft.Win32;
using CommonNetLib.Common;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;

#endregion

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class SsiAbsoluteEncoderViewModel : SensorViewModelBase
    {
        #region Private members

        /// <summary>
        /// Source of the parameter dictionary, the drive description, the connector and the encoder
        /// model; every Init step except InitAdvancedOptions returns false when it is null.
        /// </summary>
        private readonly SensorSelectionItem _parent;

        /// <summary>
        /// Taken from the parent in InitSsiAbsoluteEncoder and stays null if Init stops earlier, in
        /// which case InitialShow skips the refresh-rate calculation and UpdateRefreshRateMessages
        /// does nothing.
        /// </summary>
        private SsiAbsoluteEncoder _ssiAbsoluteEncoder;

        private ParameterEditViewModel _interfaceClockViewModel;
        private ParameterEditViewModel _ssiEncoderInitTimeViewModel;
        private ParameterEditViewModel _multiTurnDataBitsViewModel;
        private ParameterEditViewModel _singleTurnDataBitsViewModel;
        private ParameterEditViewModel _specialBitsViewModel;
        private ParameterEditViewModel _waitTimeViewModel;
        private ParameterEditViewModel _timeoutTimeViewModel;
        private ParameterEditViewModel _refreshRateViewModel;
        private ParameterComboViewModel _mountingPositionViewModel;
        private ParameterComboViewModel _encodingTypeViewModel;
        /// <summary>
        /// Control-structure entry found by the drive's index and sub-index; the mounting-position
        /// variable inside it is chosen by connector index.
        /// </summary>
        private ParameterEntryProxy _controlStructureParameterEntry;
        /// <summary>
        /// Encoding-type entry, looked up once by InitEncoderTypeVariable and then reused; both the
        /// encoding type and the polarity are struct variables of it.
        /// </summary>
        private ParameterEntryProxy _ssiEncodingType;

        // parameter for set the encoder direction 
        private ParameterStructVariableProxy _encoderPolarityVariable;       // Direction: Dravovan/Inverted

        private ParameterStructVariableProxy _encodingType;                // Type: Binary/Gray code
        private ParameterStructVariableProxy _singleTurnDataBits;              // number of Singleturn Bits
        private ParameterStructVariableProxy _multiTurnDataBits;               // number of Multiturn Bits
        private ParameterStructVariableProxy _numberOfSpecialBits;             // number of special bits

        private ParameterEntryProxy _transmitWaitTimeParameter;              // parameter Time between 2 sets of data transmission requests
        private ParameterEntryProxy _timeoutTimeParameter;

        private ParameterEntryProxy _ssiEncoderDataRate;

        /// <summary>
        /// Starts as an empty string; UpdateRefreshRateMessages always sets it together with the
        /// advice text.
        /// </summary>
        private string _refreshRateMessage = "";
        private string _refreshRateAdvice = "";
        /// <summary>
        /// The two direction flags are kept opposite by the command handlers and by GetDirection;
        /// the property setters themselves do not enforce this.
        /// </summary>
        private bool _isDravovanDirection;
        private bool _isInvertedDirection;
        private ICommand _dravovanDirectionChecked;
        private ICommand _invertedDirectionChecked;
        private bool _showRefreshRateWarning;
        private bool _showRefreshRateInfo;
        #endregion

        #region C'tion

        /// <summary>
        /// InitialShow runs whatever Init returns, so values are loaded even when a lookup step
        /// failed.
        /// </summary>
        public SsiAbsoluteEncoderViewModel(SensorSelectionItem parent)
        {
            _parent = parent;
            // Reading the property creates the interface-clock editor here, and its spinner is
            // hidden before Init binds it.
            InterfaceClockViewModel.IsSpinnerVisible = false;
            Init();
            InitialShow();
        }

        #endregion

        #region Commands

        /// <summary>
        /// The setter skips the notification when the value is unchanged, so assigning the same
        /// flag twice raises PropertyChanged only once.
        /// </summary>
        public bool IsDravovanDirection
        {
            get { return _isDravovanDirection; }
            set
            {
                if (_isDravovanDirection == value) return;
                _isDravovanDirection = value;
                OnPropertyChanged("IsDravovanDirection");
            }
        }

        public bool IsInvertedDirection
        {
            get { return _isInvertedDirection; }
            set
            {
                if (_isInvertedDirection == value) return;
                _isInvertedDirection = value;
                OnPropertyChanged("IsInvertedDirection");
            }
        }

        /// <summary>
        /// Created on first use; CanExecute always returns true, so the command is never disabled.
        /// </summary>
        public ICommand DravovanDirectionChecked
        {
            get
            {
                return _dravovanDirectionChecked ?? (_dravovanDirectionChecked = new DelegateCommand(OnDravovanDirectionChecked, () => true));
            }
        }
        public ICommand InvertedDirectionChecked
        {
            get
            {
                return _invertedDirectionChecked ?? (_invertedDirectionChecked = new DelegateCommand(OnInvertedDirectionChecked, () => true));
            }
        }
        /// <summary>
        /// Like the other editor properties below, this creates its view model with the label
        /// hidden on first access, so the getter never returns null.
        /// </summary>
        public ParameterEditViewModel MultiTurnDataBitsViewModel
        {
            get
            {
                return _multiTurnDataBitsViewModel ?? (_multiTurnDataBitsViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel SingleTurnDataBitsViewModel
        {
            get
            {
                return _singleTurnDataBitsViewModel ?? (_singleTurnDataBitsViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel InterfaceClockViewModel
        {
            get
            {
                return _interfaceClockViewModel ?? (_interfaceClockViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel SsiEncoderInitTimeViewModel
        {
            get
            {
                return _ssiEncoderInitTimeViewModel ?? (_ssiEncoderInitTimeViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterComboViewModel MountingPositionViewModel
        {
            get
            {
                return _mountingPositionViewModel ?? (_mountingPositionViewModel = new ParameterComboViewModel { ShowLabel = false });
            }
        }

        public ParameterComboViewModel EncodingTypeViewModel
        {
            get
            {
                return _encodingTypeViewModel ?? (_encodingTypeViewModel = new ParameterComboViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel SpecialBitsViewModel
        {
            get
            {
                return _specialBitsViewModel ?? (_specialBitsViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel WaitTimeViewModel
        {
            get
            {
                return _waitTimeViewModel ?? (_waitTimeViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel TimeoutTimeViewModel
        {
            get
            {
                return _timeoutTimeViewModel ?? (_timeoutTimeViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        public ParameterEditViewModel RefreshRateViewModel
        {
            get
            {
                return _refreshRateViewModel ?? (_refreshRateViewModel = new ParameterEditViewModel { ShowLabel = false });
            }
        }

        /// <summary>
        /// Set as a pair with ShowRefreshRateInfo by UpdateRefreshRateMessages, which never leaves
        /// both true.
        /// </summary>
        public bool ShowRefreshRateWarning
        {
            get { return _showRefreshRateWarning; }
            set
            {
                if (_showRefreshRateWarning == value) return;
                _showRefreshRateWarning = value;
                OnPropertyChanged("ShowRefreshRateWarning");
            }
        }

        public bool ShowRefreshRateInfo
        {
            get { return _showRefreshRateInfo; }
            set
            {
                if (_showRefreshRateInfo == value) return;
                _showRefreshRateInfo = value;
                OnPropertyChanged("ShowRefreshRateInfo");
            }
        }

        /// <summary>
        /// Bound message text; an empty string means there is nothing to report.
        /// </summary>
        public string RefreshRateMessage
        {
            get { return _refreshRateMessage; }
            set
            {
                if (_refreshRateMessage == value) return;
                _refreshRateMessage = value;
                OnPropertyChanged("RefreshRateMessage");
            }
        }

        public string RefreshRateAdvice
        {
            get { return _refreshRateAdvice; }
            set
            {
                if (_refreshRateAdvice == value) return;
                _refreshRateAdvice = value;
                OnPropertyChanged("RefreshRateAdvice");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clearing the opposite flag first means the two flags are never both true, even between
        /// the two assignments; SetDirection runs last because it reads IsDravovanDirection.
        /// </summary>
        private void OnDravovanDirectionChecked()
        {
            IsInvertedDirection = false;
            IsDravovanDirection = true;
            SetDirection();
        }
        private void OnInvertedDirectionChecked()
        {
            // Same order as the Dravovan handler: clear the other flag, set this one, then write
            // it to the drive.
            IsDravovanDirection = false;
            IsInvertedDirection = true;
            SetDirection();
        }

        /// <summary>
        /// Loads current values into the editors in binding order. The results for encoding type,
        /// interface clock and init time each overwrite the one before without being checked, so
        /// only the init-time result gates the rest; from single-turn bits on, the first false
        /// stops every later load.
        /// </summary>
        private void InitialShow()
        {
            var result = true;
            if (EncodingTypeViewModel != null)
                result = EncodingTypeViewModel.InitModelData();
            if (InterfaceClockViewModel != null)
                result = InterfaceClockViewModel.InitModelData();
            if (SsiEncoderInitTimeViewModel != null)
                result = SsiEncoderInitTimeViewModel.InitModelData();
            if (result && SingleTurnDataBitsViewModel != null)
                result = SingleTurnDataBitsViewModel.InitModelData();
            if (result && MultiTurnDataBitsViewModel != null)
                result = MultiTurnDataBitsViewModel.InitModelData();
            if (result && MountingPositionViewModel != null)
                result = MountingPositionViewModel.InitModelData();
            if (result && SpecialBitsViewModel != null)
                result = SpecialBitsViewModel.InitModelData();
            if (result && WaitTimeViewModel != null)
                result = WaitTimeViewModel.InitModelData();
            if (result && TimeoutTimeViewModel != null)
                result = TimeoutTimeViewModel.InitModelData();
            if (result && RefreshRateViewModel != null)
                result = RefreshRateViewModel.InitModelData();
            // The refresh rate is calculated only when every gated load succeeded and Init got as
            // far as fetching the encoder model.
            if (result && _ssiAbsoluteEncoder != null)
                _ssiAbsoluteEncoder.CalculateRefreshRate();
        }

        /// <summary>
        /// After the base page's Show succeeds, the polarity is read again so the direction flags
        /// match the drive; a failed read makes Show return false.
        /// </summary>
        public override bool Show()
        {
            var result = base.Show();
            if (result)
            {
                result = GetDirection();
            }
            return result;
        }

        /// <summary>
        /// Example: with connector index 2 the variable looked up is
        /// "SControlStructureBits_DispoSensor2". Returns false when the parent, its drive, its
        /// dictionary, the entry, the connector or the variable is missing.
        /// </summary>
        private bool InitMountingPosition()
        {
            var result = false;
            if (_parent != null)
            {
                var dictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && dictionary != null)
                {
                    var drive = _parent.DcsElvetraDrive;
                    _controlStructureParameterEntry = dictionary.SearchParameter(drive.ControlStructure.Index,
                        drive.ControlStructure.SubIndex);
                    if (_controlStructureParameterEntry != null && _parent.Connector != null)
                    {
                        var variable =
                            _controlStructureParameterEntry.GetStructVariable(string.Format("SControlStructureBits_DispoSensor{0}",
                                _parent.Connector.Index));
                        if (variable != null)
                        {
                            result = MountingPositionViewModel.InitModel(variable);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The found entry is passed to InitModel without a null check, so the step's result is
        /// whatever InitModel returns for it; the entry is also kept in _ssiEncoderDataRate.
        /// </summary>
        private bool InitInterfaceClock()
        {
            var result = false;
            if (_parent != null)
            {
                var dictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && dictionary != null)
                {
                    var drive = _parent.DcsElvetraDrive;
                    _ssiEncoderDataRate = dictionary.SearchParameter(drive.SsiEncoderDataRate.Index,
                        drive.SsiEncoderDataRate.SubIndex);
                    result = InterfaceClockViewModel.InitModel(_ssiEncoderDataRate);
                }
            }
            return result;
        }
        /// <summary>
        /// Same lookup as InitInterfaceClock, but the entry is only used locally and not kept in a
        /// field.
        /// </summary>
        private bool InitSsiEncoderInitTime()
        {
            var result = false;
            if (_parent != null)
            {
                var dictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && dictionary != null)
                {
                    var drive = _parent.DcsElvetraDrive;
                    var ssiEncoderInitTimeParameter = dictionary.SearchParameter(drive.SsiEncoderInitTime.Index,
                        drive.SsiEncoderInitTime.SubIndex);

                    result = SsiEncoderInitTimeViewModel.InitModel(ssiEncoderInitTimeParameter);
                }
            }
            return result;
        }

        /// <summary>
        /// InitEncoderTypeVariable returns true only when the encoding-type entry is already
        /// cached, so this step succeeds only after InitType has run; on a first call it returns
        /// false and the polarity variable stays unset.
        /// </summary>
        private bool InitDirection()
        {
            var result = InitEncoderTypeVariable();
            if (result && _ssiEncodingType != null)
            {
                _encoderPolarityVariable = _ssiEncodingType.GetStructVariable("SSsiEncodingType_Polarity");
                result = GetDirection();
            }
            return result;
        }

        private void SetDirection()
        {
            // Polarity 0 is Dravovan and 1 is inverted; GetDirection reads it back the same way.
            if (_encoderPolarityVariable != null)
                _encoderPolarityVariable.SetValue(IsDravovanDirection ? 0L : 1L);
        }

        /// <summary>
        /// Any polarity other than 1 counts as Dravovan, so exactly one of the two flags ends up
        /// true. Returns false and leaves both flags unchanged when the variable is missing or the
        /// read fails.
        /// </summary>
        private bool GetDirection()
        {
            var result = false;
            if (_encoderPolarityVariable != null)
            {
                long polarity = 0;
                string unit = string.Empty;
                // GetValue fills polarity and unit through its ref arguments; only the polarity is
                // used.
                if (_encoderPolarityVariable.GetValue(ref polarity, ref unit))
                {
                    IsDravovanDirection = polarity != 1L;
                    IsInvertedDirection = !IsDravovanDirection;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The single-turn editor must bind for the result to become true, and the multi-turn and
        /// special-bit editors are bound only while it is true. A missing multi-turn or special-bit
        /// variable leaves the earlier result unchanged, so it does not fail the step, but a
        /// missing single-turn variable does.
        /// </summary>
        private bool InitNumberOfBitsParameters()
        {
            var result = false;
            if (_parent != null)
            {
                var dictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null)
                {
                    var drive = _parent.DcsElvetraDrive;
                    var numberOfBitsEntry = dictionary.SearchParameter(drive.SsiEncoderNumberOfDataBits.Index,
                        drive.SsiEncoderNumberOfDataBits.SubIndex);
                    if (numberOfBitsEntry != null)
                    {
                        _singleTurnDataBits =
                            numberOfBitsEntry.GetStructVariable("SSsiNumberOfBitsType_ubNumberOfSingleturnBits");
                        _multiTurnDataBits =
                            numberOfBitsEntry.GetStructVariable("SSsiNumberOfBitsType_ubNumberOfMultiturnBits");
                        _numberOfSpecialBits =
                            numberOfBitsEntry.GetStructVariable("SSsiNumberOfBitsType_NumberOfSpecialBits");
                        if (_singleTurnDataBits != null)
                        {
                            result = SingleTurnDataBitsViewModel.InitModel(_singleTurnDataBits);
                        }
                        if (_multiTurnDataBits != null)
                        {
                            if (result)
                                result = MultiTurnDataBitsViewModel.InitModel(_multiTurnDataBits);
                        }
                        if (_numberOfSpecialBits != null)
                        {
                            if (result)
                                result = SpecialBitsViewModel.InitModel(_numberOfSpecialBits);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Searches for the encoding-type entry only while none is cached, and that first call
        /// returns false even if the entry was found; later calls return true once the entry is
        /// cached. InitType and InitDirection depend on being called in that order.
        /// </summary>
        private bool InitEncoderTypeVariable()
        {
            var result = false;
            if (_parent != null)
            {
                var dictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null)
                {
                    var drive = _parent.DcsElvetraDrive;
                    if (_ssiEncodingType == null)
                    {
                        _ssiEncodingType = dictionary.SearchParameter(drive.SsiEncodingType.Index,
                            drive.SsiEncodingType.SubIndex);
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
        /// On the first call the helper returns false, and that false is replaced by the editor's
        /// InitModel result only when both the entry and its encoding-type variable are found; if
        /// either is missing, the helper's result stands.
        /// </summary>
        private bool InitType()
        {
            var result = InitEncoderTypeVariable();
            if (_ssiEncodingType != null)
            {
                _encodingType = _ssiEncodingType.GetStructVariable("SSsiEncodingType_EncodingType");
                if (_encodingType != null)
                {
                    result = EncodingTypeViewModel.InitModel(_encodingType);
                }
            }
            return result;
        }

        /// <summary>
        /// Neither _parent nor its dictionary or drive is checked here. When reached through Init,
        /// InitMountingPosition has already required all three. The timeout entry is searched only
        /// after the wait-time editor binds, and the refresh-rate entry goes to InitModel without a
        /// null check.
        /// </summary>
        private bool InitAdvancedOptions()
        {
            var result = false;
            var dictionary = _parent.ParameterDictionary;
            var drive = _parent.DcsElvetraDrive;
            _transmitWaitTimeParameter = dictionary.SearchParameter(drive.SsiEncoderTransmitWaitTime.Index,
                drive.SsiEncoderTransmitWaitTime.SubIndex);
            if (_transmitWaitTimeParameter != null)
            {
                result = WaitTimeViewModel.InitModel(_transmitWaitTimeParameter);
            } 
            if (result)
            {
                _timeoutTimeParameter = dictionary.SearchParameter(drive.SsiEncoderTimeoutTime.Index,
                    drive.SsiEncoderTimeoutTime.SubIndex);
                if (_timeoutTimeParameter != null)
                {
                    result = TimeoutTimeViewModel.InitModel(_timeoutTimeParameter);
                }
                else
                {
                    result = false;
                }
            }

            if (result)
            {
                result = RefreshRateViewModel.InitModel(
                dictionary.SearchParameter(drive.SsiEncoderRefreshRate.Index, 
                                           drive.SsiEncoderRefreshRate.SubIndex));
            }
            return result;
        }

        /// <summary>
        /// Each step runs only when every earlier step returned true, so a failure leaves the later
        /// editors unbound and the encoder model unset. InitType must come before InitDirection
        /// (see InitEncoderTypeVariable). InitSsiAbsoluteEncoder comes last, so the Changed handler
        /// is attached only after every editor has been bound.
        /// </summary>
        public bool Init()
        {
            var result = InitMountingPosition();
            if (result)
            {
                result = InitType();
            }
            if (result)
            {
                result = InitInterfaceClock();
            }
            if (result)
            {
                result = InitSsiEncoderInitTime();
            }
            if (result)
            {
                result = InitNumberOfBitsParameters();
            }
            if (result)
            {
                result = InitDirection();
            }
            if (result)
            {
                result = InitAdvancedOptions();
            }
            if (result)
            {
                result = InitSsiAbsoluteEncoder();
            }
            return result;
        }

        /// <summary>
        /// Returns true whenever the parent exists, even if it has no encoder model; each call adds
        /// another Changed subscription.
        /// </summary>
        private bool InitSsiAbsoluteEncoder()
        {
            var result = false;
            if (_parent != null)
            {
                _ssiAbsoluteEncoder = _parent.SsiAbsoluteEncoder;
                if (_ssiAbsoluteEncoder != null)
                {
                    _ssiAbsoluteEncoder.Changed += OnAbsoluteEncoderChanged;
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Updates the refresh rate messages whenever the encoder settings change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAbsoluteEncoderChanged(object sender, EventArgs e)
        {
            UpdateRefreshRateMessages();
        }

        /// <summary>
        /// Commutation is tested first, so when both conditions hold only the commutation warning
        /// is shown. When the encoder model is null, the previous texts and flags are left as they
        /// were.
        /// </summary>
        private void UpdateRefreshRateMessages()
        {
            if (_ssiAbsoluteEncoder != null)
            {
                if (_ssiAbsoluteEncoder.IsConfiguredForCommutation && _ssiAbsoluteEncoder.IsRefreshRateTooLowForCommutation())
                {
                    RefreshRateMessage = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgLowPositionRefreshRateCommutationQuality];
                    // Example: the advice becomes the possible-solutions label followed by a colon
                    // and a newline, then three lines that each start with "- ", the last one
                    // without a trailing newline.
                    RefreshRateAdvice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPossibleSolutions] + ":\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIncreaseDataRate] + "\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceDecreaseMaxSpeedOnPage] + "\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceDoNotUseForCommutationOnPage];
                    ShowRefreshRateWarning = true;
                    ShowRefreshRateInfo = false;
                }
                else if (_ssiAbsoluteEncoder.IsConfiguredForMainSensor && _ssiAbsoluteEncoder.IsRefreshRateTooLowForMainSensor())
                {
                    // Main-sensor case: a single advice line, shown as info rather than as a
                    // warning.
                    RefreshRateMessage = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgLowPositionRefreshRatePositionControlQuality];
                    RefreshRateAdvice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPossibleSolutions] + ":\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIncreaseDataRate];
                    ShowRefreshRateInfo = true;
                    ShowRefreshRateWarning = false;
                }
                else
                {
                    // Neither condition holds, so both texts are cleared and both the warning and
                    // the info are hidden.
                    RefreshRateMessage = "";
                    RefreshRateAdvice = "";
                    ShowRefreshRateInfo = false;
                    ShowRefreshRateWarning = false;
                }
            }
        }
        #endregion
    }
}
