/*
 * Presents the holding brake's rise and fall reaction times as two label-less parameter editors
 * and reports whether the drive supports them. The constructor picks one of two modes. With a
 * DtmAxisProxy, both parameters are connected live and auto-updated, and the caller must run
 * Initialize and then Show, and later Hide and Release. With a ParameterDictionaryProxy the model
 * serves the startup wizard: the constructor runs Initialize and Show itself, and the parameters
 * are only looked up. Both modes take the index and sub-index of each parameter from the
 * DcsElvetraDrive.
 */
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;

namespace ObdeVik.Controls.Classes.HoldingBrake
{
    public class HoldingBrakeViewModel : ViewModelBase
    {
        private readonly DtmAxisProxy _dtmAxisProxy;
        private readonly ParameterDictionaryProxy _parameterDictionary;
        /// <summary>
        /// Supplies the index/sub-index pairs for both parameters; when it is null, neither Init
        /// method does anything and IsHoldingBrakeSupported stays true after Initialize.
        /// </summary>
        private readonly DcsElvetraDrive _dcsElvetraDrive;

        private bool _isHoldingBrakeSupported;
        private bool _isUsedInStartupWizard;
        private ParameterEditViewModel _reactionRiseTimeViewModel = null;
        private ParameterEditViewModel _reactionFallTimeViewModel = null;
        /// <summary>
        /// Live connections filled by DtmAxis.ConnectParameter; they stay null in wizard mode, so
        /// Show and Hide then skip auto-update, and Release nulls them only after a successful
        /// disconnect.
        /// </summary>
        private ViewConnectedParameterProxy _reactionRiseTime = null;
        private ViewConnectedParameterProxy _reactionFallTime = null;

        /// <summary>
        /// Axis mode: nothing is connected here, so Initialize and Show must be called before the
        /// editors hold device values.
        /// </summary>
        public HoldingBrakeViewModel(DtmAxisProxy dtmAxisProxy, DcsElvetraDrive dcsElvetraDrive)
        {
            IsUsedInStartupWizard = false;
            _dtmAxisProxy = dtmAxisProxy;
            _dcsElvetraDrive = dcsElvetraDrive;
        }

        /// <summary>
        /// Wizard mode: DtmAxis stays null, so Initialize resolves both parameters through
        /// SearchParameter, and Show only loads their data without starting auto-update.
        /// </summary>
        public HoldingBrakeViewModel(ParameterDictionaryProxy parameterDictionary, DcsElvetraDrive dcsElvetraDrive)
        {
            IsUsedInStartupWizard = true;
            _parameterDictionary = parameterDictionary;
            _dcsElvetraDrive = dcsElvetraDrive;
            Initialize();
            Show();
        }

        /// <summary>
        /// Turns false as soon as either parameter cannot be connected or found; PropertyChanged is
        /// raised only when the value really changes.
        /// </summary>
        public bool IsHoldingBrakeSupported 
        { 
            get
            {
                return _isHoldingBrakeSupported;
            }
            private set
            {
                if (_isHoldingBrakeSupported != value)
                {
                    _isHoldingBrakeSupported = value;
                    OnPropertyChanged(nameof(IsHoldingBrakeSupported));
                }
            }
        }

        public bool IsUsedInStartupWizard
        {
            get
            {
                return _isUsedInStartupWizard;
            }
            private set
            {
                if (_isUsedInStartupWizard != value)
                {
                    _isUsedInStartupWizard = value;
                    OnPropertyChanged(nameof(IsUsedInStartupWizard));
                }
            }
        }

        public DtmAxisProxy DtmAxis
        {
            get 
            {
                return _dtmAxisProxy;
            }
        }

        public ParameterDictionaryProxy ParameterDictionary
        {
            get 
            { 
                return _parameterDictionary; 
            }
        }

        public DcsElvetraDrive DcsElvetraDrive
        {
            get
            {
                return _dcsElvetraDrive;
            }
        }

