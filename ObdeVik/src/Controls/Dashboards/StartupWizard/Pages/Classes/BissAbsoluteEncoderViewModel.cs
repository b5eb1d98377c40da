/*
 * Backs a startup-wizard page for a BiSS absolute encoder. It binds parameter editors and combo
 * boxes to entries that the parent item's parameter dictionary holds for the drive, or to named
 * fields inside struct-typed entries. It also writes the chosen counting direction, runs encoder
 * identification and shows refresh-rate warnings. Initialize connects each editor to its entry and
 * subscribes to encoder and data-format change events; Show reloads the values, recomputes the
 * refresh rate and adjusts the bit counts to the data format; Release clears the fields. The
 * parent SensorSelectionItem supplies the encoder, the dictionary and the drive description, and
 * each Init step does nothing when the piece it needs is null.
 */
using System;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.MessageBoxCtrl;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Common.BissEncoder;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    /// <summary>
    /// Overrides Initialize, Show and Release from SensorViewModelBase, and each override runs its
    /// own steps before returning the base result. The page state lives in the parameter models,
    /// which the view models wrap, and in a few flags that drive what the view shows.
    /// </summary>
    public class BissAbsoluteEncoderViewModel : SensorViewModelBase
    {
        /// <summary>
        /// Source of the encoder object, the parameter dictionary and the drive description. It is
        /// set once in the constructor; if it is null, every Init step skips and the editors stay
        /// without models.
        /// </summary>
        private readonly SensorSelectionItem _parent;
        /// <summary>
        /// Taken from the parent in InitBissAbsoluteEncoder and set to null by Release.
        /// Identification, refresh-rate calculation and the refresh-rate messages all check it for
        /// null first.
        /// </summary>
        private BissAbsoluteEncoder _bissAbsoluteEncoder;
        /// <summary>
        /// Chooses which of the two data-rate view models holds the data-rate parameter: the combo
        /// when the parameter is an enum, the edit box otherwise. The other one keeps no model.
        /// </summary>
        private bool _isDataRateEnum;
        /// <summary>
        /// Derived in UpdateDatabitUsage from the data-format text, and used there to zero or
        /// enable the multi-turn bit counts.
        /// </summary>
        private bool _areMultiTurnBitsUsed;
        private bool _areSingleTurnBitsUsed;

        /// <summary>
        /// Kept opposite to the next flag by GetDirection and by the command handlers. Both are
        /// false until a direction value has been read or chosen.
        /// </summary>
        private bool _isDravovanDirection;
        private bool _isInvertedDirection;

        /// <summary>
        /// Only one of this and the enum variant below receives a model in InitDataRate, depending
        /// on the parameter's data type.
        /// </summary>
        private ParameterEditViewModel _dataRateViewModel;
        private ParameterComboViewModel _dataRateEnumViewModel;
        private ParameterEditViewModel _timeoutViewModel;
        private ParameterEditViewModel _busyTimeViewModel;
        private ParameterEditViewModel _communicationCrcViewModel;
        private ParameterComboViewModel _communicationCrcPolarityViewModel;
        private ParameterComboViewModel _dataFormatViewModel;
        private ParameterEditViewModel _singleTurnDataBitsViewModel;
        private ParameterEditViewModel _multiTurnDataBitsViewModel;
        private ParameterComboViewModel _feedbackDataBit0ViewModel;
        private ParameterComboViewModel _feedbackDataBit1ViewModel;
        private ParameterEditViewModel _singleTurnPositionBitsViewModel;
        private ParameterEditViewModel _multiTurnPositionBitsViewModel;
        private ParameterEditViewModel _refreshRateViewModel;
        /// <summary>
        /// The direction field of the encoder-type struct parameter. A stored 1 maps to inverted
        /// direction and any other value to the Dravovan direction; it is null until InitType finds
        /// the field and again after Release.
        /// </summary>
        private ParameterStructVariableProxy _bissEncoderDirection;

        /// <summary>
        /// The three commands are created on first access and can always execute.
        /// </summary>
        private ICommand _identifyCommand;
        private ICommand _dravovanDirectionChecked;
        private ICommand _invertedDirectionChecked;
        /// <summary>
        /// Set by UpdateRefreshRateMessages so that at most one of the warning and the info flag is
        /// true at a time.
        /// </summary>
        private bool _showRefreshRateWarning;
        private bool _showRefreshRateInfo;
        /// <summary>
        /// Start empty so the view has no message to show before the first encoder change.
        /// </summary>
        private string _refreshRateMessage = "";
        private string _refreshRateAdvice = "";

        /// <summary>
        /// Only stores the parent; no parameter lookup happens until Initialize is called.
        /// </summary>
        public BissAbsoluteEncoderViewModel(SensorSelectionItem parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Runs identification of the connected encoder through OnIdentifyCommand.
        /// </summary>
        public ICommand IdentifyCommand
        {
            get
            {
                if (_identifyCommand == null)
                {
                    _identifyCommand = new DelegateCommand(OnIdentifyCommand, () => true);
                }

                return _identifyCommand;
            }
        }

        /// <summary>
        /// Selecting the Dravovan direction in the view both updates the two flags and writes the
        /// value to the drive parameter.
        /// </summary>
        public ICommand DravovanDirectionChecked
        {
            get
            {
                if (_dravovanDirectionChecked == null)
                {
                    _dravovanDirectionChecked = new DelegateCommand(OnDravovanDirectionChecked, () => true);
                }

                return _dravovanDirectionChecked;
            }
        }

        public ICommand InvertedDirectionChecked
        {
            get
            {
                if (_invertedDirectionChecked == null)
                {
                    _invertedDirectionChecked = new DelegateCommand(OnInvertedDirectionChecked, () => true);
                }

                return _invertedDirectionChecked;
            }
        }

        /// <summary>
        /// Setting this property alone does not write to the drive; only SetDirection, called from
        /// the command handlers, writes the parameter.
        /// </summary>
        public bool IsDravovanDirection
        {
            get { return _isDravovanDirection; }
            set
            {
                if (_isDravovanDirection != value)
                {
                    _isDravovanDirection = value;
                    OnPropertyChanged("IsDravovanDirection");
                }
            }
        }

        public bool IsInvertedDirection
        {
            get { return _isInvertedDirection; }
            set
            {
                if (_isInvertedDirection != value)
                {
                    _isInvertedDirection = value;
                    OnPropertyChanged("IsInvertedDirection");
                }
            }
        }

        /// <summary>
        /// Raises a change only when the value differs, so the view can switch between the combo
        /// and the edit box for the data rate.
        /// </summary>
        public bool IsDataRateEnum
        {
            get { return _isDataRateEnum; }
            set
            {
                if (value != _isDataRateEnum)
                {
                    _isDataRateEnum = value;
                    OnPropertyChanged("IsDataRateEnum");
                }
            }
        }

        /// <summary>
        /// Set from UpdateDatabitUsage; the view can use it to enable or hide the multi-turn bit
        /// editors.
        /// </summary>
        public bool AreMultiTurnBitsUsed
        {
            get { return _areMultiTurnBitsUsed; }
            set
            {
                if (value != _areMultiTurnBitsUsed)
                {
                    _areMultiTurnBitsUsed = value;
                    OnPropertyChanged("AreMultiTurnBitsUsed");
                }
            }
        }

        public bool AreSingleTurnBitsUsed
        {
            get { return _areSingleTurnBitsUsed; }
            set
            {
                if (value != _areSingleTurnBitsUsed)
                {
                    _areSingleTurnBitsUsed = value;
                    OnPropertyChanged("AreSingleTurnBitsUsed");
                }
            }
        }

        /// <summary>
        /// The getter never returns null: it creates an edit view model without its own label on
        /// first use. Because Release nulls the field, the next access after Release yields a fresh
        /// instance with no model.
        /// </summary>
        public ParameterEditViewModel DataRateViewModel
        {
            get
            {
                if (_dataRateViewModel == null)
                {
                    _dataRateViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _dataRateViewModel;
            }
        }

        /// <summary>
        /// Same lazy creation as the other editors; it receives a model only when the data-rate
        /// parameter is an enum.
        /// </summary>
        public ParameterComboViewModel DataRateEnumViewModel
        {
            get
            {
                if (_dataRateEnumViewModel == null)
                {
                    _dataRateEnumViewModel = new ParameterComboViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _dataRateEnumViewModel;
            }
        }

        public ParameterEditViewModel TimeoutViewModel
        {
            get
            {
                if (_timeoutViewModel == null)
                {
                    _timeoutViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _timeoutViewModel;
            }
        }

        public ParameterEditViewModel BusyTimeViewModel
        {
            get
            {
                if (_busyTimeViewModel == null)
                {
                    _busyTimeViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _busyTimeViewModel;
            }
        }

        public ParameterEditViewModel CommunicationCrcViewModel
        {
            get
            {
                if (_communicationCrcViewModel == null)
                {
                    _communicationCrcViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _communicationCrcViewModel;
            }
        }

        public ParameterComboViewModel CommunicationCrcPolarityViewModel
        {
            get
            {
                if (_communicationCrcPolarityViewModel == null)
                {
                    _communicationCrcPolarityViewModel = new ParameterComboViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _communicationCrcPolarityViewModel;
            }
        }

        /// <summary>
        /// Holds the data-format struct field. Its value text decides in UpdateDatabitUsage which
        /// bit counts are in use.
        /// </summary>
        public ParameterComboViewModel DataFormatViewModel
        {
            get
            {
                if (_dataFormatViewModel == null)
                {
                    _dataFormatViewModel = new ParameterComboViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _dataFormatViewModel;
            }
        }

        public ParameterEditViewModel SingleTurnDataBitsViewModel
        {
            get
            {
                if (_singleTurnDataBitsViewModel == null)
                {
                    _singleTurnDataBitsViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _singleTurnDataBitsViewModel;
            }
        }

        public ParameterEditViewModel MultiTurnDataBitsViewModel
        {
            get
            {
                if (_multiTurnDataBitsViewModel == null)
                {
                    _multiTurnDataBitsViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _multiTurnDataBitsViewModel;
            }
        }

        public ParameterComboViewModel FeedbackDataBit0ViewModel
        {
            get
            {
                if (_feedbackDataBit0ViewModel == null)
                {
                    _feedbackDataBit0ViewModel = new ParameterComboViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _feedbackDataBit0ViewModel;
            }
        }

        public ParameterComboViewModel FeedbackDataBit1ViewModel
        {
            get
            {
                if (_feedbackDataBit1ViewModel == null)
                {
                    _feedbackDataBit1ViewModel = new ParameterComboViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _feedbackDataBit1ViewModel;
            }
        }

        public ParameterEditViewModel SingleTurnPositionBitsViewModel
        {
            get
            {
                if (_singleTurnPositionBitsViewModel == null)
                {
                    _singleTurnPositionBitsViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _singleTurnPositionBitsViewModel;
            }
        }

        public ParameterEditViewModel MultiTurnPositionBitsViewModel
        {
            get
            {
                if (_multiTurnPositionBitsViewModel == null)
                {
                    _multiTurnPositionBitsViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _multiTurnPositionBitsViewModel;
            }
        }

        public ParameterEditViewModel RefreshRateViewModel
        {
            get
            {
                if (_refreshRateViewModel == null)
                {
                    _refreshRateViewModel = new ParameterEditViewModel
                    {
                        ShowLabel = false,
                    };
                }

                return _refreshRateViewModel;
            }
        }

        /// <summary>
        /// True only when the encoder is set up for commutation and its refresh rate is too low for
        /// that use.
        /// </summary>
        public bool ShowRefreshRateWarning
        {
            get { return _showRefreshRateWarning; }
            set
            {
                if (_showRefreshRateWarning != value)
                {
                    _showRefreshRateWarning = value;
                    OnPropertyChanged("ShowRefreshRateWarning");
                }
            }
        }

        /// <summary>
        /// True only for the weaker case: the sensor is set up as main sensor, the commutation case
        /// does not apply, and the rate is too low for main-sensor use.
        /// </summary>
        public bool ShowRefreshRateInfo
        {
            get { return _showRefreshRateInfo; }
            set
            {
                if (_showRefreshRateInfo != value)
                {
                    _showRefreshRateInfo = value;
                    OnPropertyChanged("ShowRefreshRateInfo");
                }
            }
        }

        public string RefreshRateMessage
        {
            get { return _refreshRateMessage; }
            set
            {
                if (_refreshRateMessage != value)
                {
                    _refreshRateMessage = value;
                    OnPropertyChanged("RefreshRateMessage");
                }
            }
        }

        /// <summary>
        /// Multi-line text built in UpdateRefreshRateMessages: a label line ending in a colon,
        /// followed by one "- " bullet per suggested solution.
        /// </summary>
        public string RefreshRateAdvice
        {
            get { return _refreshRateAdvice; }
            set
            {
                if (_refreshRateAdvice != value)
                {
                    _refreshRateAdvice = value;
                    OnPropertyChanged("RefreshRateAdvice");
                }
            }
        }

        #region Commands
        private void OnIdentifyCommand()
        {
            IdentifyConnectedEncoder();
        }

        /// <summary>
        /// Clearing the other flag before setting this one means the two flags are never both true
        /// at any moment a bound view reacts to a change. The flags are updated first because
        /// SetDirection reads IsDravovanDirection to pick the value it writes.
        /// </summary>
        private void OnDravovanDirectionChecked()
        {
            IsInvertedDirection = false;
            IsDravovanDirection = true;
            SetDirection();
        }

        /// <summary>
        /// Mirror of the Dravovan handler: it sets the flags for inverted direction, then writes 1
        /// through SetDirection.
        /// </summary>
        private void OnInvertedDirectionChecked()
        {
            IsDravovanDirection = false;
            IsInvertedDirection = true;
            SetDirection();
        }

        /// <summary>
        /// Subscribed to the encoder's Changed event in InitBissAbsoluteEncoder, so every encoder
        /// change re-evaluates the refresh-rate warning.
        /// </summary>
        private void OnAbsoluteEncoderChanged(object sender, EventArgs e)
        {
            UpdateRefreshRateMessages();
        }

        #endregion

        /// <summary>
        /// The encoder is fetched first, then each parameter group is bound to its dictionary
        /// entry. InitType also reads the current direction into the two flags. Values are loaded
        /// into the editors later, in Show.
        /// </summary>
        public override bool Initialize()
        {
            InitBissAbsoluteEncoder();
            InitDataRate();
            InitTimeout();
            InitBusyTime();
            InitDataBits();
            InitPositionBits();
            InitType();
            InitProtocol();
            InitRefreshRate();

            return base.Initialize();
        }

        /// <summary>
        /// Clears the encoder, every editor field and the direction field, then returns the base
        /// result. Editors accessed afterwards through their properties are recreated empty by the
        /// lazy getters.
        /// </summary>
        public override bool Release()
        {
            ReleaseBissAbsoluteEncoder();
            ReleaseDataRate();
            ReleaseTimeout();
            ReleaseBusyTime();
            ReleaseDataBits();
            ReleasePositionBits();
            ReleaseType();
            ReleaseProtocol();
            ReleaseRefreshRate();

            return base.Release();
        }

        /// <summary>
        /// Each Release helper sets the backing field directly, not through the property, so no new
        /// instance is created while releasing.
        /// </summary>
        private void ReleaseRefreshRate()
        {
            ReleaseViewModel(ref _refreshRateViewModel);
        }

        private void ReleaseProtocol()
        {
            ReleaseViewModel(ref _communicationCrcViewModel);
            ReleaseViewModel(ref _communicationCrcPolarityViewModel);
        }

        /// <summary>
        /// With the direction field gone, GetDirection and SetDirection do nothing until InitType
        /// runs again.
        /// </summary>
        private void ReleaseType()
        {
            _bissEncoderDirection = null;
        }

        private void ReleaseDataBits()
        {
            ReleaseViewModel(ref _dataFormatViewModel);
            ReleaseViewModel(ref _singleTurnDataBitsViewModel);
            ReleaseViewModel(ref _multiTurnDataBitsViewModel);
            ReleaseViewModel(ref _feedbackDataBit0ViewModel);
            ReleaseViewModel(ref _feedbackDataBit1ViewModel);
        }

        private void ReleasePositionBits()
        {
            ReleaseViewModel(ref _multiTurnPositionBitsViewModel);
            ReleaseViewModel(ref _singleTurnPositionBitsViewModel);
        }

        private void ReleaseDataRate()
        {
            ReleaseViewModel(ref _dataRateViewModel);
        }

        private void ReleaseTimeout()
        {
            ReleaseViewModel(ref _timeoutViewModel);
        }

        private void ReleaseBusyTime()
        {
            ReleaseViewModel(ref _busyTimeViewModel);
        }

        /// <summary>
        /// Takes the field by reference so that the caller's field itself becomes null; the two
        /// overloads cover the two editor types.
        /// </summary>
        private void ReleaseViewModel(ref ParameterComboViewModel viewModel)
        {
            viewModel = null;
        }

        private void ReleaseViewModel(ref ParameterEditViewModel viewModel)
        {
            viewModel = null;
        }

        private void ReleaseBissAbsoluteEncoder()
        {
            _bissAbsoluteEncoder = null;
        }

        /// <summary>
        /// Runs each time the page is shown. The editors reload their values from the models, the
        /// encoder recomputes its refresh rate, and the bit counts are matched to the current data
        /// format before the base Show runs.
        /// </summary>
        public override bool Show()
        {
            InitModelData();
            InitRefreshRateData();
            UpdateDatabitUsage();

            return base.Show();
        }

        /// <summary>
        /// Asks the encoder to recompute its refresh rate from its current settings; nothing
        /// happens when no encoder was found.
        /// </summary>
        private void InitRefreshRateData()
        {
            if (_bissAbsoluteEncoder != null)
            {
                _bissAbsoluteEncoder.CalculateRefreshRate();
            }
        }

        /// <summary>
        /// Reloads every editor, including both data-rate variants even though only one of them
        /// holds a model.
        /// </summary>
        private void InitModelData()
        {
            InitDataRateModelData();
            InitTimeoutModelData();
            InitBusyTimeModelData();
            InitCommunicationCrcModelData();
            InitCommunicaitonCrcPolarityModelData();
            InitDataFormatModelData();
            InitSingleTurnDataBitsModelData();
            InitMultiTurnDataBitsModelData();
            InitFeedbackDataBit0ModelData();
            InitFeedbackDataBit1ModelData();
            InitSingleTurnPositionBitsModelData();
            InitMultiTurnPositionBitsModelData();
            InitRefreshRateModelData();
        }

        /// <summary>
        /// Goes through the properties, which create an instance when none exists, so each variant
        /// is reloaded whether or not it was bound in InitDataRate.
        /// </summary>
        private void InitDataRateModelData()
        {
            if (DataRateViewModel != null)
            {
                DataRateViewModel.InitModelData();
            }

            if (DataRateEnumViewModel != null)
            {
                DataRateEnumViewModel.InitModelData();
            }
        }

        private void InitTimeoutModelData()
        {
            if (TimeoutViewModel != null)
            {
                TimeoutViewModel.InitModelData();
            }
        }

        private void InitBusyTimeModelData()
        {
            if (BusyTimeViewModel != null)
            {
                BusyTimeViewModel.InitModelData();
            }
        }

        private void InitCommunicationCrcModelData()
        {
            if (CommunicationCrcViewModel != null)
            {
                CommunicationCrcViewModel.InitModelData();
            }
        }

        private void InitCommunicaitonCrcPolarityModelData()
        {
            if (CommunicationCrcPolarityViewModel != null)
            {
                CommunicationCrcPolarityViewModel.InitModelData();
            }
        }

        private void InitFeedbackDataBit0ModelData()
        {
            if (FeedbackDataBit0ViewModel != null)
            {
                FeedbackDataBit0ViewModel.InitModelData();
            }
        }

        private void InitDataFormatModelData()
        {
            if (DataFormatViewModel != null)
            {
                DataFormatViewModel.InitModelData();
            }
        }

        private void InitFeedbackDataBit1ModelData()
        {
            if (FeedbackDataBit1ViewModel != null)
            {
                FeedbackDataBit1ViewModel.InitModelData();
            }
        }

        private void InitMultiTurnDataBitsModelData()
        {
            if (MultiTurnDataBitsViewModel != null)
            {
                MultiTurnDataBitsViewModel.InitModelData();
            }
        }

        private void InitMultiTurnPositionBitsModelData()
        {
            if (MultiTurnPositionBitsViewModel != null)
            {
                MultiTurnPositionBitsViewModel.InitModelData();
            }
        }

        private void InitSingleTurnDataBitsModelData()
        {
            if (SingleTurnDataBitsViewModel != null)
            {
                SingleTurnDataBitsViewModel.InitModelData();
            }
        }

        private void InitSingleTurnPositionBitsModelData()
        {
            if (SingleTurnPositionBitsViewModel != null)
            {
                SingleTurnPositionBitsViewModel.InitModelData();
            }
        }

        private void InitRefreshRateModelData()
        {
            if (RefreshRateViewModel != null)
            {
                RefreshRateViewModel.InitModelData();
            }
        }

        /// <summary>
        /// Subscribes to the encoder's Changed event so that changes to its settings flow into
        /// UpdateRefreshRateMessages.
        /// </summary>
        private void InitBissAbsoluteEncoder()
        {
            if (_parent != null)
            {
                _bissAbsoluteEncoder = _parent.BissAbsoluteEncoder;
                if (_bissAbsoluteEncoder != null)
                {
                    _bissAbsoluteEncoder.Changed += OnAbsoluteEncoderChanged;
                }
            }
        }

        /// <summary>
        /// Looks up the data-rate parameter by the index and subindex that the drive description
        /// gives, then binds it by type. For example, an Enum parameter goes to the combo and sets
        /// IsDataRateEnum to true, while any other type goes to the edit box and sets it to false.
        /// When the lookup returns null, neither editor is bound and the flag keeps its value.
        /// </summary>
        private void InitDataRate()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var dataRate = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderDataRate.Index,
                        dcsElvetraDrive.BissEncoderDataRate.SubIndex);
                    if (dataRate != null)
                    {
                        if (dataRate.DataType == DataType.Enum)
                        {
                            DataRateEnumViewModel.InitModel(dataRate);
                            IsDataRateEnum = true;
                        }
                        else
                        {
                            DataRateViewModel.InitModel(dataRate);
                            IsDataRateEnum = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup pattern as InitDataRate, for the timeout parameter; the editor stays unbound
        /// if the drive has no such entry.
        /// </summary>
        private void InitTimeout()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderTimeout = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderTimeout.Index,
                        dcsElvetraDrive.BissEncoderTimeout.SubIndex);
                    if (bissEncoderTimeout != null)
                    {
                        TimeoutViewModel.InitModel(bissEncoderTimeout);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup pattern, for the busy-time parameter.
        /// </summary>
        private void InitBusyTime()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderBusyTime = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderBusyTime.Index,
                        dcsElvetraDrive.BissEncoderBusyTime.SubIndex);
                    if (bissEncoderBusyTime != null)
                    {
                        BusyTimeViewModel.InitModel(bissEncoderBusyTime);
                    }
                }
            }
        }

        /// <summary>
        /// One struct parameter holds five data-bit fields. Each helper takes the possibly null
        /// entry, extracts its own field by name and skips silently when the entry or the field is
        /// missing.
        /// </summary>
        private void InitDataBits()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderDataBits = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderDataBits.Index,
                        dcsElvetraDrive.BissEncoderDataBits.SubIndex);
                    // Binding the data format also subscribes OnDataFormatChanged, so later format
                    // changes adjust the bit counts bound here and in InitPositionBits.
                    InitDataFormat(bissEncoderDataBits);
                    InitMultiTurnDataBits(bissEncoderDataBits);
                    InitSingleTurnDataBits(bissEncoderDataBits);
                    InitFeedbackDataBit0(bissEncoderDataBits);
                    InitFeedbackDataBit1(bissEncoderDataBits);
                }
            }
        }

        /// <summary>
        /// The position-bits struct supplies the multi-turn and single-turn position bit counts.
        /// UpdateDatabitUsage later zeroes or enables these together with the data-bit counts.
        /// </summary>
        private void InitPositionBits()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderPositionBits = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderPositionBits.Index,
                        dcsElvetraDrive.BissEncoderPositionBits.SubIndex);

                    InitMultiTurnPositionBits(bissEncoderPositionBits);
                    InitSingleTurnPositionBits(bissEncoderPositionBits);
                }
            }
        }

        /// <summary>
        /// Besides binding the combo, subscribes to the field's Changed event, so any change of the
        /// format re-runs UpdateDatabitUsage.
        /// </summary>
        private void InitDataFormat(ParameterEntryProxy bissEncoderDataBits)
        {
            if (bissEncoderDataBits != null)
            {
                var dataFormat = bissEncoderDataBits.GetStructVariable("SBissDataBits_DataFormat");
                if (dataFormat != null)
                {
                    dataFormat.Changed += OnDataFormatChanged;
                    DataFormatViewModel.InitModel(dataFormat);
                }
            }
        }

        /// <summary>
        /// Binds the first feedback-bit field of the data-bits struct to its combo.
        /// </summary>
        private void InitFeedbackDataBit0(ParameterEntryProxy bissEncoderDataBits)
        {
            if (bissEncoderDataBits != null)
            {
                var feedbackDataBit0 =
                    bissEncoderDataBits.GetStructVariable("SBissDataBits_FeedbackBit0");
                if (feedbackDataBit0 != null)
                {
                    FeedbackDataBit0ViewModel.InitModel(feedbackDataBit0);
                }
            }
        }

        /// <summary>
        /// Binds the second feedback-bit field of the data-bits struct to its combo.
        /// </summary>
        private void InitFeedbackDataBit1(ParameterEntryProxy bissEncoderDataBits)
        {
            if (bissEncoderDataBits != null)
            {
                var feedbackDataBit1 =
                    bissEncoderDataBits.GetStructVariable("SBissDataBits_FeedbackBit1");
                if (feedbackDataBit1 != null)
                {
                    FeedbackDataBit1ViewModel.InitModel(feedbackDataBit1);
                }
            }
        }

        /// <summary>
        /// Binds the multi-turn bit count of the data-bits struct. UpdateBits may later write 0 or
        /// at least 1 into it.
        /// </summary>
        private void InitMultiTurnDataBits(ParameterEntryProxy bissEncoderDataBits)
        {
            if (bissEncoderDataBits != null)
            {
                var dataBitsNumberOfMultiturnBits =
                    bissEncoderDataBits.GetStructVariable(
                        "SBissDataBits_ubNumberOfMultiturnBits");
                if (dataBitsNumberOfMultiturnBits != null)
                {
                    MultiTurnDataBitsViewModel.InitModel(dataBitsNumberOfMultiturnBits);
                }
            }
        }

        /// <summary>
        /// Binds the multi-turn bit count of the position-bits struct.
        /// </summary>
        private void InitMultiTurnPositionBits(ParameterEntryProxy
                                                   bissEncoderPositionBits)
        {
            if (bissEncoderPositionBits != null)
            {
                var positionBitsNumberOfMultiturnBits =
                    bissEncoderPositionBits.GetStructVariable("SBissPositionBits_ubNumberOfMultiturnBits");
                if (positionBitsNumberOfMultiturnBits != null)
                {
                    MultiTurnPositionBitsViewModel.InitModel(
                        positionBitsNumberOfMultiturnBits);
                }
            }
        }

        /// <summary>
        /// Binds the single-turn bit count of the data-bits struct.
        /// </summary>
        private void InitSingleTurnDataBits(ParameterEntryProxy bissEncoderDataBits)
        {
            if (bissEncoderDataBits != null)
            {
                var dataBitsNumberOfSingleturnBits =
                    bissEncoderDataBits.GetStructVariable(
                        "SBissDataBits_ubNumberOfSingleturnBits");
                if (dataBitsNumberOfSingleturnBits != null)
                {
                    SingleTurnDataBitsViewModel.InitModel(dataBitsNumberOfSingleturnBits);
                }
            }
        }

        /// <summary>
        /// Binds the single-turn bit count of the position-bits struct.
        /// </summary>
        private void InitSingleTurnPositionBits(
            ParameterEntryProxy bissEncoderPositionBits)
        {
            if (bissEncoderPositionBits != null)
            {
                var positionBitsNumberOfSingleturnBits =
                    bissEncoderPositionBits.GetStructVariable(
                        "SBissPositionBits_ubNumberOfSingleturnBits");
                if (positionBitsNumberOfSingleturnBits != null)
                {
                    SingleTurnPositionBitsViewModel.InitModel(
                        positionBitsNumberOfSingleturnBits);
                }
            }
        }

        /// <summary>
        /// Of the encoder-type struct, only the direction field is used on this page.
        /// </summary>
        private void InitType()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderType = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderType.Index,
                        dcsElvetraDrive.BissEncoderType.SubIndex);
                    InitDirection(bissEncoderType);
                }
            }
        }

        /// <summary>
        /// Stores the direction field, which may be null if the struct lacks it, and immediately
        /// reads it into the two direction flags.
        /// </summary>
        private void InitDirection(ParameterEntryProxy bissEncoderType)
        {
            if (bissEncoderType != null)
            {
                _bissEncoderDirection = bissEncoderType.GetStructVariable(
                    "SBissEncoderType_Direction");

                GetDirection();
            }
        }

        /// <summary>
        /// The protocol struct supplies the CRC polynomial and the CRC polarity; both are cleared
        /// and reloaded around identification.
        /// </summary>
        private void InitProtocol()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderProtocol = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderProtocol.Index,
                        dcsElvetraDrive.BissEncoderProtocol.SubIndex);

                    InitProtocolCrc(bissEncoderProtocol);
                    InitProtocolCrcPolarity(bissEncoderProtocol);
                }
            }
        }

        /// <summary>
        /// Binds the CRC polynomial field to an edit box.
        /// </summary>
        private void InitProtocolCrc(ParameterEntryProxy bissEncoderProtocol)
        {
            if (bissEncoderProtocol != null)
            {
                var protocolCommunicationCrc =
                    bissEncoderProtocol.GetStructVariable("SBissEncoderProtocol_CrcPoly");

                if (protocolCommunicationCrc != null)
                {
                    CommunicationCrcViewModel.InitModel(protocolCommunicationCrc);
                }
            }
        }

        /// <summary>
        /// Binds the CRC polarity field to a combo.
        /// </summary>
        private void InitProtocolCrcPolarity(ParameterEntryProxy bissEncoderProtocol)
        {
            if (bissEncoderProtocol != null)
            {
                var protocolCommunicationPolarity =
                    bissEncoderProtocol.GetStructVariable(
                        "SBissEncoderProtocol_CrcPolarity");
                if (protocolCommunicationPolarity != null)
                {
                    CommunicationCrcPolarityViewModel.InitModel(
                        protocolCommunicationPolarity);
                }
            }
        }

        /// <summary>
        /// Same lookup pattern, for the refresh-rate parameter.
        /// </summary>
        private void InitRefreshRate()
        {
            if (_parent != null)
            {
                var parameterDictionary = _parent.ParameterDictionary;
                if (_parent.DcsElvetraDrive != null && parameterDictionary != null)
                {
                    var dcsElvetraDrive = _parent.DcsElvetraDrive;
                    var bissEncoderRefreshRate = parameterDictionary.SearchParameter(
                        dcsElvetraDrive.BissEncoderRefreshRate.Index,
                        dcsElvetraDrive.BissEncoderRefreshRate.SubIndex);
                    if (bissEncoderRefreshRate != null)
                    {
                        RefreshRateViewModel.InitModel(bissEncoderRefreshRate);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stored direction value; the unit string is required by GetValue but not used
        /// here. For example, a stored 1 gives inverted true and Dravovan false, while 0 or any
        /// other value gives Dravovan true. If the read fails, the flags keep their previous
        /// values.
        /// </summary>
        private void GetDirection()
        {
            if (_bissEncoderDirection != null)
            {
                var directionValue = 0L;
                var unit = string.Empty;
                if (_bissEncoderDirection.GetValue(ref directionValue, ref unit))
                {
                    IsDravovanDirection = (directionValue != 1);
                    IsInvertedDirection = !IsDravovanDirection;
                }
            }
        }

        /// <summary>
        /// Writes 0 for the Dravovan direction and 1 for inverted, which GetDirection maps back to
        /// the same flags.
        /// </summary>
        private void SetDirection()
        {
            if (_bissEncoderDirection != null)
            {
                _bissEncoderDirection.SetValue(IsDravovanDirection ? 0L : 1L);
            }
        }

        /// <summary>
        /// The six editors that identification can fill are first reset to placeholder values, so a
        /// failed run does not leave stale values looking valid. Identification then runs with a
        /// timeout, and an error message appears if it fails. The six editors are reloaded from
        /// their models whether or not identification succeeded.
        /// </summary>
        private void IdentifyConnectedEncoder()
        {
            var identificationError = EIdentificationError.NoError;

            // The constructor arguments are days, hours, minutes, seconds and milliseconds, so the
            // identification timeout is 500 ms.
            var identificationTimeout = new TimeSpan(0,0,0,0,500);

            if( _bissAbsoluteEncoder != null )
            {
                ResetIdentifyableParameters();
                if( !_bissAbsoluteEncoder.IdentifySettings(identificationTimeout,ref identificationError ) )
                {
                    ShowIdentificationErrorMessage( identificationError );
                }
                InitIdentifyableParameters();

            }
        }

        /// <summary>
        /// Maps the identification error to resource texts. A missing device description shows an
        /// error box advising manual entry. Communication and timeout errors share one message
        /// about no response. Any other code shows only a generic headline.
        /// </summary>
        private void ShowIdentificationErrorMessage(EIdentificationError identificationError)
        {
            string headline;
            string reason;
            string advice;

            switch( identificationError )
            {
                case EIdentificationError.NoEdsFound:
                    headline = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgIdentificationNotSupported];
                    reason = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.ReasonDeviceDescriptionNotProvided];
                    advice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceEnterSettingsManually];
                    DaltelixMessageBox.Show( MessageType.Error, headline, reason, advice, "", "" );
                    break;

                case EIdentificationError.CommunicationError:
                case EIdentificationError.TimeoutError:
                    headline = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgIdentificationFailed];
                    reason = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.ReasonIdentificationNoReponse];
                    advice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIdentificationOnlineAndConnected];
                    DaltelixMessageBox.Show( MessageType.Question, headline, reason, advice, "", "" );
                    break;

                default:
                    headline = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgIdentificationUnknownError];
                    DaltelixMessageBox.Show( MessageType.Question, headline, "", "", "", "" );
                    break;
            }
        }

        /// <summary>
        /// Reloads the same six editors that ResetIdentifyableParameters cleared. Data format,
        /// position bits, data rate, timeout, busy time and refresh rate are not touched by
        /// identification.
        /// </summary>
        private void InitIdentifyableParameters()
        {
            InitParameterViewModel( CommunicationCrcViewModel );
            InitParameterViewModel( CommunicationCrcPolarityViewModel );
            InitParameterViewModel( FeedbackDataBit0ViewModel );
            InitParameterViewModel( FeedbackDataBit1ViewModel );
            InitParameterViewModel( MultiTurnDataBitsViewModel );
            InitParameterViewModel( SingleTurnDataBitsViewModel );
        }

        private void ResetIdentifyableParameters()
        {
            ResetParameterViewModel( CommunicationCrcViewModel );
            ResetParameterViewModel( CommunicationCrcPolarityViewModel );
            ResetParameterViewModel( FeedbackDataBit0ViewModel );
            ResetParameterViewModel( FeedbackDataBit1ViewModel );
            ResetParameterViewModel( MultiTurnDataBitsViewModel );
            ResetParameterViewModel( SingleTurnDataBitsViewModel );
        }

        /// <summary>
        /// Sets the editor's displayed string to "-" and its numeric values to 0. Null editors are
        /// skipped.
        /// </summary>
        private void ResetParameterViewModel( ParameterViewModelBase parameterViewModel )
        {
            if( parameterViewModel != null )
            {
                parameterViewModel.StringValue = "-";
                parameterViewModel.IntValue = 0;
                parameterViewModel.DoubleValue = 0;
            }
        }

        private void InitParameterViewModel( ParameterViewModelBase parameterViewModel )
        {
            if( parameterViewModel != null )
            {
                parameterViewModel.InitModelData();
            }
        }

        /// <summary>
        /// The commutation case takes priority. For example, if the encoder is set up for both
        /// commutation and main sensor and the rate is too low for both, only the commutation
        /// warning with three advice bullets is shown. The main-sensor case shows an info with one
        /// bullet, and every other case clears both texts and flags. With no encoder, nothing
        /// changes.
        /// </summary>
        private void UpdateRefreshRateMessages()
        {
            if (_bissAbsoluteEncoder != null)
            {
                if( _bissAbsoluteEncoder.IsConfiguredForCommutation && _bissAbsoluteEncoder.IsRefreshRateTooLowForCommutation() )
                {
                    RefreshRateMessage = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgLowPositionRefreshRateCommutationQuality];
                    // Each advice line except the last ends in a newline, so the view shows the
                    // label followed by one bullet per line.
                    RefreshRateAdvice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPossibleSolutions] + ":\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIncreaseDataRate] + "\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceDecreaseMaxSpeedOnPage] + "\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceDoNotUseForCommutationOnPage];

                    ShowRefreshRateWarning = true;
                    ShowRefreshRateInfo = false;
                }
                else if( _bissAbsoluteEncoder.IsConfiguredForMainSensor && _bissAbsoluteEncoder.IsRefreshRateTooLowForMainSensor() )
                {
                    RefreshRateMessage = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgLowPositionRefreshRatePositionControlQuality];
                    RefreshRateAdvice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPossibleSolutions] + ":\n";
                    RefreshRateAdvice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIncreaseDataRate];

                    ShowRefreshRateWarning = false;
                    ShowRefreshRateInfo = true;
                }
                else
                {
                    RefreshRateMessage = "";
                    RefreshRateAdvice = "";
                    ShowRefreshRateWarning = false;
                    ShowRefreshRateInfo = false;
                }
            }
        }

        /// <summary>
        /// Raised by the data-format field subscribed in InitDataFormat.
        /// </summary>
        private void OnDataFormatChanged(object sender, 
                GenericEventArgs<IParameterModel> genericEventArgs)
        {
            UpdateDatabitUsage();
        }

        /// <summary>
        /// Reads the data format as its enum text and tests it for "multi" and "single" ignoring
        /// case. For example, text containing both words enables both groups, and text with neither
        /// zeroes all four bit counts. Each flag controls a data-bit count and a position-bit count
        /// together. If the value cannot be read, nothing changes.
        /// </summary>
        private void UpdateDatabitUsage()
        {
            if( DataFormatViewModel != null && DataFormatViewModel.Model != null )
            {
                var dataFormatValueString = "";
                var unit = "";
                if (DataFormatViewModel.Model.GetValue(ref dataFormatValueString, ref unit,
                                                   ValueFormat.Enum))
                {
                    AreMultiTurnBitsUsed = dataFormatValueString.ToLower().Contains("multi");
                    UpdateBits( MultiTurnDataBitsViewModel, AreMultiTurnBitsUsed );
                    UpdateBits( MultiTurnPositionBitsViewModel, AreMultiTurnBitsUsed );

                    AreSingleTurnBitsUsed = dataFormatValueString.ToLower().Contains("single");
                    UpdateBits( SingleTurnDataBitsViewModel, AreSingleTurnBitsUsed );
                    UpdateBits( SingleTurnPositionBitsViewModel, AreSingleTurnBitsUsed );
                }
            }
        }

        /// <summary>
        /// For a used bit group, a stored count of 0 is raised to 1 while any other count is kept;
        /// for example 0 becomes 1 and 13 stays 13. For an unused group the count is written as 0.
        /// Nothing is written if the editor has no model, or if the value of a used group cannot be
        /// read.
        /// </summary>
        private void UpdateBits(ParameterEditViewModel bitsViewModel, bool bitsUsed)
        {
            if( bitsViewModel != null && bitsViewModel.Model != null )
            {
                var bitCount = 0L;
                if( bitsUsed )
                {
                    var unit = "";
                    if( bitsViewModel.Model.GetValue( ref bitCount, ref unit ) )
                    {
                        if (bitCount == 0)
                        {
                            bitCount++;
                            bitsViewModel.Model.SetValue(bitCount);
                        }
                    }
                }
                else
                {
                    bitCount = 0;
                    bitsViewModel.Model.SetValue(bitCount);
                }
            }
        }
    }
}
