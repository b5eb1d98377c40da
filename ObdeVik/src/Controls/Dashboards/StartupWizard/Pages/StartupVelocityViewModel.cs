/*
 * Runs the velocity page of the startup wizard. It links three parameter edit view models, for
 * profile acceleration, profile deceleration and rated torque, to entries from the parameter
 * dictionary, and reports whether the drive offers cyclic synchronous velocity mode. Initialize
 * links each view model to its parameter and must come first; Show then loads current data into
 * the linked view models. Both stop at the first step that fails and return false.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.CommunicationModel.Definitions;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
	public class StartupVelocityViewModel : StartupWizardPageViewModelBase
	{
		#region fields

		private ParameterEditViewModel _profileAccelerationViewModel;
		private ParameterEditViewModel _profileDecelerationViewModel;
		private RatedTorqueViewModel _ratedTorqueViewModel;

		private ParameterEntryProxy _profileAccelerationModel;
		private ParameterEntryProxy _profileDecelerationModel;
		private ParameterEntryProxy _ratedTorqueModel;

		private bool _isCvsSupported;

		#endregion

		#region constructors

		public StartupVelocityViewModel(String pageLabel)
			: base(pageLabel)
		{
			SetHelpId(48, 1, 11, 0);
		}

		public StartupVelocityViewModel(WizardPageViewModel parent)
			: base(parent)
		{
			base.Init((String)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelVelocityKey]);
			SetHelpId(48, 1, 11, 0);
		}

		#endregion

		#region public methods

		public ParameterEditViewModel ProfileDecelerationViewModel
		{
			get
			{
				// Created on first access with the label and spinner hidden, then reused, so
				// InitModel in Initialize and InitModelData in Show act on the same object.
				return _profileDecelerationViewModel ?? (_profileDecelerationViewModel = new ParameterEditViewModel()
				{
					ShowLabel = false,
					IsSpinnerVisible = false
				});
			}
		}

		public ParameterEditViewModel ProfileAccelerationViewModel
		{
			get { return _profileAccelerationViewModel ?? (_profileAccelerationViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false }); }
		}

		public RatedTorqueViewModel RatedTorqueViewModel
		{
			get { return _ratedTorqueViewModel ?? (_ratedTorqueViewModel = new RatedTorqueViewModel(){ShowLabel=false, IsSpinnerVisible = false}); }
		}

		public Boolean IsCvsSupported
		{
			get { return _isCvsSupported; }
			// Raises the change notification even when the value is unchanged.
			set
			{
				_isCvsSupported = value;
				OnPropertyChanged("IsCvsSupported");
			}
		}

		#endregion

		#region public overrides

		public override Boolean Initialize()
		{
			return ConnectModelsWithParameters();
		}

		public override Boolean Show()
		{
			// Each later view model loads data only if the one before succeeded. For example, if
			// acceleration fails, deceleration and rated torque are not loaded and Show returns
			// false.
			Boolean success = false;

			if (ProfileAccelerationViewModel != null)
			{
				success = ProfileAccelerationViewModel.InitModelData();
			}
			if (success && ProfileDecelerationViewModel != null)
			{
				success = ProfileDecelerationViewModel.InitModelData();
			}
			if (success && (RatedTorqueViewModel != null))
			{
				success = RatedTorqueViewModel.InitModelData();
			}

			return success;
		}

		#endregion

		#region private methods

		private Boolean ConnectModelsWithParameters()
		{
			// Expects PageViewModel, its parameter dictionary and its drive definition to be set;
			// none of them is checked for null here.
			ParameterDictionaryProxy pd = PageViewModel.ParameterDictionary;
			DcsCanOpenDrive dcs = PageViewModel.DcsCanOpenDrive;

			// Initialize the model
			_profileAccelerationModel = pd.SearchParameter(dcs.ProfileAcceleration.Index, dcs.ProfileAcceleration.SubIndex);
			Boolean ok = ProfileAccelerationViewModel.InitModel(_profileAccelerationModel);

			// Initialize the model
			if (ok)
			{
				_profileDecelerationModel = pd.SearchParameter(dcs.ProfileDeceleration.Index, dcs.ProfileDeceleration.SubIndex);
				ok = ProfileDecelerationViewModel.InitModel(_profileDecelerationModel);
			}
			
			// When SearchParameter finds no rated torque entry, ok stays true and
			// RatedTorqueViewModel is left without a model.
			if (ok && SearchParameter(dcs.RatedTorque.Index, dcs.RatedTorque.SubIndex, out _ratedTorqueModel))
			{
				ok = RatedTorqueViewModel.InitModel(_ratedTorqueModel);
			}

			if (ok)
			{
				// CSV support is evaluated only after every found model was linked successfully.
				IsCvsSupported = IsCheckCyclicSynchronousVelocityModeSupported();
			}

			return ok;
		}

		private Boolean IsCheckCyclicSynchronousVelocityModeSupported()
		{
			var retVal = false;

			DcsCanOpenDrive dcsCanOpen = PageViewModel.DcsCanOpenDrive;
			ParameterEntryProxy modesOfOperationParameterEntry;

			// Yields false when the modes of operation entry is missing or its enum range cannot
			// be read.
			if (SearchParameter(dcsCanOpen.ModesOfOperation.Index, dcsCanOpen.ModesOfOperation.SubIndex, out modesOfOperationParameterEntry) && modesOfOperationParameterEntry != null)
			{
				var enumRange = new List<Int64>();
				if (modesOfOperationParameterEntry.GetEnumRange<Int64>(ref enumRange))
				{
					// The mode counts as supported when its value is among the enum values the
					// parameter allows.
					retVal = enumRange.Contains((Int64)ModesOfOperation.CYCLIC_SYNCHRONOUS_VELOCITY_MODE);
				}
			}

			return retVal;
		}

		#endregion
	}
}