        /// <summary>
        /// Created on first read with its label hidden, through the setter so bindings get
        /// PropertyChanged; this getter therefore never returns null.
        /// </summary>
        public ParameterEditViewModel ReactionRiseTimeViewModel
        {
            get
            {
                if (_reactionRiseTimeViewModel == null)
                {
                    ReactionRiseTimeViewModel = new ParameterEditViewModel()
                    {
                        ShowLabel = false
                    };
                }
                return _reactionRiseTimeViewModel;
            }
            private set
            {
                if (_reactionRiseTimeViewModel != value)
                {
                    _reactionRiseTimeViewModel = value;
                    OnPropertyChanged(nameof(ReactionRiseTimeViewModel));
                }
            }
        }

        public ParameterEditViewModel ReactionFallTimeViewModel
        {
            get
            {
                if (_reactionFallTimeViewModel == null)
                {
                    ReactionFallTimeViewModel = new ParameterEditViewModel()
                    {
                        ShowLabel = false
                    };
                }
                return _reactionFallTimeViewModel;
            }
            private set
            {
                if (_reactionFallTimeViewModel != value)
                {
                    _reactionFallTimeViewModel = value;
                    OnPropertyChanged(nameof(ReactionFallTimeViewModel));
                }
            }
        }

        /// <summary>
        /// Support is reset to true before both lookups, so a failure from an earlier call does not
        /// stick; either failing lookup sets it back to false, and the fall-time lookup still runs
        /// after a rise-time failure.
        /// </summary>
        public void Initialize()
        {
            IsHoldingBrakeSupported = true;
            InitBrakeRiseTime();
            InitBrakeFallTime();
        }

        /// <summary>
        /// Only axis mode disconnects anything. Call Hide first, because a successful Release nulls
        /// the connections and Hide could then no longer stop their auto-update.
        /// </summary>
        public void Release()
        {
            ReleaseBrakeRiseTime();
            ReleaseBrakeFallTime();
        }

        private void InitBrakeRiseTime()
        {
            if (_dcsElvetraDrive != null)
            {
                if (DtmAxis != null)
                {
                    // The out argument stores the connection in _reactionRiseTime, which is the
                    // handle later used by StartAutoUpdate, StopAutoUpdate and
                    // DisconnectParameter.
                    bool result = DtmAxis.ConnectParameter(_dcsElvetraDrive.HoldingBrakeRiseTime.Index, _dcsElvetraDrive.HoldingBrakeRiseTime.SubIndex, out _reactionRiseTime);
                    if (result)
                    {
                        ReactionRiseTimeViewModel.InitModel(_reactionRiseTime);
                    }
                    else
                    {
                        IsHoldingBrakeSupported = false;
                    }
                }
                else
                {
                    // Without an axis the entry is only searched for, so no connection field is
                    // set and there is nothing to release later.
                    if (SearchParameter(_dcsElvetraDrive.HoldingBrakeRiseTime.Index, _dcsElvetraDrive.HoldingBrakeRiseTime.SubIndex, out var riseTimeParameter))
                    {
                        ReactionRiseTimeViewModel.InitModel(riseTimeParameter);
                    }
                    else
                    {
                        IsHoldingBrakeSupported = false;
                    }
                }
            }
        }

        private void InitBrakeFallTime()
        {
            if (_dcsElvetraDrive != null)
            {
                if (DtmAxis != null)
                {
                    // Mirrors the rise-time branch; the out argument keeps the live fall-time
                    // connection in _reactionFallTime.
                    bool result = DtmAxis.ConnectParameter(_dcsElvetraDrive.HoldingBrakeFallTime.Index, _dcsElvetraDrive.HoldingBrakeFallTime.SubIndex, out _reactionFallTime);
                    if (result)
                    {
                        ReactionFallTimeViewModel.InitModel(_reactionFallTime);
                    }
                    else
                    {
                        IsHoldingBrakeSupported = false;
                    }
                }
                else
                {
                    if (SearchParameter(_dcsElvetraDrive.HoldingBrakeFallTime.Index, _dcsElvetraDrive.HoldingBrakeFallTime.SubIndex, out var fallTimeParameter))
                    {
                        ReactionFallTimeViewModel.InitModel(fallTimeParameter);
                    }
                    else
                    {
                        IsHoldingBrakeSupported = false;
                    }
                }
            }
        }

