/*
 * Links the position page of the startup wizard to five drive parameters: profile type, profile
 * velocity, acceleration, deceleration and rated torque. Initialize looks up each parameter by the
 * index and subindex the drive object defines, then binds it to a lazily created editor view
 * model. Show then asks each editor to load its data. Both methods work through a short-circuit
 * chain: a step runs only while every earlier step returned true, so Initialize has to run before
 * Show for the editors to have a model.
 */
using System;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.Common;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public class StartupPositionViewModel : StartupWizardPageViewModelBase
    {
        /// <summary>
        /// Editor view models, each built on first access by its property below; the page shows
        /// them without labels.
        /// </summary>
        private ParameterComboViewModel _profileTypeViewModel;
        private ParameterEditViewModel _profileVelocityViewModel;
        private ParameterEditViewModel _profileAccelerationViewModel;
        private ParameterEditViewModel _profileDecelerationViewModel;
        private RatedTorqueViewModel _ratedTorqueViewModel;

        /// <summary>
        /// Parameter entries that SearchParameter returns in ConnectModelsWithParameters; each one
        /// is handed to the matching editor's InitModel.
        /// </summary>
        private ParameterEntryProxy _profileTypeModel;
        private ParameterEntryProxy _profileVelocityModel;
        private ParameterEntryProxy _profileAccelerationModel;
        private ParameterEntryProxy _decelerationModel;
        private ParameterEntryProxy _ratedTorqueModel;

        /// <summary>
        /// Passes the label straight to the base class; only the parent-based constructor below
        /// calls Init itself.
        /// </summary>
        public StartupPositionViewModel(string pageLabel)
        : base(pageLabel)
        {
            SetHelpId(48, 1, 12, 0);
        }

        public StartupPositionViewModel(WizardPageViewModel parent)
        : base(parent)
        {
            // The page label comes from the theme resource dictionary, so it follows the active
            // resources rather than being fixed in code.
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPositionKey]);
            SetHelpId(48, 1, 12, 0);
        }

        public ParameterComboViewModel ProfileTypeViewModel
        {
            // Created once and cached in the field; ShowLabel is false, so the page supplies its
            // own caption for the combo.
            get { return _profileTypeViewModel ?? (_profileTypeViewModel = new ParameterComboViewModel(){ShowLabel = false}); }
        }

        public ParameterEditViewModel ProfileVelocityViewModel
        {
            // Same caching as the other editors; the spinner and the label are both turned off for
            // this numeric field.
            get { return _profileVelocityViewModel ?? (_profileVelocityViewModel = new ParameterEditViewModel(){IsSpinnerVisible = false, ShowLabel = false}); }
        }

        public ParameterEditViewModel ProfileAccelerationViewModel
        {
            get { return _profileAccelerationViewModel ?? (_profileAccelerationViewModel = new ParameterEditViewModel() { IsSpinnerVisible = false, ShowLabel = false }); }
        }

        public ParameterEditViewModel ProfileDecelerationViewModel
        {
            get { return _profileDecelerationViewModel ?? (_profileDecelerationViewModel = new ParameterEditViewModel() { IsSpinnerVisible = false, ShowLabel = false }); }
        }

        /// <summary>
        /// The rated torque editor has its own view model type but is set up like the other numeric
        /// editors.
        /// </summary>
        public RatedTorqueViewModel RatedTorqueViewModel
        {
            get { return _ratedTorqueViewModel ?? (_ratedTorqueViewModel = new RatedTorqueViewModel() { IsSpinnerVisible = false, ShowLabel = false }); }
        }

        public override bool Initialize()
        {
            // The wizard calls this to bind parameters; the result is the chain's outcome from
            // ConnectModelsWithParameters.
            return ConnectModelsWithParameters();
        }

        private bool ConnectModelsWithParameters()
        {
            // Starts as false, so if the profile type lookup fails, every later block is skipped
            // and the method returns false.
            var appErrorCode = false;
            var drive = PageViewModel.DcsCanOpenDrive;
            if (SearchParameter(drive.ProfileType.Index, drive.ProfileType.SubIndex, out _profileTypeModel))
            {
                // The result of InitModel gates the next step; for example, a false here leaves
                // velocity, acceleration, deceleration and torque unbound.
                appErrorCode = ProfileTypeViewModel.InitModel(_profileTypeModel);
            }

            if (appErrorCode)
            {
                // This runs only when profile type binding succeeded; a failed lookup here keeps
                // the earlier true, so later steps still run.
                if (SearchParameter(drive.ProfileVelocity.Index, drive.ProfileVelocity.SubIndex, out _profileVelocityModel))
                {
                    appErrorCode = ProfileVelocityViewModel.InitModel(_profileVelocityModel);
                }
            }

            if (appErrorCode)
            {
                if (SearchParameter(drive.ProfileAcceleration.Index, drive.ProfileAcceleration.SubIndex, out _profileAccelerationModel))
                {
                    appErrorCode = ProfileAccelerationViewModel.InitModel(_profileAccelerationModel);
                }
            }

            if (appErrorCode)
            {
                if (SearchParameter(drive.ProfileDeceleration.Index, drive.ProfileDeceleration.SubIndex, out _decelerationModel))
                {
                    appErrorCode = ProfileDecelerationViewModel.InitModel(_decelerationModel);
                }
            }

            if (appErrorCode)
            {
                if (SearchParameter(drive.RatedTorque.Index, drive.RatedTorque.SubIndex, out _ratedTorqueModel))
                {
                    appErrorCode = RatedTorqueViewModel.InitModel(_ratedTorqueModel);
                }
            }

            // Returns the result of the last InitModel that actually ran.
            return appErrorCode;
        }

        /// <summary>
        /// Loads the editors' data in the order type, acceleration, deceleration, velocity, torque,
        /// which differs from the binding order above.
        /// </summary>
        public override bool Show()
        {
            // False start plus the && tests mean a false from any InitModelData stops the
            // remaining loads and is returned.
            var appErrorCode = false;
            if (ProfileTypeViewModel != null)
            {
                appErrorCode = ProfileTypeViewModel.InitModelData();
            }

            if (appErrorCode && ProfileAccelerationViewModel != null)
            {
                appErrorCode = ProfileAccelerationViewModel.InitModelData();
            }

            if (appErrorCode && ProfileDecelerationViewModel != null)
            {
                appErrorCode = ProfileDecelerationViewModel.InitModelData();
            }

            if (appErrorCode && ProfileVelocityViewModel != null)
            {
                appErrorCode = ProfileVelocityViewModel.InitModelData();
            }

            if (appErrorCode && RatedTorqueViewModel != null)
            {
                appErrorCode = RatedTorqueViewModel.InitModelData();
            }

            return appErrorCode;
        }
    }
}
