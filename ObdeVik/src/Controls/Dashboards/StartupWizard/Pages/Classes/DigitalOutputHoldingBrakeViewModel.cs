/*
 * Shows the polarity setting of one digital output together with a holding brake view model. The
 * constructor binds the polarity combo to the output's polarity parameter. It creates a
 * HoldingBrakeViewModel from the parent's parameter dictionary and drive and calls its Initialize.
 * Show then loads the combo data and calls the brake model's Show. Release calls the brake model's
 * Release and drops both references.
 */
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.Controls.Classes.HoldingBrake;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class DigitalOutputHoldingBrakeViewModel : ViewModelBase
    {
        #region Private fields --------------------------------------------------

        /// <summary>
        /// May be null; in that case HoldingBrakeViewModel stays null, and Initialize and Show skip
        /// the brake model.
        /// </summary>
        readonly StartupDigitalOutputsViewModel _startupDigitalOutputsViewModel;

        readonly DigitalOutputSelectionItem _digitalOutputItem;

        ParameterComboViewModel _polarityViewModel;
        HoldingBrakeViewModel _holdingBrakeViewModel;
        #endregion private fields

        #region Konstruktoren ---------------------------------------------------

        public DigitalOutputHoldingBrakeViewModel(StartupDigitalOutputsViewModel startupDigitalOutputsViewModel,
                                                  DigitalOutputSelectionItem digitalOutputItem)
        {
            _startupDigitalOutputsViewModel = startupDigitalOutputsViewModel;
            _digitalOutputItem = digitalOutputItem;

            Initialize();
            Show();
        }

        #endregion konstruktoren

        #region Properties --------------------------------------------------

        public ParameterComboViewModel PolarityViewModel
        {
            get
            {
                if (_polarityViewModel == null)
                {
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

        /// <summary>
        /// Created lazily on first read, and only when the parent exists; the parent's dictionary
        /// and drive are captured at that moment.
        /// </summary>
        public HoldingBrakeViewModel HoldingBrakeViewModel
        {
            get
            {
                if (_holdingBrakeViewModel == null)
                {
                    if (_startupDigitalOutputsViewModel != null)
                    {
                        HoldingBrakeViewModel = new HoldingBrakeViewModel(_startupDigitalOutputsViewModel.ParameterDictionary, _startupDigitalOutputsViewModel.DcsElvetraDrive);
                    }
                }

                return _holdingBrakeViewModel;
            }
            private set
            {
                if (_holdingBrakeViewModel != value)
                {
                    _holdingBrakeViewModel = value;
                    OnPropertyChanged("HoldingBrakeViewModel");
                }
            }
        }
        #endregion Properties

        #region Methoden --------------------------------------------------------

        /// <summary>
        /// The constructor calls this before Show, so the brake model's Initialize always precedes
        /// its Show.
        /// </summary>
        void Initialize()
        {
            InitPolarityViewModel();
            InitHoldingBrakeViewModel();
        }

        /// <summary>
        /// After Release, reading HoldingBrakeViewModel builds a new instance from the parent,
        /// because the getter recreates a null field.
        /// </summary>
        public void Release()
        {
            ReleasePolarityViewModel();
            ReleaseHoldingBrakeViewModel();
        }

        /// <summary>
        /// The null check turns a second Release into a no-op for the brake model.
        /// </summary>
        void ReleaseHoldingBrakeViewModel()
        {
            if (_holdingBrakeViewModel != null)
            {
                _holdingBrakeViewModel.Release();
                _holdingBrakeViewModel = null;
            }
        }

        void ReleasePolarityViewModel()
        {
            _polarityViewModel = null;
        }

        void InitHoldingBrakeViewModel()
        {
            if (HoldingBrakeViewModel != null)
            {
                HoldingBrakeViewModel.Initialize();
            }
        }

        void InitPolarityViewModel()
        {
            if (_digitalOutputItem != null)
            {
                DigitalOutputProxy digitalOutput = _digitalOutputItem.DigitalOutput;

                // Without a polarity parameter the combo is still created later by
                // InitPolarityModelData, but it is never bound.
                if (digitalOutput.PolarityParameter != null)
                    PolarityViewModel.InitModel(digitalOutput.PolarityParameter);
            }
        }

        void Show()
        {
            InitModelData();

            // This read of the property creates the brake model if Initialize could not, for
            // example when the parent was null then but is still null now, in which case it stays
            // null and Show is skipped.
            if (HoldingBrakeViewModel != null)
            {
                HoldingBrakeViewModel.Show();
            }
        }

        void InitModelData()
        {
            InitPolarityModelData();
        }

        void InitPolarityModelData()
        {
            if (PolarityViewModel != null)
                PolarityViewModel.InitModelData();
        }
        #endregion Methoden
    }
}