        private void ReleaseBrakeRiseTime()
        {
            if ((_dcsElvetraDrive != null) && (DtmAxis != null))
            {
                // If the disconnect fails the field keeps its proxy, so a later Release can try
                // again.
                bool result = DtmAxis.DisconnectParameter(_reactionRiseTime);
                if (result)
                {
                    _reactionRiseTime = null;
                }
            }
        }

        private void ReleaseBrakeFallTime()
        {
            if ((_dcsElvetraDrive != null) && (DtmAxis != null))
            {
                bool result = DtmAxis.DisconnectParameter(_reactionFallTime);
                if (result)
                {
                    _reactionFallTime = null;
                }
            }
        }

        /// <summary>
        /// Loads current data into both editors first, then starts auto-update on any live
        /// connection; in wizard mode only the data load has an effect.
        /// </summary>
        public void Show()
        {
            InitModelData();
            StartReactionRiseTimeUpdate();
            StartReactionFallTimeUpdate();
        }

        public void Hide()
        {
            StopReactionRiseTimeUpdate();
            StopReactionFallTimeUpdate();
        }

        /// <summary>
        /// Does nothing unless InitBrakeFallTime made a live connection that Release has not
        /// cleared.
        /// </summary>
        private void StartReactionFallTimeUpdate()
        {
            if (_reactionFallTime != null)
            {
                _reactionFallTime.StartAutoUpdate(1);
            }
        }

        private void StartReactionRiseTimeUpdate()
        {
            if (_reactionRiseTime != null)
            {
                _reactionRiseTime.StartAutoUpdate(1);
            }
        }

        private void StopReactionFallTimeUpdate()
        {
            if (_reactionFallTime != null)
            {
                _reactionFallTime.StopAutoUpdate();
            }
        }

        private void StopReactionRiseTimeUpdate()
        {
            if (_reactionRiseTime != null)
            {
                _reactionRiseTime.StopAutoUpdate();
            }
        }

        private void InitModelData()
        {
            InitRiseTimeModelData();
            InitFallTimeModelData();
        }

        private void InitFallTimeModelData()
        {
            // This check always passes, because the getter creates the editor on demand.
            if (ReactionFallTimeViewModel != null)
            {
                ReactionFallTimeViewModel.InitModelData();
            }
        }

        private void InitRiseTimeModelData()
        {
            if (ReactionRiseTimeViewModel != null)
            {
                ReactionRiseTimeViewModel.InitModelData();
            }
        }

        /// <summary>
        /// Prefers the axis's own search, then the parameter dictionary; the out value is null when
        /// neither source exists or when the search finds nothing. The Init methods call this only
        /// when DtmAxis is null, so from there the dictionary branch is taken.
        /// </summary>
        private bool SearchParameter(ushort index, byte subIndex, out ParameterEntryProxy parameterEntry)
        {
            bool result = false;
            if (_dtmAxisProxy != null)
            {
                parameterEntry = _dtmAxisProxy.SearchParameter(index, subIndex);
                if (parameterEntry != null)
                {
                    result = true;
                }
            }
            else if (ParameterDictionary != null)
            {
                parameterEntry = ParameterDictionary.SearchParameter(index, subIndex);
                if (parameterEntry != null)
                {
                    result = true;
                }
            }
            else
            {
                parameterEntry = null;
            }
            return result;
        }
    }
}
