/*
 * Wizard page that binds the drive's rated torque parameter to an embedded RatedTorqueViewModel.
 * Initialize looks the parameter up by the index and sub-index held in
 * PageViewModel.DcsCanOpenDrive.RatedTorque, hands it to the sub-view-model and sets its object
 * help id. Show then loads the model data. Initialize has to run before Show, and each returns
 * false when its step fails.
 */
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public class StartupCurrentTorqueViewModel : StartupWizardPageViewModelBase
    {
        private RatedTorqueViewModel _ratedTorqueViewModel;
        private ParameterEntryProxy _ratedTorqueModel;

        public StartupCurrentTorqueViewModel(string pageLabel) : base(pageLabel)
        {
            SetHelpId(48, 1, 10, 0);
        }

        /// <summary>
        /// Takes the page label from the shared resource dictionary; both constructors set the same
        /// help id.
        /// </summary>
        public StartupCurrentTorqueViewModel(CommonNetLib.Controls.WizardCtrl.WizardPageViewModel parent)
            : base(parent)
        {
            Init((string)CommonNetLib.Common.ResourceDictionaries.ResourceDictionary[
                Themes.ResourceKeys.LabelTorqueKey]);
            SetHelpId(48, 1, 10, 0);
        }

        /// <summary>
        /// Created once, on first access, with its label and spinner hidden, so this getter never
        /// returns null.
        /// </summary>
        public RatedTorqueViewModel RatedTorqueViewModel
        {
            get
            {
                return _ratedTorqueViewModel ??
                       (_ratedTorqueViewModel = new RatedTorqueViewModel
                       {
                           ShowLabel = false,
                           IsSpinnerVisible = false
                       });
            }
        }

        #region PageViewModelBase methods

        /// <summary>
        /// Binding happens here rather than in a constructor, because the drive description is read
        /// from PageViewModel.
        /// </summary>
        public override bool Initialize()
        {
            return ConnectModelsWithParameters();
        }

        public override bool Show()
        {
            var resultValue = false;

            if (RatedTorqueViewModel != null)
            {
                resultValue = RatedTorqueViewModel.InitModelData();
            }

            return resultValue;
        }

        #endregion

        /// <summary>
        /// Returns false when SearchParameter finds no entry for the rated torque index and
        /// sub-index. On a match it returns the result of InitModel, and the help id is set whether
        /// or not InitModel succeeds.
        /// </summary>
        private bool ConnectModelsWithParameters()
        {
            var resultValue = false; 
            var dtmDcsCanOpenDrive = PageViewModel.DcsCanOpenDrive;

            // connect rated torque model
            if (SearchParameter(dtmDcsCanOpenDrive.RatedTorque.Index, dtmDcsCanOpenDrive.RatedTorque.SubIndex,
                                out _ratedTorqueModel))
            {
                resultValue = RatedTorqueViewModel.InitModel(_ratedTorqueModel);
                RatedTorqueViewModel.SetObjectHelpId(
                    dtmDcsCanOpenDrive.RatedTorque.Index, dtmDcsCanOpenDrive.RatedTorque.SubIndex);
            }

            return resultValue;
        }
    }
}
