using System;
using System.Timers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using CommonNetLib.Common;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.SpinCtrl;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.Controls.ChartCtrl.SequenceRecorderDataAcquisition;

using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.MessageBoxCtrl;
using ObdeVik.Themes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using static ObdeVik.ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy;
using ObdeVik.ManagedProxy.RegulationTuningManager.Events;
using CommonNetLib.MvvmFramework;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ChartCtrl;

namespace ObdeVik.Controls.Dashboards.RegulationTuning.Pages
{
	/// <summary>
	/// Shared base for the tuning wizard pages. Derived pages register parameters through
	/// AddParameter, start tuning in their command overrides and subscribe
	/// OnRegulationTuningManagerStateChange. Show connects the parameters and Hide or CleanUp
	/// releases them.
	/// </summary>
	public class PageViewModelBase: WizardPageViewModel
	{
		#region SParameter

		/// <summary>
		/// One page parameter: the edit model shown in the view, the axis object behind it, and
		/// whether it is bound live to the axis (true) or created locally and deleted again on
		/// release (false).
		/// </summary>
		public class SParameter
		{
			public ParameterEditViewModel			_parameterModel;
			public IParameterModel					_connectedParameter;
			public bool								_connectParameter;
		}

		#endregion
		
		#region Members

		private const double									DataAquisitonTimeDelta		= 100.0;

		private RegulationTuningManagerState					_regulationTuningManagerState;
		private Guid											_activeTuningManagerGuid;
		/// <summary>
		/// Each page instance gets its own pair of Guids, so the manager can tell which run, auto
		/// or test signal, belongs to this page.
		/// </summary>
		private readonly Guid									_autoTuningManagerGuid		= Guid.NewGuid();
		private readonly Guid									_manualTuningManagerGuid	= Guid.NewGuid();
		private readonly List<SParameter>						_parameters					= new List<SParameter>();

		private RegulationWizardViewModel						_viewModel;
		private DtmAxisProxy									_dtmAxis;

		private bool											_initialValuesInit;

		private readonly Timer									_dataTimer;
		private string											_autoTuneButtonLabel;
		private string											_testSignalButtonLabel;
		private bool											_enableAutoButton			= true;
		private bool											_enableManualButton			= true;
		private bool											_enableResetButton			= true;

		private string											_inProgressLabel			= string.Empty;

		private ICommand										_autoTuneCommand;
		private ICommand										_testSignalCommand;

		private readonly SequenceRecorderDataAcquisition		_dataAquisition				= new SequenceRecorderDataAcquisition();

		#endregion
		
		#region Construction and Initializing

		//----------------------------------------------------------
		public PageViewModelBase(WizardPageViewModel parent) :
			base(parent)
		//----------------------------------------------------------
		{
			// labels
			AutoTuneButtonLabel	= ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelAutoTune] as string;
			TestSignalButtonLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelApplyTestSignal] as string;

