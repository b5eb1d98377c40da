/*
 * Binds the startup wizard's analog incremental encoder page to drive parameters: mounting
 * position, periods per turn, interpolation bits, encoder type and direction polarity. The
 * constructor runs Init. Init finds each parameter entry in the parent's ParameterDictionary,
 * using the index and sub-index from the parent's DcsElvetraDrive, picks a named struct variable
 * from that entry and passes it to a lazily created editor view model through InitModel.
 * InitialShow then calls InitModelData on the editors. Direction is kept as two opposite flags,
 * read from the polarity variable and written back by the two checked commands.
 */
using System;
using System.Linq;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.Models;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using System.Windows.Input;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    /// <summary>
    /// Page view model for one analog incremental encoder sensor. Its editor properties are created
    /// on first access, so they are never null once read.
    /// </summary>
    public class AnalogIncrementalEncoderViewModel : SensorViewModelBase
    {
        #region Attributes
        /// <summary>
        /// Supplies the parameter dictionary, drive definition and connector for every lookup. When
        /// it is null, each Init step returns false and nothing is bound.
        /// </summary>
        readonly SensorSelectionItem _parent;
        
        ParameterEditViewModel _numberOfPulsesViewModel;

        ParameterEditViewModel _interpolationBitsViewModel;

        ParameterComboViewModel _mountingPositionViewModel;

        ParameterEntryProxy _controlStructureParameterEntry;

        /// <summary>
        /// Encoder type parameter entry. InitEncoderTypeVariable looks it up once, and then
        /// InitDirection and InitType reuse it to read different members.
        /// </summary>
        ParameterEntryProxy _incrementalEncoderType;

        /// <summary>
        /// This and _interpolationBitsModel come from the same resolution parameter entry, as its
        /// periods-per-turn and interpolation-bits members.
        /// </summary>
        ParameterStructVariableProxy _numberOfPulsesModel;

        ParameterStructVariableProxy _interpolationBitsModel;

        /// <summary>
        /// Polarity member of the encoder type entry. While it is null, GetDirection and
        /// SetDirection do nothing.
        /// </summary>
        ParameterStructVariableProxy _encoderPolarityVariable;

        ParameterStructVariableProxy _encoderTypeIndex;

        ParameterComboViewModel _typeViewModel;

        /// <summary>
        /// GetDirection and both command handlers keep this opposite to _isInvertedDirection, but
        /// both flags start false until a polarity value is read.
        /// </summary>
        bool _isDravovanDirection;

        bool _isInvertedDirection;

        ICommand _dravovanDirectionChecked;

        ICommand _invertedDirectionChecked;
        #endregion

        #region Constructor
        /// <summary>
        /// Init must run before InitialShow, because InitialShow loads data into the editors that
        /// Init has bound. The boolean that Init returns is not kept here.
        /// </summary>
        public AnalogIncrementalEncoderViewModel(SensorSelectionItem parent)
        {
            _parent = parent;
            // Reading the property creates the editor, so the spinner flag is set before Init
            // binds it.
            this.NumberOfPulsesViewModel.IsSpinnerVisible = false;
            this.Init();
            InitialShow();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Raises the change notification only when the value really changes, so each paired
        /// assignment in the handlers notifies at most once.
        /// </summary>
        public bool IsDravovanDirection
        {
            get
            {
                return _isDravovanDirection;
            }
            set
            {
                if (_isDravovanDirection != value)
                {
                    _isDravovanDirection = value;
                    this.OnPropertyChanged("IsDravovanDirection");
                }
            }
        }

        public bool IsInvertedDirection
        {
            get
            {
                return _isInvertedDirection;
            }
            set
            {
                if (_isInvertedDirection != value)
                {
                    _isInvertedDirection = value;
                    this.OnPropertyChanged("IsInvertedDirection");
                }
            }
        }

        /// <summary>
        /// Created on first read and cached. Its can-execute delegate always returns true, so the
        /// command is always enabled.
        /// </summary>
        public ICommand DravovanDirectionChecked
        {
            get
            {
                if (_dravovanDirectionChecked == null)
                {
                    _dravovanDirectionChecked = new DelegateCommand(this.OnDravovanDirectionChecked,
                                            () =>
                                            {
                                                return true;
                                            });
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
                    _invertedDirectionChecked = new DelegateCommand(this.OnInvertedDirectionChecked,
                                            () =>
                                            {
                                                return true;
                                            });
                }
                return _invertedDirectionChecked;
            }
        }        

        /// <summary>
        /// Created on first read with its label hidden. The getter never returns null, so later
        /// null checks on it always pass.
        /// </summary>
        public ParameterEditViewModel InterpolationBitsViewModel
        {
            get
            {
                if (_interpolationBitsViewModel == null)
                {
                   _interpolationBitsViewModel = new ParameterEditViewModel();
                    _interpolationBitsViewModel.ShowLabel = false;
                }
                return _interpolationBitsViewModel;
            }            
        }

        public ParameterEditViewModel NumberOfPulsesViewModel
        {
            get
            {
                if (_numberOfPulsesViewModel == null)
                {
                    _numberOfPulsesViewModel = new ParameterEditViewModel();
                     _numberOfPulsesViewModel.ShowLabel = false;
                }
                return _numberOfPulsesViewModel;
            }            
        }

        public ParameterComboViewModel MountingPositionViewModel
        {
            get
            {
                if (_mountingPositionViewModel == null)
                {
                    _mountingPositionViewModel = new ParameterComboViewModel();
                    _mountingPositionViewModel.ShowLabel = false;
                }
                return _mountingPositionViewModel;
            }
        }

        public ParameterComboViewModel TypeViewModel
        {
            get
            {
                if (_typeViewModel == null)
                {
                    _typeViewModel = new ParameterComboViewModel();
                    _typeViewModel.ShowLabel = false;
                }
                return _typeViewModel;
            }            
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loading runs in a different order from Init. Type and interpolation bits load
        /// unconditionally, and the type result is overwritten, so only the interpolation bits
        /// result gates the rest. For example, if type loading fails but interpolation bits
        /// succeed, number of pulses and mounting position still load; if interpolation bits fail,
        /// neither of those two is tried.
        /// </summary>
        private void InitialShow()
        {
            bool _status = false;

            if (this.TypeViewModel != null)
            {
                _status = this.TypeViewModel.InitModelData();
            }

            if (this.InterpolationBitsViewModel != null)
            {
                _status = this.InterpolationBitsViewModel.InitModelData();
            }

            if (_status && this.NumberOfPulsesViewModel != null)
            {
                _status = this.NumberOfPulsesViewModel.InitModelData();
            }

            if (_status && this.MountingPositionViewModel != null)
            {
                _status = this.MountingPositionViewModel.InitModelData();
            }
        }

        /// <summary>
        /// Needs the parent's Connector as well as the control structure parameter. The member name
        /// ends with the connector index, so connector index 2 selects
        /// "SControlStructureBits_DispoSensor2". Returns false if the parent, entry, connector or
        /// member is missing, or if InitModel fails.
        /// </summary>
        private bool InitMountingPosition()
        {
            bool _status = false;

            if (_parent != null)
            {
                CommonNetLib.CommunicationModel.Definitions.DcsElvetraDrive _dcsDrive = _parent.DcsElvetraDrive;
                ParameterDictionaryProxy _pd = _parent.ParameterDictionary;

                _controlStructureParameterEntry = _pd.SearchParameter(_dcsDrive.ControlStructure.Index, _dcsDrive.ControlStructure.SubIndex);
                if (_controlStructureParameterEntry != null && _parent.Connector != null)
                {
                    ParameterStructVariableProxy _variable = _controlStructureParameterEntry.GetStructVariable(string.Format("SControlStructureBits_DispoSensor{0}", _parent.Connector.Index));
                    if (_variable != null)
                    {
                        _status = this.MountingPositionViewModel.InitModel(_variable);
                    }
                }
            }
            return _status;
        }

        /// <summary>
        /// Looks up the resolution parameter and binds its periods-per-turn member.
        /// InitInterpolationBits repeats the same lookup for another member of that entry.
        /// </summary>
        private bool InitNumberOfPulses()
        {
            bool _status = false;

            if (_parent != null)
            {
                ParameterDictionaryProxy _pd = _parent.ParameterDictionary;
                CommonNetLib.CommunicationModel.Definitions.DcsElvetraDrive _dcsDrive = _parent.DcsElvetraDrive;

                ParameterEntryProxy _parameterEntry = _pd.SearchParameter(_dcsDrive.AnalogIncrementalEncoderResolution.Index, _dcsDrive.AnalogIncrementalEncoderResolution.SubIndex);
                if (_parameterEntry != null)
                {
                    _numberOfPulsesModel = _parameterEntry.GetStructVariable("SAnalogIncEncoderResolution_PeriodsPerTurn");

                    if (_numberOfPulsesModel != null)
                    {
                        _status = this.NumberOfPulsesViewModel.InitModel(_numberOfPulsesModel);
                    }
                }
            }
            return _status;
        }

        private bool InitInterpolationBits()
        {
            bool _status = false;

            if (_parent != null)
            {
                ParameterDictionaryProxy _pd = _parent.ParameterDictionary;
                CommonNetLib.CommunicationModel.Definitions.DcsElvetraDrive _dcsDrive = _parent.DcsElvetraDrive;

                ParameterEntryProxy _parameterEntry = _pd.SearchParameter(_dcsDrive.AnalogIncrementalEncoderResolution.Index, _dcsDrive.AnalogIncrementalEncoderResolution.SubIndex);
                if (_parameterEntry != null)
                {
                    _interpolationBitsModel = _parameterEntry.GetStructVariable("SAnalogIncEncoderResolution_NumberOfIpoBits");

                    if (_interpolationBitsModel != null)
                    {
                        _status = this.InterpolationBitsViewModel.InitModel(_interpolationBitsModel);
                    }
                }
            }
            return _status;
        }

        /// <summary>
        /// The returned status reflects only the encoder type lookup. If the entry exists but has
        /// no polarity member, this still returns true and the direction flags keep their current
        /// values.
        /// </summary>
        private bool InitDirection()
        {
            bool _status = InitEncoderTypeVariable();

            if (_status)
            {
                if (_incrementalEncoderType != null)
                {
                    _encoderPolarityVariable = _incrementalEncoderType.GetStructVariable("SAnalogIncEncoderType_Polarity");

                    GetDirection();
                }
            }
            return _status;
        }

        /// <summary>
        /// Caches the entry in _incrementalEncoderType, so a second call, as from InitType after
        /// InitDirection, returns true without searching again. Returns false only when the parent
        /// is null or the search finds nothing.
        /// </summary>
        private bool InitEncoderTypeVariable()
        {
            bool _status = false;

            if (_parent != null)
            {
                ParameterDictionaryProxy _pd = _parent.ParameterDictionary;
                CommonNetLib.CommunicationModel.Definitions.DcsElvetraDrive _dcsDrive = _parent.DcsElvetraDrive;

                if(_incrementalEncoderType == null)
                {
                    _incrementalEncoderType = _pd.SearchParameter(_dcsDrive.AnalogIncrementalEncoderType.Index, _dcsDrive.AnalogIncrementalEncoderType.SubIndex);

                    _status = (_incrementalEncoderType != null);
                }
                else
                {
                    _status = true;
                }
            }
            return _status;
        }

        /// <summary>
        /// When the entry exists but lacks the type index member, the status stays the lookup
        /// result (true) and TypeViewModel remains unbound. Otherwise the InitModel result is
        /// returned.
        /// </summary>
        private bool InitType()
        {
            bool _status = InitEncoderTypeVariable();

            if (_incrementalEncoderType != null)
            {
                _encoderTypeIndex = _incrementalEncoderType.GetStructVariable("SAnalogIncEncoderType_Index");

                if (_encoderTypeIndex != null)
                {
                    _status = TypeViewModel.InitModel(_encoderTypeIndex);
                }
            }
            return _status;
        }

        /// <summary>
        /// Runs the steps in this order: mounting position, number of pulses, interpolation bits,
        /// direction, type. It skips every step after the first one that returns false. For
        /// example, a missing connector makes InitMountingPosition fail, so no other editor is
        /// bound and the direction flags are not read.
        /// </summary>
        public bool Init()
        {
            bool _status = InitMountingPosition();

            if(_status)
            {
                _status = InitNumberOfPulses();
            }

            if (_status)
            {
                _status = InitInterpolationBits();
            }

            if(_status)
            {
                _status = InitDirection();
            }

            if (_status)
            {
                _status = InitType();
            }

            return _status;
        }

        /// <summary>
        /// Reads the polarity as a long. GetValue needs the unit string, but this method does not
        /// use it.
        /// </summary>
        private void GetDirection()
        {
            if(_encoderPolarityVariable != null)
            {
                long _value = 0;
                string unit = string.Empty;

                // If the read fails, both flags keep their previous values.
                if (_encoderPolarityVariable.GetValue<long>(ref _value, ref unit))
                {
                    // A polarity of 1 means inverted. Any other value, including 0, means
                    // Dravovan. The two flags are always set opposite to each other.
                    IsDravovanDirection = !(_value == 1);
                    IsInvertedDirection = !IsDravovanDirection;
                }                
            }
        }

        /// <summary>
        /// Called only from the two command handlers after they have updated the flags, so it
        /// writes the newly selected direction.
        /// </summary>
        private void SetDirection()
        {
            if(_encoderPolarityVariable != null)
            {
                // This writes 0 for Dravovan and 1 for inverted, matching what GetDirection reads.
                // Nothing is written if the polarity variable was not found.
                _encoderPolarityVariable.SetValue<long>(this.IsDravovanDirection ? 0 : 1);
            }
        }

        /// <summary>
        /// Both flags change before SetDirection, because it derives the written value from
        /// IsDravovanDirection. The other flag is cleared first, so the two are never both true in
        /// between.
        /// </summary>
        private void OnDravovanDirectionChecked()
        {
            this.IsInvertedDirection = false;
            this.IsDravovanDirection = true;

            SetDirection();
        }

        private void OnInvertedDirectionChecked()
        {
            // This mirrors OnDravovanDirectionChecked: clear the other flag, set this one, then
            // write the polarity.
            this.IsDravovanDirection = false;
            this.IsInvertedDirection = true;

            SetDirection();
        }
        #endregion
    }
}
