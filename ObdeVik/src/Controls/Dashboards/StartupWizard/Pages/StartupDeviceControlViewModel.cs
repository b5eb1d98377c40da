/*
 * Backs a startup wizard page that edits a drive's stop and fault behaviour parameters and an
 * optional standstill window. Initialize looks up each parameter by index and subindex in the
 * CANopen and Elvetra tables of the page model and binds it to a lazily created combo or edit view
 * model. Show then loads current data into those same view models. The standstill window and its
 * timeout are switched off by writing their range maximum as a marker value; while they are
 * active, their editable maximum is lowered by one so the user cannot type that marker. Show
 * depends on the bindings made by Initialize and on IsStandstillWindowSupported, which Initialize
 * sets, so Initialize must run first.
 */
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.CommunicationModel.Definitions;
using ObdeVik.Themes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.Common;
using System;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public class StartupDeviceControlViewModel : StartupWizardPageViewModelBase
    {
        #region Input Parameters

        #region Device Control

        /// <summary>
        /// Combo view models for the option-code parameters. Each is created on first access of its
        /// property, so these fields stay null until then.
        /// </summary>
        private ParameterComboViewModel _shutdownViewModel;
        private ParameterComboViewModel _disableViewModel;
        private ParameterComboViewModel _faultReactionViewModel;
        private ParameterComboViewModel _abortConnectionViewModel;
        private ParameterComboViewModel _haltOptionViewModel;
        private ParameterComboViewModel _quickStopOptionViewModel;

        #endregion // Device Control

        #region Others

        /// <summary>
        /// Edit view models for numeric parameters. The activation helpers read the standstill
        /// fields directly rather than through the properties, so they do nothing while no view
        /// model has been created.
        /// </summary>
        private ParameterEditViewModel _decelerationViewModel;
        private ParameterEditViewModel _quickstopDecelerationViewModel;
        private ParameterEditViewModel _standstillWindowViewModel;
        private ParameterEditViewModel _standstillWindowTimeViewModel;
        private ParameterEditViewModel _standstillWindowTimeoutViewModel;

        #endregion // Others

        #region Properties

        #region Device Control

        public ParameterComboViewModel ShutdownViewModel
        {
            get
            {
                // The first read creates the view model with its label hidden, and later reads
                // return the same instance. As a result, the object bound during Initialize is the
                // one Show later loads; the other lazy properties below follow the same pattern.
                return _shutdownViewModel ?? (_shutdownViewModel = new ParameterComboViewModel() { ShowLabel = false });
            }
        }

        public ParameterComboViewModel DisableViewModel
        {
            get
            {
                return _disableViewModel ?? (_disableViewModel = new ParameterComboViewModel() { ShowLabel = false });
            }
        }

        public ParameterComboViewModel FaultReactionViewModel
        {
            get
            {
                return _faultReactionViewModel ?? (_faultReactionViewModel = new ParameterComboViewModel() { ShowLabel = false });
            }
        }

        public ParameterEditViewModel QuickstopDecelerationViewModel
        {
            get
            {
                return _quickstopDecelerationViewModel ?? (_quickstopDecelerationViewModel = new ParameterEditViewModel() { ShowLabel = false });
            }
        }

        public ParameterEditViewModel DecelerationViewModel
        {
            get
            {
                return _decelerationViewModel ?? (_decelerationViewModel = new ParameterEditViewModel() { ShowLabel = false });
            }
        }

        public ParameterComboViewModel AbortConnectionViewModel
        {
            get
            {
                return _abortConnectionViewModel ?? (_abortConnectionViewModel = new ParameterComboViewModel() { ShowLabel = false });
            }
        }

        public ParameterComboViewModel HaltOptionViewModel
        {
            get
            {
                return _haltOptionViewModel ?? (_haltOptionViewModel = new ParameterComboViewModel() { ShowLabel = false });
            }
        }

        public ParameterComboViewModel QuickStopOptionViewModel
        {
            get
            {
                return _quickStopOptionViewModel ?? (_quickStopOptionViewModel = new ParameterComboViewModel() { ShowLabel = false });
            }
        }

        public string ShutdownViewModelTooltip
        {
            get
            {
                return "dddddddddddd";
            }
        }

        #endregion // Device Control

        #region Standstill Window

        /// <summary>
        /// Set during Initialize. It is true only when PageViewModel exists and all three
        /// standstill parameters were found, and it stays false if Initialize never ran or
        /// PageViewModel was null.
        /// </summary>
        public bool IsStandstillWindowSupported { get; private set; }

        /// <summary>
        /// Not stored: the state is read back from the standstill window parameter on every access,
        /// so it follows the parameter value even when that value is changed elsewhere.
        /// </summary>
        public bool IsStandstillWindowActive
        {
            get
            {
                return IsStandstillWindowActivated();
            }
            set
            {
                // Compares against the current parameter state, so setting the value it already
                // has writes nothing and raises no notifications.
                if (value != IsStandstillWindowActive)
                {
                    if (value)
                    {
                        ActivateStandstillWindow();
                    }
                    else
                    {
                        DeactivateStandstillWindow();
                    }

                    // IsStandstillWindowTimeoutEnabled is derived from this property, so bound
                    // views must be notified about it as well.
                    OnPropertyChanged("IsStandstillWindowActive");
                    OnPropertyChanged("IsStandstillWindowTimeoutEnabled");
                }
            }
        }

        /// <summary>
        /// Same scheme as IsStandstillWindowActive, but applied to the timeout parameter and
        /// independent of whether the window itself is active.
        /// </summary>
        public bool IsStandstillWindowTimeoutActive
        {
            get
            {
                return IsStandstillWindowTimeoutActivated();
            }
            set
            {
                if (value != IsStandstillWindowTimeoutActive)
                {
                    if (value)
                    {
                        ActivateStandstillWindowTimeout();
                    }
                    else
                    {
                        DeactivateStandstillWindowTimeout();
                    }

                    OnPropertyChanged("IsStandstillWindowTimeoutActive");
                    OnPropertyChanged("IsStandstillWindowTimeoutEnabled");
                }
            }
        }

        /// <summary>
        /// True only when both the window and the timeout are active; for example, an active window
        /// with its timeout at the range maximum gives false. It has no setter, and both setters
        /// above raise its notification.
        /// </summary>
        public bool IsStandstillWindowTimeoutEnabled
        {
            get
            {
                return IsStandstillWindowActive && IsStandstillWindowTimeoutActive;
            }
        }

        public ParameterEditViewModel StandstillWindowViewModel
        {
            get
            {
                return _standstillWindowViewModel ?? (_standstillWindowViewModel = new ParameterEditViewModel() { ShowLabel = false });
            }
        }

        public ParameterEditViewModel StandstillWindowTimeViewModel
        {
            get
            {
                return _standstillWindowTimeViewModel ?? (_standstillWindowTimeViewModel = new ParameterEditViewModel() { ShowLabel = false });
            }
        }

        public ParameterEditViewModel StandstillWindowTimeoutViewModel
        {
            get
            {
                return _standstillWindowTimeoutViewModel ?? (_standstillWindowTimeoutViewModel = new ParameterEditViewModel() { ShowLabel = false });
            }
        }

        #endregion // Standstill Window

        #endregion // Properties

        #endregion // Input Parameters

        #region Constructor

        public StartupDeviceControlViewModel(string pageLabel)
            : base(pageLabel)
        {
            // Both constructors register the same help id for this page.
            SetHelpId(0x30, 0x01, 0x07, 0x00);
        }

        public StartupDeviceControlViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            // Unlike the other constructor, this one takes the page label from the theme resource
            // dictionary and passes it to Init, instead of handing a caller-given string to the
            // base.
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelDeviceControlKey]);

            SetHelpId(0x30, 0x01, 0x07, 0x00);
        }

        #endregion // Constructor

        #region Initialize Page

        public override bool Initialize()
        {
            // Returns only the result of binding the stop and fault parameters. Standstill
            // parameters that cannot be found just clear IsStandstillWindowSupported and do not
            // make this fail.
            return ConnectModelsWithParameters();
        }

        private bool ConnectModelsWithParameters()
        {
            // The standstill binding runs regardless of whether this first group succeeded.
            bool success = ConnectStateMachineBehaviourModelsWithParameters();

            ConnectStandstillWindowModelsWithParameters();

            return success;
        }

        #endregion // Initialize Page

        #region Show Page

        /// <summary>
        /// Each call reloads parameter data into the view models bound during Initialize.
        /// </summary>
        public override bool Show()
        {
            return InitModelData();
        }

        private bool InitModelData()
        {
            bool success = InitStateMachineBehaviourModelData();

            // When unsupported, the standstill group is skipped entirely and cannot fail the page.
            // When supported, a false from its loading makes Show fail even if the other models
            // loaded.
            if ((IsStandstillWindowSupported) && !InitStandstillWindowModelData())
            {
                success = false;
            }

            return success;
        }

        #endregion // Show Page

        #region Device Control

        private bool ConnectStateMachineBehaviourModelsWithParameters()
        {
            // Becomes true once at least one parameter is found, so the page counts as initialized
            // even if only some of the eight option and deceleration parameters are found. It
            // stays false when PageViewModel is null or no lookup succeeds.
            bool connectResult = false;

            if (PageViewModel != null)
            {
                // The index and subindex of each parameter come from this table, and
                // SearchParameter yields the entry used to bind the matching view model.
                DcsCanOpenDrive canOpenTable = PageViewModel.DcsCanOpenDrive;

                if (SearchParameter(canOpenTable.QuickStopDeceleration.Index, canOpenTable.QuickStopDeceleration.SubIndex, out ParameterEntryProxy quickStopDecelerationParameter))
                {
                    QuickstopDecelerationViewModel.InitModel(quickStopDecelerationParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.ProfileDeceleration.Index, canOpenTable.ProfileDeceleration.SubIndex, out ParameterEntryProxy profileDecelerationParameter))
                {
                    DecelerationViewModel.InitModel(profileDecelerationParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.ShutdownOptionCode.Index, canOpenTable.ShutdownOptionCode.SubIndex, out ParameterEntryProxy shutdownParameter))
                {
                    ShutdownViewModel.InitModel(shutdownParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.DisableOperationOptionCode.Index, canOpenTable.DisableOperationOptionCode.SubIndex, out ParameterEntryProxy disableParameter))
                {
                    DisableViewModel.InitModel(disableParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.FaultReactionOptionCode.Index, canOpenTable.FaultReactionOptionCode.SubIndex, out ParameterEntryProxy faultReactionParameter))
                {
                    FaultReactionViewModel.InitModel(faultReactionParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.HaltOptionCode.Index, canOpenTable.HaltOptionCode.SubIndex, out ParameterEntryProxy haltParameter))
                {
                    HaltOptionViewModel.InitModel(haltParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.QuickStopOptionCode.Index, canOpenTable.QuickStopOptionCode.SubIndex, out ParameterEntryProxy quickStopParameter))
                {
                    QuickStopOptionViewModel.InitModel(quickStopParameter);
                    connectResult = true;
                }

                if (SearchParameter(canOpenTable.AbortConnectionOptionCode.Index, canOpenTable.AbortConnectionOptionCode.SubIndex, out ParameterEntryProxy faultParameter))
                {
                    AbortConnectionViewModel.InitModel(faultParameter);
                    connectResult = true;
                }


            }

            return connectResult;
        }

        private bool InitStateMachineBehaviourModelData()
        {
            // InitModelData is called before the ||, so short-circuiting never skips a model:
            // every one is loaded, and the result is true if any of them reports success. With
            // done placed first, models after the first success would not load.
            bool done = false;

            if (DecelerationViewModel != null)
            {
                done = DecelerationViewModel.InitModelData() || done;
            }

            if (QuickstopDecelerationViewModel != null)
            {
                done = QuickstopDecelerationViewModel.InitModelData() || done;
            }

            if (QuickStopOptionViewModel != null)
            {
                done = QuickStopOptionViewModel.InitModelData() || done;
            }

            if (ShutdownViewModel != null)
            {
                done = ShutdownViewModel.InitModelData() || done;
            }

            if (DisableViewModel != null)
            {
                done = DisableViewModel.InitModelData() || done;
            }

            if (FaultReactionViewModel != null)
            {
                done = FaultReactionViewModel.InitModelData() || done;
            }

            if (AbortConnectionViewModel != null)
            {
                done = AbortConnectionViewModel.InitModelData() || done;
            }

            if (HaltOptionViewModel != null)
            {
                done = HaltOptionViewModel.InitModelData() || done;
            }

            return done;
        }

        #endregion // Device Control

        #region Standstill Window

        /// <summary>
        /// Binds the Elvetra standstill parameters. A failed lookup here does not stop the later
        /// lookups, so parameters that were found are still bound.
        /// </summary>
        private void ConnectStandstillWindowModelsWithParameters()
        {
            if (PageViewModel != null)
            {
                DcsElvetraDrive elvetraTable = PageViewModel.DcsElvetraDrive;
                // Assumed supported, then cleared by any of the three lookups that fails.
                IsStandstillWindowSupported = true;

                if (SearchParameter(elvetraTable.StandstillWindow.Index, elvetraTable.StandstillWindow.SubIndex, out ParameterEntryProxy standstillWindowParameter))
                {
                    StandstillWindowViewModel.InitModel(standstillWindowParameter);
                }
                else
                {
                    IsStandstillWindowSupported = false;
                }

                if (SearchParameter(elvetraTable.StandstillWindowTime.Index, elvetraTable.StandstillWindowTime.SubIndex, out ParameterEntryProxy standstillWindowTimeParameter))
                {
                    StandstillWindowTimeViewModel.InitModel(standstillWindowTimeParameter);
                }
                else
                {
                    IsStandstillWindowSupported = false;
                }

                if (SearchParameter(elvetraTable.StandstillWindowTimeout.Index, elvetraTable.StandstillWindowTimeout.SubIndex, out ParameterEntryProxy standstillWindowTimeoutParameter))
                {
                    StandstillWindowTimeoutViewModel.InitModel(standstillWindowTimeoutParameter);
                }
                else
                {
                    IsStandstillWindowSupported = false;
                }
            }
        }

        private bool InitStandstillWindowModelData()
        {
            // True if any of the three loads succeeds.
            bool done = false;

            if (StandstillWindowViewModel != null)
            {
                if (StandstillWindowViewModel.InitModelData())
                {
                    // After loading, the window's maximum is lowered by one when its current value
                    // is below the maximum, keeping the deactivation marker out of user input. The
                    // window time below has no such marker and keeps its full range.
                    DecrementMaxValue(StandstillWindowViewModel);
                    done = true;
                }
            }

            if (StandstillWindowTimeViewModel != null)
            {
                if (StandstillWindowTimeViewModel.InitModelData())
                {
                    done = true;
                }
            }

            if (StandstillWindowTimeoutViewModel != null)
            {
                if (StandstillWindowTimeoutViewModel.InitModelData())
                {
                    DecrementMaxValue(StandstillWindowTimeoutViewModel);
                    done = true;
                }
            }

            return done;
        }

        /// <summary>
        /// Undoes DecrementMaxValue by setting the edit limit back to the parameter's range
        /// maximum. If the range cannot be read, the limit is left as it is.
        /// </summary>
        private void ResetMaxValue(ParameterEditViewModel editViewModel)
        {
            if (editViewModel != null)
            {
                IParameterModel parameter = editViewModel.Model;
                if (parameter != null)
                {
                    long min = 0;
                    long max = 0;

                    if (parameter.GetRange(ref min, ref max))
                    {
                        editViewModel.IntValueMax = max;
                    }
                }
            }
        }

        /// <summary>
        /// Lowers the editable maximum to max - 1 only when the current value is below max. For
        /// example, range 0..1000 with value 200 gives IntValueMax 999, while a value of 1000
        /// (inactive) leaves the limit unchanged. Nothing changes if the value or range cannot be
        /// read.
        /// </summary>
        private void DecrementMaxValue(ParameterEditViewModel editViewModel)
        {
            if (editViewModel != null)
            {
                IParameterModel parameter = editViewModel.Model;
                if (parameter != null)
                {
                    long value = 0;
                    string unit = "";
                    long min = 0;
                    long max = 0;

                    if (parameter.GetValue(ref value, ref unit))
                    {
                        if (parameter.GetRange(ref min, ref max))
                        {
                            if (value < max)
                            {
                                editViewModel.IntValueMax = max - 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The window counts as active whenever its value differs from the range maximum: with
        /// range 0..500, value 500 means inactive and 499 means active. The result is also false
        /// when the view model, model, range or value is unavailable.
        /// </summary>
        private bool IsStandstillWindowActivated()
        {
            bool active = false;

            if (_standstillWindowViewModel != null)
            {
                IParameterModel parameter = _standstillWindowViewModel.Model;
                if (parameter != null)
                {
                    ulong min = 0;
                    ulong max = 0;
                    ulong value = 0;
                    string unit = "";

                    if (parameter.GetRange(ref min, ref max))
                    {
                        if (parameter.GetValue(ref value, ref unit))
                        {
                            active = !(value == max);
                        }
                    }
                }
            }

            return active;
        }

        /// <summary>
        /// Deactivation writes the range maximum, which is the marker IsStandstillWindowActivated
        /// tests for. The edit limit is restored first so that it again covers that value.
        /// </summary>
        private void DeactivateStandstillWindow()
        {
            if (_standstillWindowViewModel != null)
            {
                IParameterModel parameter = _standstillWindowViewModel.Model;
                if (parameter != null)
                {
                    ulong min = 0;
                    ulong max = 0;

                    if (parameter.GetRange(ref min, ref max))
                    {
                        ResetMaxValue(_standstillWindowViewModel);
                        parameter.SetValue(max);
                    }
                }
            }
        }

        /// <summary>
        /// Activation writes the parameter's default value and then lowers the edit limit. If the
        /// default equals the range maximum, DecrementMaxValue leaves the limit alone and the
        /// window still reads as inactive.
        /// </summary>
        private void ActivateStandstillWindow()
        {
            if (_standstillWindowViewModel != null)
            {
                IParameterModel parameter = _standstillWindowViewModel.Model;
                if (parameter != null)
                {
                    ulong value = 0;
                    string unit = "";

                    if (parameter.GetDefaultValue(ref value, ref unit))
                    {
                        parameter.SetValue(value);
                        DecrementMaxValue(_standstillWindowViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Same max-means-off rule as IsStandstillWindowActivated, applied to the timeout
        /// parameter.
        /// </summary>
        private bool IsStandstillWindowTimeoutActivated()
        {
            bool active = false;

            if (_standstillWindowTimeoutViewModel != null)
            {
                IParameterModel parameter = _standstillWindowTimeoutViewModel.Model;
                if (parameter != null)
                {
                    ulong min = 0;
                    ulong max = 0;
                    ulong value = 0;
                    string unit = "";

                    if (parameter.GetRange(ref min, ref max))
                    {
                        if (parameter.GetValue(ref value, ref unit))
                        {
                            active = !(value == max);
                        }
                    }
                }
            }

            return active;
        }

        /// <summary>
        /// Mirrors DeactivateStandstillWindow for the timeout: the limit is restored, then the
        /// maximum is written.
        /// </summary>
        private void DeactivateStandstillWindowTimeout()
        {
            if (_standstillWindowTimeoutViewModel != null)
            {
                IParameterModel parameter = _standstillWindowTimeoutViewModel.Model;
                if (parameter != null)
                {
                    ulong min = 0;
                    ulong max = 0;

                    if (parameter.GetRange(ref min, ref max))
                    {
                        ResetMaxValue(_standstillWindowTimeoutViewModel);
                        parameter.SetValue(max);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ActivateStandstillWindow for the timeout. Nothing is written if no default value
        /// can be read, so the timeout keeps its previous state.
        /// </summary>
        private void ActivateStandstillWindowTimeout()
        {
            if (_standstillWindowTimeoutViewModel != null)
            {
                IParameterModel parameter = _standstillWindowTimeoutViewModel.Model;
                if (parameter != null)
                {
                    ulong value = 0;
                    string unit = "";

                    if (parameter.GetDefaultValue(ref value, ref unit))
                    {
                        parameter.SetValue(value);
                        DecrementMaxValue(_standstillWindowTimeoutViewModel);
                    }
                }
            }
        }

        #endregion // Standstill Window
    }
}
