/*
 * Drive motion limits are shown as a startup wizard page: five parameter editors cover
 * acceleration, profile velocity, following error and the lower and upper position limits.
 * Initialize looks up each drive parameter by index and subindex, binds it to its editor, and sets
 * a flag for each position limit to say whether it is in use. Turning a flag off writes the edge
 * of that parameter's range back into the parameter. Show later loads editor data in a fixed order
 * and stops at the first editor that fails.
 */
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Each constructor hides the label and spinner on all five editors before the page is used.
    /// </summary>
    public class StartupLimitsViewModel : StartupWizardPageViewModelBase
    {
        public StartupLimitsViewModel(string pageLabel)
            : base(pageLabel)
        {
            InitControls();

            // Both constructors register the same help id.
            SetHelpId(48, 1, 6, 0);
        }

        /// <summary>
        /// The page label comes from the shared resource dictionary when the key exists, otherwise
        /// it stays empty; Init must run with it before the editors are set up.
        /// </summary>
        public StartupLimitsViewModel(WizardPageViewModel parent) : base(parent)
        {
            string label = string.Empty;

            if (ResourceDictionaries.ResourceDictionary.Contains(ObdeVik.Themes.ResourceKeys.LabelLimitsKey))
            {
                label = (string) ResourceDictionaries.ResourceDictionary[ObdeVik.Themes.ResourceKeys.LabelLimitsKey];
            }

            Init(label);
            
            InitControls();

            SetHelpId(48, 1, 6, 0);
        }

        private ParameterEditViewModel _maxAccelerationViewModel;
        public ParameterEditViewModel MaxAccelerationViewModel
        {
            // Created on first access, so this getter never returns null; the same applies to the
            // four editors below.
            get { return _maxAccelerationViewModel ?? (_maxAccelerationViewModel = new ParameterEditViewModel()); }
        }

        private ParameterEditViewModel _maxProfileVelocityViewModel;
        public ParameterEditViewModel MaxProfileVelocityViewModel
        {
            get { return _maxProfileVelocityViewModel ?? (_maxProfileVelocityViewModel = new ParameterEditViewModel()); }
        }

        private ParameterEditViewModel _maxFollowingErrorViewModel;
        public ParameterEditViewModel MaxFollowingErrorViewModel
        {
            get { return _maxFollowingErrorViewModel ?? (_maxFollowingErrorViewModel = new ParameterEditViewModel()); }
        }

        private ParameterEditViewModel _minPositionLimitViewModel;
        public ParameterEditViewModel MinPositionLimitViewModel
        {
            get { return _minPositionLimitViewModel ?? (_minPositionLimitViewModel = new ParameterEditViewModel()); }
        }

        private ParameterEditViewModel _maxPositionLimitViewModel;
        public ParameterEditViewModel MaxPositionLimitViewModel
        {
            get { return _maxPositionLimitViewModel ?? (_maxPositionLimitViewModel = new ParameterEditViewModel()); }
        }

        /// <summary>
        /// Filled through the out arguments of SearchParameter in ConnectModelsWithParameters, and
        /// null until that has run.
        /// </summary>
        ParameterEntryProxy _maxAccelerationModel;
        ParameterEntryProxy _maxProfileVelocityModel;
        ParameterEntryProxy _maxFollowingErrorModel;
        ParameterEntryProxy _minPositionLimitModel;
        ParameterEntryProxy _maxPositionLimitModel;

        /// <summary>
        /// True when the lower position limit holds a value other than the bottom of its range.
        /// </summary>
        private bool _isMinPositionLimitActive;
        public bool IsMinPositionLimitActive
        {
            get
            {
                return _isMinPositionLimitActive;
            }
            set
            {
                _isMinPositionLimitActive = value; 
                // The event is raised on every set, even if the value did not change, and the
                // handler in ConnectModelsWithParameters acts on it.
                OnPropertyChanged("IsMinPositionLimitActive");
            }
        }

        /// <summary>
        /// Mirrors the lower flag; true when the upper position limit is below the top of its
        /// range.
        /// </summary>
        private bool _isMaxPositionLimitActive;
        public bool IsMaxPositionLimitActive
        {
            get
            {
                return _isMaxPositionLimitActive;
            }
            set
            {
                _isMaxPositionLimitActive = value;
                OnPropertyChanged("IsMaxPositionLimitActive");
            }
        }

        /// <summary>
        /// The page's whole setup step is binding the parameters; false means a parameter could not
        /// be bound.
        /// </summary>
        public override bool Initialize()
        {
            return ConnectModelsWithParameters();
        }
        
        private void InitControls()
        {
            MaxAccelerationViewModel.ShowLabel = false;
            MaxAccelerationViewModel.IsSpinnerVisible = false;

            MaxProfileVelocityViewModel.ShowLabel = false;
            MaxProfileVelocityViewModel.IsSpinnerVisible = false;

            MaxFollowingErrorViewModel.ShowLabel = false;
            MaxFollowingErrorViewModel.IsSpinnerVisible = false;
            
            MinPositionLimitViewModel.ShowLabel = false;
            MinPositionLimitViewModel.IsSpinnerVisible = false;

            MaxPositionLimitViewModel.ShowLabel = false;
            MaxPositionLimitViewModel.IsSpinnerVisible = false;
        }

        /// <summary>
        /// Binds in this order: profile velocity, following error, acceleration, lower limit, upper
        /// limit. A false from any InitModel stops every later step.
        /// </summary>
        private bool ConnectModelsWithParameters()
        {
            // Starts false, so if the profile velocity lookup fails, nothing else is bound and the
            // method returns false.
            bool result = false;

            DcsCanOpenDrive canOpenDrive = PageViewModel.DcsCanOpenDrive;

            if (SearchParameter(
                canOpenDrive.MaxProfileVelocity.Index,
                canOpenDrive.MaxProfileVelocity.SubIndex,
                out _maxProfileVelocityModel))
            {
                result = MaxProfileVelocityViewModel.InitModel(_maxProfileVelocityModel);
            }

            if (result &&
                SearchParameter(
                canOpenDrive.MaxFollowingError.Index,
                canOpenDrive.MaxFollowingError.SubIndex,
                out _maxFollowingErrorModel))
            {
                result = MaxFollowingErrorViewModel.InitModel(_maxFollowingErrorModel);
            }

            if (result &&
                SearchParameter(
                canOpenDrive.MaxAcceleration.Index,
                canOpenDrive.MaxAcceleration.SubIndex,
                out _maxAccelerationModel))
            {
                result = MaxAccelerationViewModel.InitModel(_maxAccelerationModel);
            }

            if (result &&
                SearchParameter(
                    canOpenDrive.MinPositionLimit.Index,
                    canOpenDrive.MinPositionLimit.SubIndex,
                    out _minPositionLimitModel))
            {
                result = MinPositionLimitViewModel.InitModel(_minPositionLimitModel);

                // Range and value come back through ref arguments; the unit is read but not used
                // here.
                long minRange = 0; 
                long maxRange = 0; 
                long value = 0;
                string unit = string.Empty; 

                // The flag is set only when the model exists and both reads succeed; if either
                // read fails, the flag keeps its previous value.
                if (   _minPositionLimitModel != null && 
                    _minPositionLimitModel.GetRange(ref minRange, ref maxRange) && 
                    _minPositionLimitModel.GetValue(ref value, ref unit))
                {
                    // Example: with a range of -1000..1000, a value of -1000 makes the limit
                    // inactive and -500 makes it active. The PropertyChanged handler is not
                    // attached yet, so this assignment writes nothing back.
                    IsMinPositionLimitActive = value != minRange ;
                }
            }

            if (result &&
                SearchParameter(
                    canOpenDrive.MaxPositionLimit.Index,
                    canOpenDrive.MaxPositionLimit.SubIndex,
                    out _maxPositionLimitModel))
            {
                result = MaxPositionLimitViewModel.InitModel(_maxPositionLimitModel);

                long minRange = 0; 
                long maxRange = 0; 
                long value = 0;
                string unit = string.Empty;

                if (_maxPositionLimitModel != null && 
                    _maxPositionLimitModel.GetRange(ref minRange, ref maxRange) && 
                    _maxPositionLimitModel.GetValue(ref value, ref unit))
                {
                    // Example: with a range of -1000..1000, a value of 1000 makes the limit
                    // inactive and 800 makes it active.
                    IsMaxPositionLimitActive = value != maxRange ;
                }
            }

            // Attached only after both flags are first set, so loading them does not write to the
            // drive. Each call to Initialize adds one more handler.
            PropertyChanged += (sender, args) =>
                                   {
                                       if (args.PropertyName == "IsMinPositionLimitActive")
                                       {
                                           // Only the change to inactive acts. Turning the limit
                                           // back on leaves the current value as it is.
                                           if (!IsMinPositionLimitActive)
                                           {
                                               long minRange = 0; 
                                               long maxRange = 0;

                                               if (_minPositionLimitModel != null && 
                                                   _minPositionLimitModel.GetRange(ref minRange, ref maxRange) &&
                                                   _minPositionLimitModel != null)
                                               {
                                                   // Writing the range minimum makes the next load read
                                                   // this limit as inactive, in line with the test used
                                                   // when the page loads.
                                                   _minPositionLimitModel.SetValue(minRange);
                                               }
                                           }
                                       }
                                       else if (args.PropertyName == "IsMaxPositionLimitActive")
                                       {
                                           // Handled the same way as the lower limit, but using
                                           // the top of the range.
                                           if (!IsMaxPositionLimitActive)
                                           {
                                               long minRange = 0; 
                                               long maxRange = 0;

                                               if (_maxPositionLimitModel != null && 
                                                   _maxPositionLimitModel.GetRange(ref minRange, ref maxRange) &&
                                                   _maxPositionLimitModel != null)
                                               {
                                                   // Writing the range maximum means the next load
                                                   // reads this limit as inactive.
                                                   _maxPositionLimitModel.SetValue(maxRange);
                                               }
                                           }
                                       }
                                   };

            // Holds the outcome of the last InitModel call that ran.
            return result;
        }

        /// <summary>
        /// Loads data into the editors in a different order from the binding: acceleration, profile
        /// velocity, following error, lower limit, upper limit. The first false skips the rest and
        /// is returned; the editors are expected to be bound by Initialize first.
        /// </summary>
        public override bool Show()
        {
            bool result = false;

            if (MaxAccelerationViewModel != null)
            {
                result = MaxAccelerationViewModel.InitModelData();
            }

            if (result &&
                MaxProfileVelocityViewModel != null)
            {
                result = MaxProfileVelocityViewModel.InitModelData();
            }

            if (result &&
                MaxFollowingErrorViewModel != null)
            {
                result = MaxFollowingErrorViewModel.InitModelData();
            }

            if (result &&
                MinPositionLimitViewModel != null)
            {
                result = MinPositionLimitViewModel.InitModelData();
            }

            if (result &&
                MaxPositionLimitViewModel != null)
            {
                result = MaxPositionLimitViewModel.InitModelData();
            }

            return result;
        }
    }
}