			// Recorded data is polled every 100 ms. The callback runs on a thread-pool thread, not
			// the UI thread.
			_dataTimer = new Timer(DataAquisitonTimeDelta);
			_dataTimer.Elapsed += OnTimedEvent;
			// One-shot timer: the callback restarts it only while tuning is Running, so polling
			// stops on its own when the state leaves Running and ticks never overlap.
			_dataTimer.AutoReset = false;
		}


		#endregion
		
		#region Properties

		//----------------------------------------------------------
		/// <summary>
		/// Handles the viewModel
		/// </summary>
		public RegulationWizardViewModel ViewModel
		//----------------------------------------------------------
		{
			get { return _viewModel; }
			set { _viewModel = value; }
		} // Property ViewModel

		//----------------------------------------------------------
		/// <summary>
		/// Handles the Dtm axis.
		/// </summary>
		public DtmAxisProxy DtmAxis
		//----------------------------------------------------------
		{
			get { return _dtmAxis; }
			set { _dtmAxis = value; }
		} // Property DtmAxis


		//----------------------------------------------------------
		protected ParameterDictionaryProxy ParameterDictionary
		//----------------------------------------------------------
		{
			get
			{
				ParameterDictionaryProxy parameterDictionary = null;
				if (ViewModel != null)
				{
					parameterDictionary = ViewModel.ParameterDictionary;
				}
				return (parameterDictionary);
			}
		} // Property ParameterDictionary

		
		//----------------------------------------------------------
		/// <summary>
		/// Command that handles the auto tuning.
		/// </summary>
		public ICommand AutoTuneCommand
		//----------------------------------------------------------
		{
			get
			{
				return _autoTuneCommand ??
					(_autoTuneCommand = new DelegateCommand(OnAutoTuneCommand, () => true));
			}
		} // AutoTuneCommand

		//----------------------------------------------------------
		/// <summary>
		/// Command that handles the adjusting parameter
		/// </summary>
		public ICommand TestSignalCommand
		//----------------------------------------------------------
		{
			get
			{
				return _testSignalCommand ??
					(_testSignalCommand = new DelegateCommand(OnTestSignalCommand, () => true));
			}
		} // TestSignalCommand
	
		//----------------------------------------------------------
		public List<SParameter> Parameters
		//----------------------------------------------------------
		{ 
			get { return _parameters; } 
		} // Property Parameters

		
		//----------------------------------------------------------
		/// <summary>
		/// Handles the visibility of start tune button.
		/// </summary>
		public bool EnableAutoButton
		//----------------------------------------------------------
		{
			get { return _enableAutoButton; }
			set 
			{ 
				_enableAutoButton = value;
				OnPropertyChanged("EnableAutoButton");
				// Reset is enabled only while both tuning buttons are enabled, so it cannot be
				// used while either tuning has its button disabled.
				EnableResetButton = EnableAutoButton && EnableManualButton;
			}
		} // EnableAutoButton

		//----------------------------------------------------------
		/// <summary>
		/// Handles the visibility the visibility of apply test signal button.
		/// </summary>
		public bool EnableManualButton
		//----------------------------------------------------------
		{
			get { return _enableManualButton; }
			set
			{
				_enableManualButton = value;
				OnPropertyChanged("EnableManualButton");
				EnableResetButton = EnableAutoButton && EnableManualButton;
			}
		} // EnableManualButton
		
		//----------------------------------------------------------
		/// <summary>
		/// Handles the visibility of reset button.
		/// </summary>
		public bool EnableResetButton
		//----------------------------------------------------------
		{
			get { return _enableResetButton; }
			set 
			{
				_enableResetButton = value;
				OnPropertyChanged("EnableResetButton");
			}		
		} // EnableResetButton


		//----------------------------------------------------------
		/// <summary>
		/// Handles the initial values init state.
		/// </summary>
		public bool InitialValuesInit
		//----------------------------------------------------------
		{
			get { return _initialValuesInit; }
			set { _initialValuesInit = value; }
		} // InitialValuesInit


		//----------------------------------------------------------
		/// <summary>
		/// Handles the auto tune button label.
		/// </summary>
		public string AutoTuneButtonLabel
		//----------------------------------------------------------
		{
			get { return _autoTuneButtonLabel; }
			set
			{
				_autoTuneButtonLabel = value;
				OnPropertyChanged("AutoTuneButtonLabel");
			}
		} // AutoTuneButtonLabel

		//----------------------------------------------------------
		/// <summary>
		/// Handles the test signal button label.
		/// </summary>
		public string TestSignalButtonLabel
		//----------------------------------------------------------
		{
			get { return _testSignalButtonLabel; }
			set
			{
				_testSignalButtonLabel = value;
				OnPropertyChanged("TestSignalButtonLabel");
			}
		} // TestSignalButtonLabel


		//----------------------------------------------------------
		/// <summary>
		/// Handles the tuning in progress label.
		/// </summary>
		public string TuningInProgressLabel
		//----------------------------------------------------------
		{
			get { return _inProgressLabel; }
			set 
			{
				_inProgressLabel = value;
				OnPropertyChanged("TuningInProgressLabel");
				OnPropertyChanged("TuningInProgress");
			}
		} // TuningInProgressLabel

		//----------------------------------------------------------
		/// <summary>
		/// Handles the tuning in progress visibility flag.
		/// </summary>
		public bool TuningInProgress
		//----------------------------------------------------------
		{
			// Derived from State; change notification for it is raised by the
			// TuningInProgressLabel setter.
			get { return (RegulationTuningManagerState.Running == State); }
		} // TuningInProgress
		

		//----------------------------------------------------------
		/// <summary>
		/// Handles the actual demand plot model.
		/// </summary>
		public SequenceRecorderDataAcquisition.SPlotModel ActualDemandPlotModelDescription
		//----------------------------------------------------------
		{
			get { return DataAcquisition.ActualDemandPlotModelDescription; }
			set
			{ 
				DataAcquisition.ActualDemandPlotModelDescription = value;
				// Notifies under the name stored in the description, not under this property's own
				// name, so a binding must use that type name.
				OnPropertyChanged(value._plotModelTypeName);
			}
		} // ActualDemandPlotModelDescription

		//----------------------------------------------------------
		/// <summary>
		/// Handles the actual demand plot model.
		/// </summary>
		public PlotModel ActualDemandPlotModel
		//----------------------------------------------------------
		{
			get { return DataAcquisition.ActualDemandPlotModel; }
		} // ActualDemandPlotModel

		//----------------------------------------------------------
		/// <summary>
		/// Handles the error plot model.
		/// </summary>
		public SequenceRecorderDataAcquisition.SPlotModel ErrorPlotModelDescription
		//----------------------------------------------------------
		{
			get { return DataAcquisition.ErrorPlotModelDescription; }
			set
			{
				DataAcquisition.ErrorPlotModelDescription = value;
				OnPropertyChanged(value._plotModelTypeName);
			}
		} // ErrorPlotModelDescription

		//----------------------------------------------------------
		/// <summary>
		/// Handles the error plot model.
		/// </summary>
		public PlotModel ErrorPlotModel
		//----------------------------------------------------------
		{
			get { return DataAcquisition.ErrorPlotModel; }
		} // ErrorPlotModel


		//----------------------------------------------------------
		/// <summary>
		/// Handles the state of the regulation tuning manager
		/// </summary>
		public RegulationTuningManagerState State
		//----------------------------------------------------------
		{
			get { return _regulationTuningManagerState; }
			set { _regulationTuningManagerState = value; }
		} // Property State

		//----------------------------------------------------------
		/// <summary>
		/// Handles the Guid that identifies the auto tuning.
		/// </summary>
		public Guid AutoTuningGuid
		//----------------------------------------------------------
		{
			get { return _autoTuningManagerGuid; }
		} // AutoTuningGuid

		//----------------------------------------------------------
		/// <summary>
		/// Handles the Guid that identifies the manual tuning.
		/// </summary>
		public Guid ManualTuningGuid
		//----------------------------------------------------------
		{
			get { return _manualTuningManagerGuid; }
		} // ManualTuningGuid


		//----------------------------------------------------------
		/// <summary>
		/// Handles the Guid that identifies the tuning in progress.
		/// </summary>
		public Guid ActiveTuningGuid
		//----------------------------------------------------------
		{
			get { return _activeTuningManagerGuid; }
			set { _activeTuningManagerGuid = value; }
		} // ActiveTuningGuid


		//----------------------------------------------------------
		public Timer DataTimer
		//----------------------------------------------------------
		{ 
			get { return _dataTimer; } 
		} // Property DataTimer

		//----------------------------------------------------------
		protected SequenceRecorderDataAcquisition DataAcquisition
		//----------------------------------------------------------
		{ 
			get { return _dataAquisition; } 
		} // Property DataAcquisition
		

		#endregion

		#region Handler
		

		//----------------------------------------------------------
		protected void OnRegulationTuningManagerStateChange(object sender,
			StateChangedEventArgs stateChangedEventArgs)
		//----------------------------------------------------------
		{
			// State is stored before any branch so TuningInProgress and the timer callback see the
			// new value.
			State = stateChangedEventArgs.State;

			// Stopped ends a tuning run: stop polling, reset and unlock the manager under the same
			// Guid that started it, then detach this handler so a later run does not get a second
			// subscription.
			if (RegulationTuningManagerState.Stopped == State)
			{
				DataTimer.Enabled = false;

				DtmAxis.RegulationTuningManager.ResetRegulationTuning(ActiveTuningGuid);
				DtmAxis.RegulationTuningManager.Unlock(ActiveTuningGuid);
				DtmAxis.RegulationTuningManager.StateChange -= OnRegulationTuningManagerStateChange;

				// Cleared after the manager calls, which still need the old Guid; an empty Guid
				// marks that no tuning is active.
				ActiveTuningGuid = Guid.Empty;
				
				AutoTuneButtonLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelAutoTune] as string;
				
				EnableAutoButton = true;
				TestSignalButtonLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelApplyTestSignal] as string;
				TuningInProgressLabel = string.Empty;
				EnableManualButton = true;	
				// Communication is resumed here because a finished tuning hands the axis back to
				// normal communication.
				ResumeCommunication();
			}
			else
			{
				if (ActiveTuningGuid == ManualTuningGuid)
				{
					EnableManualButton = true;	
				}
				else
				{
					EnableAutoButton = true;	
				} // if
				// inform that tuning is in progress 
				TuningInProgressLabel = ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelTuningInProgress] as string;
				// AutoReset is false, so each state change re-arms exactly one timer tick;
				// OnTimedEvent keeps the polling going while State is Running.
				DataTimer.Start();
			} // if
		} // OnRegulationTuningManagerStateChange

		//----------------------------------------------------------
		protected virtual void OnAutoTuneCommand()
		//----------------------------------------------------------
		{ 
			// The base action only clears the axis device; overrides do this before starting their
			// own tuning.
			if (DtmAxis != null)
			{
				DtmAxis.ClearDevice();
			}
		} // OnAutoTuneCommand

		//----------------------------------------------------------
		protected virtual void OnTestSignalCommand()
		//----------------------------------------------------------
		{ 
			if (DtmAxis != null)
			{
				DtmAxis.ClearDevice();
			}
		} // OnTestSignalCommand


		//----------------------------------------------------------
		private void OnTimedEvent(object source, ElapsedEventArgs e)
		//----------------------------------------------------------
		{
			List<int> demandValues	= new List<int>();
			List<int> actualValues	= new List<int>();
			List<int> errorValues	= new List<int>();
			List<int> samples		= new List<int>();

			// Fresh lists on each tick; the plots are updated only when the recorder reports that
			// data was read, so a failed read leaves the last curves in place.
			if (DtmAxis.TargetSequenceManager.GetRecordedData(demandValues, actualValues, errorValues, samples))
			{
				DataAcquisition.UpdatePlotModels(demandValues, actualValues, errorValues, samples);
			}

			// Re-arm only while Running; a Stopped state change also disables the timer directly.
			if (State == RegulationTuningManagerState.Running)
			{
				DataTimer.Start();
			}
		} // OnTimedEvent

		//----------------------------------------------------------
		private void StopTuning()
		//----------------------------------------------------------
		{
			// Uses ActiveTuningGuid as it stands, which is empty when no tuning is active.
			DtmAxis.RegulationTuningManager.StopTuning(ActiveTuningGuid); 
		} // StopTuning

		#endregion

		#region Methods

		//----------------------------------------------------------
		protected bool CreateParameter(ushort index, byte subIndex,
			double initialValue, out ParameterEntryProxy parameterEntry)
		//----------------------------------------------------------
		{
			bool creationSucceeded = false;
			parameterEntry = null;

			// Succeeds only when the dictionary knows index and subIndex; otherwise parameterEntry
			// stays null and nothing is created on the axis.
			if (DtmAxis != null && ParameterDictionary != null)
			{
				ParameterEntryProxy parameter = ParameterDictionary.SearchParameter(index, subIndex);
				if (parameter != null)
				{
					parameterEntry = DtmAxis.CreateParameter(index, subIndex);
					parameterEntry.SetValue(initialValue);
					creationSucceeded = true;
				} // if
			} // if

			return (creationSucceeded);
		} // CreateParameter

		//----------------------------------------------------------
		protected bool DeleteParameter(ParameterEntryProxy parameterEntry)
		//----------------------------------------------------------
		{
			bool removeSucceeded = false;

			if ((DtmAxis != null) && (parameterEntry != null))
			{
				removeSucceeded = DtmAxis.DeleteParameter(parameterEntry);
				
			} // if

			return (removeSucceeded);
		} // DeleteParameter

		//----------------------------------------------------------
		protected bool AddParameter(ParameterEditViewModel parameterModel,
			CANopenObject canObject, double initialValue, bool connectParameter)
		//----------------------------------------------------------
		{
			bool addSucceeded = false;

			ParameterEntryProxy parameterEntry;
			// The parameter is created on the axis and set to initialValue before it is
			// registered; it is bound to the view later by ConnectParameters, during Show.
			if (CreateParameter(canObject.Index, canObject.SubIndex, initialValue, out parameterEntry))
			{
				if ((DtmAxis != null))
				{
					SParameter sParameter = new SParameter()
					    {
							_parameterModel			= parameterModel,
							_connectedParameter		= parameterEntry,
							_connectParameter		= connectParameter
					    };
					Parameters.Add(sParameter);
					addSucceeded = true;
				} // if
			} // if

			return (addSucceeded);
		} // AddParameter


		//----------------------------------------------------------
		protected MessageBoxResult ShowMovementWarning()
		//----------------------------------------------------------
		{
			MessageBoxResult messageBoxResult =
				DaltelixMessageBox.Show(MessageType.Question,
					string.Empty, // title
					ResourceDictionaries.ResourceDictionary[ResourceKeys.ReasonSystemMove] as string,
					ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceEnsureFreeRunning] as string,
					ResourceDictionaries.ResourceDictionary[ResourceKeys.QuestionContinue] as string,
					string.Empty); // details

			return (messageBoxResult);
		} // ShowMovementWarning


		//----------------------------------------------------------
		/// <summary>
		/// This method will be called when control is activated the first time.
		/// </summary>
		public virtual void InitialInit()
		//----------------------------------------------------------
		{
		} // InitialInit


		//----------------------------------------------------------
		/// <summary>
		/// Overwrite this method and initialize your parameter with your save parameters.
		/// </summary>
		protected virtual void InitInitialValues()
		//----------------------------------------------------------
		{
		} // InitInitialValues


		//----------------------------------------------------------
		/// <summary>
		/// Initializes the spin mode of parameters
		/// </summary>
		protected bool InitSpinnerMode(ParameterEditViewModel editViewModel)
		//----------------------------------------------------------
		{
			bool initSucceeded = false;

			// The fallback spinner setup (dynamic step 1, 1, 0.05) applies only when the model's
			// own spinner setup fails. Return value: true means the fallback was used, not that
			// the setup succeeded.
			if (editViewModel != null
				&&
				!editViewModel.InitSpinnerMode(editViewModel.Model))
			{
				editViewModel.InitSpinnerMode(SpinMode.Factor, 1, 1, 0.05);
				initSucceeded = true;
			} // if

			return (initSucceeded);
		} // InitSpinnerMode

		//----------------------------------------------------------
		/// <summary>
		/// Connects all parameters that are defined above with the dtm axis.
		/// This method is aware of disabled and enabled parameters. Only
		/// enabled parameters are connected with the axis. All parameters
		/// will be initialized (disabled parameters are not connected,
		/// therefore the values are not updated up from the axis).
		/// Because this method is called within the OnShow method, the
		/// method also updates the values. Therefore this method is not
		/// suitable to hide or show parameters in different wizard pages (various tuning pages).
		/// </summary>
		protected virtual bool ConnectParameters()
		//----------------------------------------------------------
		{
			bool operationSucceeded = false;

			if (Parameters != null)
			{
				for (int i = 0; i < Parameters.Count; i++)
				{
					ViewConnectedParameterProxy connectedParameter;
					// Parameters bound live are replaced by the connected proxy read from the
					// cache and refreshed every 1 ms; the others keep the locally created entry
					// and are not refreshed from the axis.
					if (Parameters[i]._connectParameter)
					{
						if (_dtmAxis != null
							&& _dtmAxis.ConnectParameter(Parameters[i]._connectedParameter.Index, Parameters[i]._connectedParameter.SubIndex, out connectedParameter)
							&& connectedParameter != null)
						{
							// configure as cache read access mode
							connectedParameter.ReadAccessMode = ReadAccessMode.Cache;
							// opens an autoupdate job for a parameter. In case of reading access mode
							// library is triggered to read the parameter from axis within a
							// background job with specified interval (in ms)
							connectedParameter.StartAutoUpdate(1);
							Parameters[i]._connectedParameter = connectedParameter;
							// True if at least one parameter was connected, so a page whose
							// parameters are all local returns false.
							operationSucceeded = true;
						} // if
					}
					// associate the parameter model with the axis object
					Parameters[i]._parameterModel.InitModel(Parameters[i]._connectedParameter);
					Parameters[i]._parameterModel.InitModelData();
					
				} // for
			} // if

			return (operationSucceeded);
		} // ConnectParameters

		//----------------------------------------------------------
		/// <summary>
		/// Disconnects all parameters
		/// </summary>
		private bool DisonnectParameters()
		//----------------------------------------------------------
		{
			bool operationSucceeded = false;

			if ((_dtmAxis != null) && Parameters != null)
			{
				operationSucceeded = true;
				bool singleOperationSucceeded;
				foreach (SParameter sParameter in Parameters)
				{
					singleOperationSucceeded = true;
					// in case parameter was connected
					if (sParameter._connectParameter)
					{
						// A failed connection leaves a plain entry here, so the cast gives null
						// and that parameter is skipped without being released.
						ViewConnectedParameterProxy connectedParameter =
							sParameter._connectedParameter as ViewConnectedParameterProxy;
						if (connectedParameter != null)
						{
							// first stop the autoupdate
							connectedParameter.StopAutoUpdate();
							singleOperationSucceeded = _dtmAxis.DisconnectParameter(connectedParameter);

							if (singleOperationSucceeded)
							{
								singleOperationSucceeded = sParameter._parameterModel.ReleaseModel(sParameter._connectedParameter);
							} // if
						} // if
					} // if
					// in case it was not connected, it must be created,
					// therefore it must be deleted and released
					else
					{
						// Local parameters are released from the model before being deleted from
						// the axis; deletion is skipped when the release fails.
						singleOperationSucceeded = sParameter._parameterModel.ReleaseModel(sParameter._connectedParameter);
						if (singleOperationSucceeded)
						{
							singleOperationSucceeded = DeleteParameter(sParameter._connectedParameter as ParameterEntryProxy);
						} // if
					} // if

					if (!singleOperationSucceeded)
					{
						operationSucceeded = false;
					} // if
				} // foreach
				// The list is always cleared, even after partial failures, so the next Show starts
				// from an empty set; the result reports whether every release succeeded.
				Parameters.Clear();
			} // if

			return (operationSucceeded);
		} // DisonnectParameters


		//----------------------------------------------------------
		protected bool SuspendCommunication()
		//----------------------------------------------------------
		{
			bool operationSucceeded = false;

			if (ViewModel != null && ViewModel.DtmController != null)
			{
				operationSucceeded =
					ViewModel.DtmController.SuspendCommunication(false, // showMsgBox
						true); // communicationIdle
			} // if

			return (operationSucceeded);
		} // SuspendCommunication

		//----------------------------------------------------------
		protected void ResumeCommunication()
		//----------------------------------------------------------
		{
			if (ViewModel != null && ViewModel.DtmController != null)
			{
				ViewModel.DtmController.ResumeCommunication(true, // showMsgBox
					true); // communicationIdle
			} // if
		} // ResumeCommunication


		//----------------------------------------------------------
		/// <summary>
		/// This method will be called when this wizard is closed.
		/// It is used to store possible intermediate parameter values on the axis.
		/// When getting your values from parameter you could use these codelines:
		/// double ...;
		/// if (parameter != null && parameter.GetValue( out ...))
		/// {
		///		TabilizerValue = ...;
		/// }
		/// </summary>
		protected virtual void StoreParameterValues()
		//----------------------------------------------------------
		{
		} // StoreParameterValues


		//----------------------------------------------------------
		public void CleanUp()
		//----------------------------------------------------------
		{
			// Order matters: stop tuning while the Guid is valid, save values while the parameters
			// are still connected, then release them. Unlike Hide, this also resets
			// InitialValuesInit and clears the plots.
			StopTuning();
			StoreParameterValues();
			DisonnectParameters();
			InitialValuesInit = false;

			if (DataAcquisition != null)
			{
				DataAcquisition.ClearPlotModels();
			} // if
		} // CleanUp

		
		//----------------------------------------------------------
		/// <summary>
		/// Initializes the parameter values and connects the parameters.
		/// </summary>
		public override bool Show()
		//----------------------------------------------------------
		{
			// initialize the parameter values for the regulation optimizer
			InitInitialValues();
			bool operationSucceeded = ConnectParameters();
			
			return (operationSucceeded);
		} // Show

		
		//----------------------------------------------------------
		public override bool Hide()
		//----------------------------------------------------------
		{
			// Same order as CleanUp, but InitialValuesInit and the plots are kept, so the page can
			// be shown again with its state.
			StopTuning();
			StoreParameterValues();
			bool operationSucceeded = DisonnectParameters();
			
			return (operationSucceeded);
		} // Hide
		
		
		#endregion
	} // class PageViewModelBase
} // namespace ObdeVik.Controls.Dashboards.RegulationTuning.Pages
