/*
 * Shows the polarity setting of one digital input and a message that depends on the drive's touch
 * probe function parameter. The constructor binds the polarity combo to the input's polarity
 * parameter. It then looks up the touch probe function entry by index and subindex, through the
 * parameter dictionary and drive taken from the parent view model, and subscribes to that entry's
 * Source and State struct variables. Any change to either variable re-runs UpdateMessage, which
 * sets IsWarning from State and IsMessageVisible from Source. Release detaches those handlers,
 * after which the message no longer follows the drive.
 */
using System;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class DigitalInputTouchProbeViewModel : ViewModelBase
    {
        #region Private fields --------------------------------------------------

        /// <summary>
        /// Parent that supplies ParameterDictionary and DcsCanOpenDrive; when it is null, both
        /// properties return null and no touch probe lookup takes place.
        /// </summary>
        readonly StartupDigitalInputsViewModel _startupDigitalInputsViewModel;
        readonly DigitalInputSelectionItem _digitalInputItem;

        /// <summary>
        /// Created lazily by the PolarityViewModel getter; Release sets it to null, but a later
        /// read of the property creates a fresh, unbound combo.
        /// </summary>
        ParameterComboViewModel _polarityViewModel;

        /// <summary>
        /// Both struct variables are set only when the touch probe function entry was found; while
        /// either is null, UpdateMessage hides the message.
        /// </summary>
        ParameterStructVariableProxy _touchProbeSource;
        ParameterStructVariableProxy _touchProbeState;

        bool _isMessageVisible;
        bool _isWarning;

        #endregion private fields

        #region Konstruktoren ---------------------------------------------------

        public DigitalInputTouchProbeViewModel(StartupDigitalInputsViewModel startupDigitalInputsViewModel,
                                               DigitalInputSelectionItem digitalInputItem)
        {
            _startupDigitalInputsViewModel = startupDigitalInputsViewModel;
            _digitalInputItem = digitalInputItem;

            Initialize();
            Show();
        }

        #endregion konstruktoren

        #region Properties --------------------------------------------------

        /// <summary>
        /// Read through the parent on each access instead of being cached, so it always reflects
        /// the parent's current dictionary.
        /// </summary>
        ParameterDictionaryProxy ParameterDictionary
        {
            get
            {
                ParameterDictionaryProxy parameterDictionary  = null;

                if (_startupDigitalInputsViewModel != null)
                    parameterDictionary  = _startupDigitalInputsViewModel.ParameterDictionary;

                return parameterDictionary;
            }
        }

        DcsCanOpenDrive DcsCanOpenDrive
        {
            get
            {
                DcsCanOpenDrive dcsCanOpenDrive = null;

                if (_startupDigitalInputsViewModel != null)
                    dcsCanOpenDrive = _startupDigitalInputsViewModel.DcsCanOpenDrive;

                return dcsCanOpenDrive;
            }
        }

        public ParameterComboViewModel PolarityViewModel
        {
            get
            {
                if (_polarityViewModel == null)
                {
                    // Assigned through the private setter so that PropertyChanged is raised for
                    // the new instance.
                    PolarityViewModel = new ParameterComboViewModel { ShowLabel = false };
                }

                return _polarityViewModel;
            }
            private set
            {
                if (_polarityViewModel != value)
                {
                    _polarityViewModel = value;
                    OnPropertyChanged("PolarityViewModel");
                }
            }
        }

        public bool IsMessageVisible
        {
            get { return _isMessageVisible; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged, unlike
            // the PolarityViewModel setter.
            set
            {
                _isMessageVisible = value;
                OnPropertyChanged("IsMessageVisible");
            }
        }

        public bool IsWarning
        {
            get { return _isWarning; }
            set
            {
                _isWarning = value;
                OnPropertyChanged("IsWarning");
            }
        }

        #endregion Properties

        #region Methoden --------------------------------------------------------

        /// <summary>
        /// The touch probe variables are bound before UpdateMessage runs, so the first message
        /// reflects their current values without waiting for a Changed event.
        /// </summary>
        void Initialize()
        {
            InitPolarityViewModel();
            InitTouchProbeFunction();
            UpdateMessage();
        }

        public void Release()
        {
            ReleasePolarityViewModel();
            // The Changed handlers are detached from the struct variables and the references
            // dropped here.
            ReleaseTouchProbeFunction();
        }

        /// <summary>
        /// The null checks let this run after a failed lookup or a second time without error.
        /// </summary>
        void ReleaseTouchProbeFunction()
        {
            if (_touchProbeSource != null)
                _touchProbeSource.Changed -= OnSourceChanged;
            if (_touchProbeState != null)
                _touchProbeState.Changed -= OnStateChanged;
            _touchProbeSource = null;
            _touchProbeState = null;
        }

        void ReleasePolarityViewModel()
        {
            _polarityViewModel = null;
        }

        void InitTouchProbeFunction()
        {
            ParameterEntryProxy touchProbeFunction;

            // The && chain short-circuits, so SearchParameter runs only when both the drive and
            // the dictionary are available; otherwise the struct variables stay null.
            if ((DcsCanOpenDrive != null) &&
                (ParameterDictionary != null) &&
                (SearchParameter(DcsCanOpenDrive.TouchProbeFunction.Index, DcsCanOpenDrive.TouchProbeFunction.SubIndex, out touchProbeFunction)))
            {
                InitTouchProbeSource(touchProbeFunction);
                InitTouchProbeState(touchProbeFunction);
            }
        }

        void InitTouchProbeState(ParameterEntryProxy touchProbeFunction)
        {
            if (touchProbeFunction != null)
            {
                // From here on, every change to the State member calls UpdateMessage.
                _touchProbeState = touchProbeFunction.GetStructVariable("STouchProbeFunctionType_State");
                _touchProbeState.Changed += OnStateChanged;
            }
        }

        void InitTouchProbeSource(ParameterEntryProxy touchProbeFunction)
        {
            if (touchProbeFunction != null)
            {
                _touchProbeSource = touchProbeFunction.GetStructVariable("STouchProbeFunctionType_Source");
                _touchProbeSource.Changed += OnSourceChanged;
            }
        }

        /// <summary>
        /// With a null item the combo is never bound to a parameter, though reading
        /// PolarityViewModel still creates it.
        /// </summary>
        void InitPolarityViewModel()
        {
            if (_digitalInputItem != null)
            {
                DigitalInputProxy digitalInput = _digitalInputItem.DigitalInput;

                if (digitalInput.PolarityParameter != null)
                    PolarityViewModel.InitModel(digitalInput.PolarityParameter);
            }
        }

        /// <summary>
        /// Runs after Initialize, so the combo loads its data only once it has been bound to the
        /// polarity parameter.
        /// </summary>
        void Show()
        {
            InitModelData();
            UpdateMessage();
        }

        void InitModelData()
        {
            InitPolarityModelData();
        }

        void InitPolarityModelData()
        {
            // Reading the property creates the combo if needed, so InitModelData runs even when no
            // polarity parameter was bound.
            if (PolarityViewModel != null)
                PolarityViewModel.InitModelData();
        }

        /// <summary>
        /// Example: State 3 and Source 1 give IsWarning true and a visible message; State 0 and
        /// Source 0 give no warning and a hidden message. If State cannot be read, IsWarning keeps
        /// its previous value and the message is hidden.
        /// </summary>
        private void UpdateMessage()
        {
            if ((_touchProbeState != null) &&
                (_touchProbeSource != null))
            {
                long state = 0;
                long source = 0;
                // GetValue fills in the unit, which is not shown to the user.
                string unit = "";

                if (_touchProbeState.GetValue(ref state, ref unit))
                {
                    // Any nonzero State value counts as a warning, whatever its value.
                    IsWarning = state != 0;

                    if (_touchProbeSource.GetValue(ref source, ref unit))
                    {
                        // The raw long is cast to ESource; values outside 0 to 2 fall to default
                        // and hide the message.
                        switch ((ESource)source)
                        {
                            case ESource.DigitalInput:
                            case ESource.DefinedByParameter:
                                IsMessageVisible = false;
                                break;

                            case ESource.MainSensorIndex:
                                IsMessageVisible = true;
                                break;

                            default:
                                IsMessageVisible = false;
                                break;
                        }
                    }
                    else
                    {
                        IsMessageVisible = false;
                    }
                }
                else
                {
                    IsMessageVisible = false;
                }
            }
            else
            {
                IsMessageVisible = false;
            }
        }

        /// <summary>
        /// The out parameter is assigned on every path: the found entry, or null when the
        /// dictionary is missing; the result is true only for a non-null entry.
        /// </summary>
        bool SearchParameter(UInt16 index, byte subIndex, out ParameterEntryProxy parameterEntry)
        {
            bool parameterFound = false;

            if (ParameterDictionary != null)
            {
                parameterEntry = ParameterDictionary.SearchParameter(index, subIndex);

                if (parameterEntry != null)
                    parameterFound = true;
            }
            else
            {
                parameterEntry = null;
            }

            return parameterFound;
        }

        #endregion Methoden

        #region EventHandler ----------------------------------------------------

        /// <summary>
        /// Both handlers recompute from both variables, because the message depends on State and
        /// Source together.
        /// </summary>
        void OnSourceChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            UpdateMessage();
        }

        void OnStateChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            UpdateMessage();
        }

        #endregion EventHandler

        #region Nested types ----------------------------------------------------

        /// <summary>
        /// The members match the raw Source numbers read in UpdateMessage; only MainSensorIndex
        /// makes the message visible.
        /// </summary>
        enum ESource
        {
            DigitalInput = 0,
            MainSensorIndex = 1,
            DefinedByParameter = 2,
        }

        #endregion Nested types
    }
}
