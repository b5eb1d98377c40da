/*
 * Binds motor parameters from the drive's parameter dictionary to the page's combo and edit
 * controls, and keeps other parts of the wizard in line with the selected motor type. Initialize
 * must run before Show: it looks up each parameter entry, hooks the change handlers and caches the
 * page's connectors. Show reloads every control's value and validates the torque constant's range,
 * which sets the page state and the wizard's Finish button. A motor type change shows or hides the
 * commutation page and sets the sensor functionality of connector 3. Torque constant or nominal
 * current changes recompute rated torque, and Hide adjusts the commutation-sensor selection before
 * leaving the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CommonNetLib.Common;
using CommonNetLib.Communication.Definitions;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Wizard page for motor data with two constructors: one takes only a tree label and leaves the
    /// wizard and commutation references null, and one is embedded in a wizard with a parent page
    /// and a commutation page to show or hide.
    /// </summary>
    public class StartupMotorViewModel : StartupWizardPageViewModelBase
    {
        #region fields

        /// <summary>
        /// Null when built with the label-only constructor, so every use is guarded and commutation
        /// visibility is then never changed.
        /// </summary>
        private readonly StartupCommutationViewModel _commutationViewModel;
        /// <summary>
        /// Null with the label-only constructor; ValidateWizardPageState then updates the page
        /// state but leaves the Finish button alone.
        /// </summary>
        private readonly WizardViewModelBase _wizardViewModel;

        private ParameterComboViewModel _motorTypeViewModel;
        private TorqueConstantViewModel _torqueConstantViewModel;
        private ParameterEditViewModel _thermalTimeConstantWindingViewModel;
        private ParameterEditViewModel _numberofPolePairsViewModel;
        private ParameterEditViewModel _maxPermissibleSpeedViewModel;
        private ParameterEditViewModel _nominalCurrentViewModel;
        private ParameterEditViewModel _maxOutputCurrentLimitViewModel;

        /// <summary>
        /// Starts false and changes only through CheckMotorType, which sets it for the DC and EC
        /// motor ids and leaves it unchanged for any other id.
        /// </summary>
        private bool _isEcMotorType;

        /// <summary>
        /// Filled in Initialize from the page's connector list and searched by
        /// SetSensorFunctionality; while null, that method writes nothing and returns false.
        /// </summary>
        private IEnumerable<ConnectorProxy> _connectors;

        /// <summary>
        /// Parameter entries are filled through the out arguments of SearchParameter in
        /// ConnectModelsWithParameters and kept so their Changed events can be hooked and their
        /// values read when rated torque is recomputed.
        /// </summary>
        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _motorTypeParameterEntry;

        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _torqueConstantParameterEntry;

        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _thermalTimeConstantWindingParameterEntry;

        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _numberofPolePairsParameterEntry;

        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _maxPermissibleSpeedParameterEntry;

        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _nominalCurrentParameterEntry;

        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy
            _maxOutputCurrentLimitParameterEntry;

        /// <summary>
        /// Has no control on the page; it is only searched so CalculateRatedTorque can read and
        /// overwrite it.
        /// </summary>
        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy 
            _ratedTorqueParameterEntry;

        #endregion // fields

        #region construction and destruction

        /// <summary>
        /// Label-only variant; both wizard references stay null, so Finish toggling and commutation
        /// visibility are skipped.
        /// </summary>
        public StartupMotorViewModel(string treePageLabel): base(treePageLabel)
        {
            // The page title comes from the localized motor label in the shared resource
            // dictionary, looked up before the controls are configured.
            base.Init(ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelMotorKey] as string);

            // Initialize controls which are used for wizard page
            this.InitControls();
            // Set context sensitive help
            this.SetHelpId(
                (byte)ParameterSubGroup.DictionaryDeviceParameters,
                (byte)ParameterSetType.OperationSupport,
                (byte)ParameterGroup.PreDefinedConnections,
                0);
        }

        /// <summary>
        /// The page state icon is hidden, and the wizard and commutation page are stored before
        /// Init so later handlers can reach them.
        /// </summary>
        public StartupMotorViewModel(WizardViewModelBase wizardViewModel, WizardPageViewModel parent, 
            StartupCommutationViewModel commutationViewModel) : base(parent)
        {
            // The generic Page state icon is not used for page overview
            this.IsPageStateIconVisible = false;
            // Save parent for navigation purpose
            _wizardViewModel = wizardViewModel;
            // Save commutation page view model for show/hide purpose
            _commutationViewModel = commutationViewModel;
            base.Init(ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelMotorKey] as string);
            // Initialize controls which are used for wizard page
            this.InitControls();
            // Set context sensitive help
            this.SetHelpId(
                (byte)ParameterSubGroup.DictionaryDeviceParameters,
                (byte)ParameterSetType.OperationSupport,
                (byte)ParameterGroup.PreDefinedConnections,
                0);
        }

        #endregion //construction and destruction

        #region properties

        /// <summary>
        /// Each control getter creates its view model on first access, and InitControls touches all
        /// of them in the constructor, so these properties never return null afterwards.
        /// </summary>
        public ParameterComboViewModel MotorTypeViewModel
        {
            get { return _motorTypeViewModel ?? (_motorTypeViewModel = new ParameterComboViewModel()); }
        }

        public TorqueConstantViewModel TorqueConstantViewModel
        {
            get { return _torqueConstantViewModel ?? (_torqueConstantViewModel = new TorqueConstantViewModel()); }
        }

        public ParameterEditViewModel ThermalTimeConstantWindingViewModel
        {
            get { return _thermalTimeConstantWindingViewModel ?? (_thermalTimeConstantWindingViewModel = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel NumberofPolePairsViewModel
        {
            get { return _numberofPolePairsViewModel ?? (_numberofPolePairsViewModel = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel MaxPermissibleSpeedViewModel
        {
            get { return _maxPermissibleSpeedViewModel ?? (_maxPermissibleSpeedViewModel = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel NominalCurrentViewModel
        {
            get { return _nominalCurrentViewModel ?? (_nominalCurrentViewModel = new ParameterEditViewModel()); }
        }

        public ParameterEditViewModel MaxOutputCurrentLimitViewModel
        {
            get { return _maxOutputCurrentLimitViewModel ?? (_maxOutputCurrentLimitViewModel = new ParameterEditViewModel()); }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is the same.
        /// </summary>
        public bool IsEcMotorType
        {
            get { return _isEcMotorType; }

            set
            {
                _isEcMotorType = value;
                OnPropertyChanged("IsEcMotorType");
            }
        }

        #endregion // properties

        #region methods

        /// <summary>
        /// Subscribed in ConnectModelsWithParameters and reacts only to IsInRange changes, so
        /// editing the value re-evaluates the page state as soon as it crosses the range limits.
        /// </summary>
        private void TorqueConstantViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs arg)
        {
            if (arg != null && arg.PropertyName == "IsInRange" && TorqueConstantViewModel != null)
            {
                // show state related to range state
                ValidateWizardPageState();
            }
        }

        /// <summary>
        /// Only the torque constant decides the page state: in range gives Normal and enables
        /// Finish, and out of range gives Error and disables Finish. No other field on the page
        /// affects either.
        /// </summary>
        private void ValidateWizardPageState()
        {
            if (TorqueConstantViewModel != null)
            {
                // check value range
                if (TorqueConstantViewModel.IsInRange)
                {
                    // everything looks good :-) 
                    PageState = WizardPageState.Normal;
                    // enable finish
                    if (_wizardViewModel != null) _wizardViewModel.IsEnabledFinish = true;
                }
                else
                {
                    // show error state
                    PageState = WizardPageState.Error;
                    // disable finish
                    if (_wizardViewModel != null) _wizardViewModel.IsEnabledFinish = false;
                }
            }
        }

        /// <summary>
        /// Changed handler of the nominal current entry; each new value triggers a rated torque
        /// recomputation, and that result is ignored.
        /// </summary>
        private void OnNominalCurrentChanged(object sender,
            GenericEventArgs<IParameterModel> arg)
        {
            // check input parameter
            if (arg.Parameter != null)
            {
                this.CalculateRatedTorque();
            }
        }

        /// <summary>
        /// Method is fired after motor type has been changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnMotorTypeChanged(object sender,
            GenericEventArgs<IParameterModel> args)
        {
            // check input parameter
            if (args.Parameter != null)
            {
                // check motor type and update page
                this.CheckMotorType(args.Parameter);

                #region Hide and show Commutation page

                // The commutation page is visible only for EC motors; for an unrecognized id it
                // follows whatever IsEcMotorType already held.
                if (_commutationViewModel != null)
                {
                    _commutationViewModel.IsVisible = this.IsEcMotorType;
                }

                #endregion // hide and show

                // Runs after the visibility update so connector 3 follows the same motor type
                // decision; its result is ignored.
                this.SetSensorFunctionality();
            }
        }

        // Initialize page view model
        public override bool Initialize()
        {
            // The connectors are cached even when the parameter binding fails, so motor type
            // changes can still update the sensor functionality.
            bool isSuccessful = this.ConnectModelsWithParameters();

            // check connectors for navigation
            if (this.PageViewModel != null &&
                this.PageViewModel.Connectors != null)
            {
                _connectors = this.PageViewModel.Connectors.ConnectorItems;
            }

            return isSuccessful;
        }

        // show page
        public override bool Show()
        {
            // init all view models to display the latest value of controls
            bool isSuccessful = this.MotorTypeViewModel.InitModelData();
            // check other models
            if (isSuccessful)
            {
                // Each InitModelData runs only while every earlier one succeeded; the first
                // failure skips the remaining controls and makes Show return false. The page is
                // validated only after the torque constant has been reloaded, because validation
                // reads its range state.
                isSuccessful &= this.TorqueConstantViewModel.InitModelData();
                if (isSuccessful)
                {
                    this.ValidateWizardPageState();
                }
            }
            if (isSuccessful)
            {
                isSuccessful &= this.ThermalTimeConstantWindingViewModel.InitModelData();
            }
            if (isSuccessful)
            {
                isSuccessful &= this.NumberofPolePairsViewModel.InitModelData();
            }
            if (isSuccessful)
            {
                isSuccessful &= this.MaxPermissibleSpeedViewModel.InitModelData();
            }
            if (isSuccessful)
            {
                isSuccessful &= this.NominalCurrentViewModel.InitModelData();
            }
            if (isSuccessful)
            {
                isSuccessful &= this.MaxOutputCurrentLimitViewModel.InitModelData();
            }

            return isSuccessful;
        }

        // hide page
        public override bool Hide()
        {
            // check parameter dictionary
            if (this.PageViewModel.ParameterDictionary != null)
            {
                // The sensor selection is adjusted when the page is left, and its result is
                // ignored; base.Hide runs in every case.
                this.CheckCommutationSensors();
            }
            // base
            return base.Hide();
        }

        /// <summary>
        /// Brings the commutation-sensor selection in line with the motor type. For an EC motor, a
        /// current value of 0 is replaced by the first non-zero entry of the enum range, for
        /// example range {0, 2, 5} with value 0 writes 2, while any non-zero value is kept. For a
        /// non-EC motor, the first range entry is always written. Returns false when the entry is
        /// missing, unreadable, has an empty range, or an EC motor has no non-zero option.
        /// </summary>
        private bool CheckCommutationSensors()
        {
            bool isSuccessful = false;
            if (this.PageViewModel.ParameterDictionary != null)
            {
                DcsElvetraDrive dcsElvetraDrive = this.PageViewModel.DcsElvetraDrive;
                ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy sensors =
                    this.PageViewModel.ParameterDictionary.SearchParameter(dcsElvetraDrive.CommutationSensors.Index,
                    dcsElvetraDrive.CommutationSensors.SubIndex);
                // Receives the sensor parameter's current value, which is compared against 0 and
                // the range entries.
                long index = 0;
                string unit = string.Empty;
                if (sensors != null && sensors.GetValue<long>(ref index, ref unit))
                {
                    // get enum range
                    var enumRange = new List<long>();
                    // An empty enum range leaves the stored value untouched and the method returns
                    // false.
                    if (sensors.GetEnumRange(ref enumRange) && enumRange.Count > 0)
                    {
                        // check if Ec motor
                        if (this.IsEcMotorType)
                        {
                            // check if current selection is 'None'
                            if (index == 0)
                            {
                                // check valid values
                                foreach (long value in enumRange)
                                {
                                    // first valid value is then taken
                                    if (value != 0)
                                    {
                                        isSuccessful = sensors.SetValue(value);
                                        break; // exit foreach loop
                                    }
                                }
                            }
                            else
                            {
                                // everything OK
                                isSuccessful = true;
                            }
                        }
                        else
                        {
                            // reset sensors (always set to 'none)
                            isSuccessful = sensors.SetValue(enumRange[0]);
                        }
                    }
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Hides the label of every control and the spinner of every edit control; the motor type
        /// combo has only its label hidden. Calling each getter here also creates all control view
        /// models at construction.
        /// </summary>
        private void InitControls()
        {
            this.MotorTypeViewModel.ShowLabel = false;
            this.TorqueConstantViewModel.ShowLabel = false;
            this.TorqueConstantViewModel.IsSpinnerVisible = false;
            this.ThermalTimeConstantWindingViewModel.ShowLabel = false;
            this.ThermalTimeConstantWindingViewModel.IsSpinnerVisible = false;
            this.NumberofPolePairsViewModel.ShowLabel = false;
            this.NumberofPolePairsViewModel.IsSpinnerVisible = false;
            this.MaxPermissibleSpeedViewModel.ShowLabel = false;
            this.MaxPermissibleSpeedViewModel.IsSpinnerVisible = false;
            this.NominalCurrentViewModel.ShowLabel = false;
            this.NominalCurrentViewModel.IsSpinnerVisible = false;
            this.MaxOutputCurrentLimitViewModel.ShowLabel = false;
            this.MaxOutputCurrentLimitViewModel.IsSpinnerVisible = false;
        }

        /// <summary>
        ///  Searches the parameters and connects them with the models.
        /// </summary>
        /// <returns><c>true</c>, if parameters were connected, <c>false</c> otherwise.</returns>
        private bool ConnectModelsWithParameters()
        {
            // Binds the controls in a fixed chain where each step runs only if the previous steps
            // left isSuccessful true. A parameter that is not found skips its step without
            // changing the flag, so its control stays unbound, while an InitModel failure stops
            // all later bindings.
            bool isSuccessful = false;

            // Motor type, maximum speed and rated torque come from the CANopen drive definitions;
            // the other indices and subindices come from the other drive definitions.
            DcsElvetraDrive dcsElvetraDrive = this.PageViewModel.DcsElvetraDrive;
            DcsCanOpenDrive dcsCanOpenDrive = this.PageViewModel.DcsCanOpenDrive;

            // connect with models the parameter values
            if (this.SearchParameter(dcsCanOpenDrive.MotorType.Index, dcsCanOpenDrive.MotorType.SubIndex,
                out _motorTypeParameterEntry))
            {
                // The handler is hooked before the model is initialized, so later motor type
                // changes update the page, the commutation page and the sensor functionality.
                _motorTypeParameterEntry.Changed += this.OnMotorTypeChanged;

                isSuccessful = this.MotorTypeViewModel.InitModel(_motorTypeParameterEntry);
                if (isSuccessful)
                {
                    // check motor type
                    isSuccessful = this.CheckMotorType(_motorTypeParameterEntry);
                    // Set visibility of Commutation
                    if (_commutationViewModel != null)
                    {
                        _commutationViewModel.IsVisible = this.IsEcMotorType;
                    }
                }
            }

            if (isSuccessful && this.SearchParameter(dcsElvetraDrive.MotorTorqueConstant.Index,
                dcsElvetraDrive.MotorTorqueConstant.SubIndex, out _torqueConstantParameterEntry))
            {
                isSuccessful = this.TorqueConstantViewModel.InitModel(_torqueConstantParameterEntry);
                // Two hooks: a value change recomputes rated torque, and a range change on the
                // control re-validates the page.
                _torqueConstantParameterEntry.Changed += this.OnTorqueConstantChanged;
                this.TorqueConstantViewModel.PropertyChanged += this.TorqueConstantViewModelOnPropertyChanged;
            }
            if (isSuccessful && this.SearchParameter(dcsElvetraDrive.ThermalTimeConstantWinding.Index,
                dcsElvetraDrive.ThermalTimeConstantWinding.SubIndex, out _thermalTimeConstantWindingParameterEntry))
            {
                isSuccessful = this.ThermalTimeConstantWindingViewModel.InitModel(
                    _thermalTimeConstantWindingParameterEntry);
            }
            if (isSuccessful && 
                this.SearchParameter(dcsElvetraDrive.PolePairNumber.Index,
                    dcsElvetraDrive.PolePairNumber.SubIndex, out _numberofPolePairsParameterEntry))
            {
                isSuccessful = this.NumberofPolePairsViewModel.InitModel(_numberofPolePairsParameterEntry);
            }
            if (isSuccessful &&
                this.SearchParameter(dcsCanOpenDrive.MaxMotorSpeed.Index,
                    dcsCanOpenDrive.MaxMotorSpeed.SubIndex, out _maxPermissibleSpeedParameterEntry))
            {
                isSuccessful = this.MaxPermissibleSpeedViewModel.InitModel(_maxPermissibleSpeedParameterEntry);
            }
            if (isSuccessful &&
                this.SearchParameter(dcsElvetraDrive.NominalCurrent.Index,
                    dcsElvetraDrive.NominalCurrent.SubIndex, out _nominalCurrentParameterEntry))
            {
                isSuccessful = this.NominalCurrentViewModel.InitModel(_nominalCurrentParameterEntry);
                // Nominal current is the second input to the rated torque calculation, so its
                // changes trigger a recomputation as well.
                _nominalCurrentParameterEntry.Changed += this.OnNominalCurrentChanged;
            }
            if (isSuccessful &&
                this.SearchParameter(dcsElvetraDrive.OutputCurrentLimit.Index,
                    dcsElvetraDrive.OutputCurrentLimit.SubIndex, out _maxOutputCurrentLimitParameterEntry))
            {
                isSuccessful = this.MaxOutputCurrentLimitViewModel.InitModel(_maxOutputCurrentLimitParameterEntry);
            }

            if (this.SearchParameter(dcsCanOpenDrive.RatedTorque.Index, dcsCanOpenDrive.RatedTorque.SubIndex,
                out _ratedTorqueParameterEntry))
            {
                isSuccessful = true;
            }

            return isSuccessful;
        }

        /// <summary>
        /// Recomputes rated torque from the torque constant and nominal current and writes it to
        /// the rated torque entry. All three entries must exist and be readable; the current rated
        /// torque value is read but then overwritten. Returns false if any read fails or the write
        /// fails.
        /// </summary>
        private bool CalculateRatedTorque()
        {
            bool isSuccessful = false;
            long value = 0;
            string unit = string.Empty;

            if (_torqueConstantParameterEntry != null &&
                _torqueConstantParameterEntry.GetValue(ref value, ref unit))
            {
                // nominal current
                long nominalCurrent = 0;
                if (_nominalCurrentParameterEntry != null &&
                    _nominalCurrentParameterEntry.GetValue(ref nominalCurrent, ref unit))
                {
                    // rated torque
                    long ratedTorque = 0;
                    // The product is divided by 1000 in integer arithmetic, so fractions are cut
                    // off: nominal current 2000 with torque constant 50 gives 100000 / 1000 = 100,
                    // and 1500 with 33 gives 49500 / 1000 = 49.
                    if (_ratedTorqueParameterEntry != null &&
                        _ratedTorqueParameterEntry.GetValue(ref ratedTorque, ref unit))
                    {
                        // calculate rated torque
                        ratedTorque = (nominalCurrent * value) / 1000;
                        // set rated torque
                        isSuccessful = _ratedTorqueParameterEntry.SetValue(ratedTorque);
                    }
                }
            }

            return isSuccessful;
        }

        /// <summary>
        /// Changed handler of the torque constant entry; it mirrors OnNominalCurrentChanged so
        /// either input triggers the same recomputation.
        /// </summary>
        private void OnTorqueConstantChanged(object sender,
            GenericEventArgs<IParameterModel> arg)
        {
            // check input parameter
            if (arg.Parameter != null)
            {
                this.CalculateRatedTorque();
            }
        }

        /// <summary>
        /// Looks for the connector with index 3 and writes the second entry of its functionality
        /// enum range for an EC motor and the first entry otherwise; with range {a, b, c}, an EC
        /// motor gets b. Returns false when there are no connectors, no connector 3, or fewer than
        /// two range entries.
        /// </summary>
        private bool SetSensorFunctionality()
        {
            bool isSuccessful = false;
            // check connectors
            if (_connectors != null)
            {
                // loop through all items to find connector index 3
                foreach (ConnectorProxy connector in _connectors)
                {
                    // connector 3 found?
                    if (connector.Index == 3)
                    {
                        // At least two entries are required because an EC motor reads index 1; the
                        // loop stops at the first connector 3 whether the write happens or not.
                        var enumRange = new List<long>();
                        if (!connector.FunctionalitySelectionParameter.GetEnumRange(ref enumRange) ||
                            enumRange.Count <= 1)
                        {
                            // exit loop with failure
                            break;
                        }
                        // set sensor functionality
                        isSuccessful = connector.FunctionalitySelectionParameter.SetValue(
                            enumRange[this.IsEcMotorType ? 1 : 0]);
                        // exit loop 
                        break;
                    }
                }
            }
            return isSuccessful;
        }

        /// <summary>
        /// Reads the raw motor type id and matches it against the DC and EC ids. Returns true only
        /// for those two; any other id or a failed read returns false and leaves IsEcMotorType
        /// unchanged.
        /// </summary>
        private bool CheckMotorType(IParameterModel parameter)
        {
            // check motor type id
            long id = 0;
            bool isSuccessful = false;
            if (parameter != null && parameter.GetRawValue(ref id))
            {
                if (id == (long)EMotorTypeId.DcMotor)
                {
                    // reset Ec motor type
                    this.IsEcMotorType = false;
                    isSuccessful = true;
                }
                else if (id == (long)EMotorTypeId.EcMotor)
                {
                    // set Ec motor type
                    this.IsEcMotorType = true;
                    isSuccessful = true;
                }
            }

            return isSuccessful;
        }

        #endregion // methods
    } // end of class
} // end of namespace
