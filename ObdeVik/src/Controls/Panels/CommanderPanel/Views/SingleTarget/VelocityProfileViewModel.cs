using System;
using System.Windows.Input;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.CommanderPanel.Views.Classes;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.TargetSequenceManager.Events;
using CommonNetLib.Controls.MessageBoxCtrl;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget
{
	internal class VelocityProfileViewModel : SingleTargetProfileViewModel
	{
		#region private fields

		private int _targetId = -1;
		private TargetSequenceManagerProxy _sequenceManager;
		private bool _sequenceRunning;
		private UInt16 _statusWord;

		private readonly VelocityProfileDetailsViewModel _detailsViewModel;
		private readonly VelocityProfileInfoViewModel _infoViewModel;

		private ICommand _buttonSetVelocityClickedCommand;

		private CustomParameterModel _targetVelocityModel;
		private ViewConnectedParameterProxy _targetVelocityConnection;
		private ViewConnectedParameterProxy _statusWordConnection;

		#endregion

		public VelocityProfileViewModel(UiElementViewModel parent)
			: base(parent, "VelocityProfileViewModel")
		{
			_detailsViewModel = new VelocityProfileDetailsViewModel(this);
			_infoViewModel = new VelocityProfileInfoViewModel(this);
		}

		#region public properties

		public int TargetId
		{
			get { return _targetId; }
			protected set { _targetId = value; }
		}

		/// <summary>
		/// Returns 0 when no model is connected yet or when reading the value fails.
		/// </summary>
		public Int64 CurrentCustomTargetVelocity
		{
			get
			{
				Int64 targetVelocity = 0;
				string unit = String.Empty;
				if (_targetVelocityModel != null)
				{
					_targetVelocityModel.GetValue(ref targetVelocity, ref unit);
				}
				return targetVelocity;
			}
		}

		public UInt16 StatusWord
		{
			get { return _statusWord; }
			set
			{
				_statusWord = value;
				OnPropertyChanged("StatusWord");
			}
		}

		#endregion

		#region public commands

		public ICommand ButtonSetVelocityClickedCommand
		{
			// The command is created on first access and can always execute.
			get { return _buttonSetVelocityClickedCommand ?? (_buttonSetVelocityClickedCommand = new DelegateCommand(OnButtonSetVelocityClicked, () => true)); }
		}

		#endregion

		#region public child view models

		public VelocityProfileDetailsViewModel DetailsViewModel
		{
			get { return _detailsViewModel; }
		}

		public VelocityProfileInfoViewModel InfoViewModel
		{
			get { return _infoViewModel; }
		}

		#endregion

		#region protected properties

		protected string LabelFailedMoveWithVelocity
		{
			get
			{
				return (string)ResourceDictionary[Themes.ResourceKeys.LabelFailedMoveWithVelocityKey];
			}
		}

		#endregion

		#region ParameterModel events handler

		private void OnTargetVelocityModelChanged(object sender, GenericEventArgs<IParameterModel> args)
		{
			// TargetId stays -1 until AddTarget has returned, so velocity changes that arrive
			// during setup or before any start are ignored.
			if (TargetId != -1 && args.Parameter != null)
			{
				Int64 tgtVelocity = 0;
				string unit = String.Empty;
				if (args.Parameter != null && args.Parameter.GetValue(ref tgtVelocity, ref unit))
				{
					Int64 profileAcc = DetailsViewModel.ProfileAcceleration;
					Int64 profileDec = DetailsViewModel.ProfileDeceleration;
					// Target edits only reach the drive while a sequence started here is still
					// running; edits made before a start are just kept in the parameter model and
					// read by the next start.
					if (_sequenceManager != null && _sequenceRunning)
					{
						var ok = _sequenceManager.ChangeTarget(TargetSequenceManagerGuid, TargetId, tgtVelocity, profileAcc, profileDec, 0);
						// A rejected target change stops the whole sequence; the Stopped state
						// change that follows then unlocks the manager and clears the running
						// flag.
						if (!ok)
						{
							_sequenceManager.StopSequence(TargetSequenceManagerGuid);
						}
					}
				}
			}
		}

		#endregion

		#region tile event handlers

		/// <summary>
		/// Halts the velocity movement directly through the axis proxy; returns false when no proxy
		/// is set.
		/// </summary>
		protected override bool QuickStopCommandHandler()
		{
			var ok = false;
			if (DtmAxisProxy != null)
			{
				ok = DtmAxisProxy.HaltVelocityMovement();
			}
			return ok;
		}

		#endregion

		#region private methods

		private void OnButtonSetVelocityClicked()
		{
			try
			{
				// Reset first so that an exception or failed step leaves no stale id for the
				// change handler to act on.
				TargetId = -1;
				if (_sequenceManager != null)
				{
					var state = _sequenceManager.Lock(TargetSequenceManagerGuid);
					if (state)
					{
						// Subscribed before the sequence starts so that the Stopped transition is
						// never missed; the handler unsubscribes itself, keeping one subscription
						// per successful lock.
						_sequenceManager.StateChange += OnSequenceManagerStateChange;
						state = _sequenceManager.SetOperationMode(TargetSequenceManagerGuid, Cia402OperationMode.ProfileVelocityMode);
						if (state)
						{
							// Exactly one target is added below, so the sequence holds a single
							// step.
							state = _sequenceManager.SetNumberOfSequences(TargetSequenceManagerGuid, 1);
							if (state)
							{
								Int64 tgtVelocity = TargetViewModel.IntValue;
								Int64 profileAcc = DetailsViewModel.ProfileAcceleration;
								Int64 profileDec = DetailsViewModel.ProfileDeceleration;
								TargetId = _sequenceManager.AddTarget(TargetSequenceManagerGuid, tgtVelocity, profileAcc, profileDec, 0);
								state = _sequenceManager.StartSequence(TargetSequenceManagerGuid, false, false);
								_sequenceRunning = state;
							}
						}

						// Any failed step after locking releases the lock here; on success the
						// lock is held until the sequence reports Stopped.
						if (!state)
						{
							_sequenceManager.Unlock(TargetSequenceManagerGuid);
						}
					}
				}
			}
			catch (Exception e)
			{
				// A step that throws after Lock leaves the lock and the state handler to release here.
				if (_sequenceManager != null)
				{
					_sequenceManager.StateChange -= OnSequenceManagerStateChange;
					_sequenceManager.Unlock(TargetSequenceManagerGuid);
				}
				DaltelixMessageBox.Show(MessageType.Info, LabelFailedMoveWithVelocity, e.Message);
			}
		}

		private void OnSequenceManagerStateChange(object sender, StateChangedEventArgs args)
		{
			// Only the Stopped state ends a run; other states keep the lock and subscription.
			if (args.State == TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped && _sequenceManager != null)
			{
				_sequenceManager.Unlock(TargetSequenceManagerGuid);
				_sequenceManager.StateChange -= OnSequenceManagerStateChange;
				_sequenceRunning = false;
			}
		}

		private void OnStatusWordChanged(object sender, GenericEventArgs<IParameterModel> args)
		{
			UpdateStatusWordValue(args.Parameter);

			if (DtmAxisProxy != null)
			{
				UpdateDeviceState(DtmAxisProxy.Cia402Status);
			}
		}

		#endregion

		#region IUiElement Implementation

		/// <summary>
		/// The UiElement has to take necessary action like loading data from the drive.
		/// It is called by UiElementContainer if the view model becomes visible  
		/// </summary>
		/// <returns>true (indicates success) if all necessary actions can be performed. Otherwise false</returns>
		public override bool Initialize(UiElementInitializeMode mode)
		{
			var ok = false;
			// Only the minimized mode connects drive parameters and hands the proxy and
			// sequence manager id to the child view models; other modes only forward to the
			// children. Each step runs only if the previous one succeeded, and the base class is
			// initialized last.
			if (mode == UiElementInitializeMode.Minimized)
			{
				if (DtmAxisProxy != null)
				{
					_sequenceManager = DtmAxisProxy.TargetSequenceManager;

					DetailsViewModel.DtmAxisProxy = DtmAxisProxy;
					DetailsViewModel.TargetSequenceManagerGuid = TargetSequenceManagerGuid;
					ok = DetailsViewModel.Initialize(mode);
					if (ok)
					{
						InfoViewModel.DtmAxisProxy = DtmAxisProxy;
						InfoViewModel.TargetSequenceManagerGuid = TargetSequenceManagerGuid;
						ok = InfoViewModel.Initialize(mode);
					}

					if (ok)
					{
						ok = InitTargetConnection();
						if (ok)
						{
							ok = InitStatusWordConnection();
						}
					}
				}
			}
			else
			{
				ok = DetailsViewModel.Initialize(mode);
				if (ok)
				{
					ok = InfoViewModel.Initialize(mode);
				}
			}

			if (ok)
			{
				ok = base.Initialize(mode);
			}
			return ok;
		}

		private bool InitTargetConnection()
		{
			var ok = false;
			if (DtmAxisProxy != null)
			{
				var ci = DtmAxisProxy.DcsCanOpenDrive;
				if (DtmAxisProxy.ConnectParameter(ci.TargetVelocity.Index, ci.TargetVelocity.SubIndex, out _targetVelocityConnection))
				{
					// The model keeps its own value rather than updating from the prototype, and
					// it is initialized before the target view model binds to it so the view shows
					// the drive's current value.
					_targetVelocityModel = new CustomParameterModel(_targetVelocityConnection) { DoUpdateFromPrototype = false };
					_targetVelocityModel.InitModelData();
					_targetVelocityModel.Changed += OnTargetVelocityModelChanged;
					TargetViewModel.InitModel(_targetVelocityModel);
					TargetViewModel.InitModelData();

					ok = true;
				}
			}

			return ok;
		}

		private bool InitStatusWordConnection()
		{
			var ok = false;
			if (DtmAxisProxy != null)
			{
				var ci = DtmAxisProxy.DcsCanOpenDrive;
				if (DtmAxisProxy.ConnectParameter(ci.StatusWord.Index, ci.StatusWord.SubIndex, out _statusWordConnection))
				{
					if (_statusWordConnection != null)
					{
						_statusWordConnection.Changed += OnStatusWordChanged; 
						// Initialization succeeds only when the first status word read succeeds.
						ok = UpdateStatusWordValue(_statusWordConnection);
					}
				}
			}

			return ok;
		}

		/// <summary>
		/// The UiElement has to take save his data necessary action like sending cached object dictionary entries to the drive.
		/// It is called by UiElementContainer if the view model that not more visible
		/// </summary>
		/// <returns>true (indicates success) if all necessary actions can be performed. Otherwise false</returns>
		public override bool Release(UiElementInitializeMode mode)
		{
			if (DtmAxisProxy != null)
			{
				if (_targetVelocityConnection != null)
				{
					// Only the target velocity update is stopped here; status word and detail
					// updates are stopped in Hide.
					_targetVelocityConnection.StopAutoUpdate();
				}
			}

			return (base.Release(mode));
		}

		public override bool Show()
		{
			var ok = base.Show();

			if (TargetViewModel != null)
			{
				// Spin steps use fixed deltas instead of a percentage of the value.
				TargetViewModel.UsePercentSpinDelta = false;
			}

			if (_targetVelocityConnection != null)
			{
				_targetVelocityConnection.StartAutoUpdate(1);
			}

			if (_statusWordConnection != null)
			{
				// The status word is read once before auto update starts so the displayed value is
				// current right away.
				UpdateStatusWordValue(_statusWordConnection);

				// The result of Show reflects only whether status word auto update started,
				// replacing the base result.
				ok = _statusWordConnection.StartAutoUpdate(1);
			}


			if (_targetVelocityModel != null)
			{
				_targetVelocityModel.InitModelData();
			}

			if (DetailsViewModel != null)
			{
				DetailsViewModel.InitViewModelsData();
			}

			if (DetailsViewModel != null)
			{
				DetailsViewModel.StartAutoUpdate();
			}

			// Child views are shown only in the maximized panel and hidden otherwise.
			if (IsMaximized)
			{
				if (DetailsViewModel != null)
				{
					DetailsViewModel.Show();
				}
				if (InfoViewModel != null)
				{
					InfoViewModel.Show();
				}
			}
			else
			{
				if (DetailsViewModel != null)
				{
					DetailsViewModel.Hide();
				}
				if (InfoViewModel != null)
				{
					InfoViewModel.Hide();
				}
			}

			return ok;
		}

		private bool UpdateStatusWordValue(IParameterModel statusWordParameter)
		{
			var ok = false;
			if (statusWordParameter != null)
			{
				Int64 statusWord = 0;
				string unit = String.Empty;
				ok = statusWordParameter.GetValue(ref statusWord, ref unit);
				// StatusWord keeps its previous value when the read fails; a successful read is
				// truncated to 16 bits.
				if (ok)
					StatusWord = (UInt16)statusWord;
			}

			return ok;
		}
		protected override bool IsTargetReached()
		{
			Cia402OperationMode currentMode = Cia402OperationMode.Unknown;
			if (DtmAxisProxy.GetOperationMode(ref currentMode))
			{
				if (currentMode == Cia402OperationMode.ProfileVelocityMode)
				{       //Check bit 12 of the statusword
					// In profile velocity mode bit 12 of the status word is read instead of bit
					// 10; any other mode, or a failed mode query, reads bit 10. Example: status
					// word 0x1000 reports reached only in profile velocity mode.
					TargetReached = (((StatusWord >> 12) & 1) == 1);
				}
				else
				{       //Check the target_reached bit of the statusword
					TargetReached = (((StatusWord >> 10) & 1) == 1);
				}
			}
			else
				TargetReached = (((StatusWord >> 10) & 1) == 1);

			return TargetReached;
		}

		public override bool Hide()
		{
			var ok = base.Hide();

			if (_targetVelocityConnection != null)
			{
				_targetVelocityConnection.StopAutoUpdate();
			}

			if (_statusWordConnection != null)
			{
				// As in Show, the result reflects only the status word connection when it exists.
				ok = _statusWordConnection.StopAutoUpdate();
			}

			if (DetailsViewModel != null)
			{
				DetailsViewModel.StopAutoUpdate();
			}

			if (IsMaximized)
			{
				if (DetailsViewModel != null)
				{
					DetailsViewModel.Hide();
				}
				if (InfoViewModel != null)
				{
					InfoViewModel.Hide();
				}
			}

			return ok;
		}

		#endregion
	}
}
