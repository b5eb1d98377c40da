/*
 * Lets the dashboard footer's function buttons open dashboard functions and shows the controller's
 * communication status. Each button command is created on first access and forwards its
 * DashboardFunctions value to OnFunctionSelected. That method passes the value to the panel
 * manager given through InitPanelContainer, but only when it is a ControllerDashboardPanelManager.
 * Assigning DtmControllerProxy subscribes to its CommunicationStateChanged event and copies its
 * current status, and later events update CommunicationStatus for the view.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CommonNetLib.Common;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.ControllerDashboard.PanelManager;
using ObdeVik.Controls.Panels.ParameterPanel.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.ManagedProxy.DtmController;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
	internal class ControllerDashboardFooterViewModel : UiElementViewModel
	{
		#region Members

		/// <summary>
		/// Stays null until InitPanelContainer is called, and while null every button click is
		/// dropped by OnFunctionSelected.
		/// </summary>
		private IDashboardPanelManager	_dashboardPanelManager;
		private ICommand				_buttonStartupClickedCommand;
		private ICommand				_buttonRegulationClickedCommand;
		private ICommand				_buttonDiagnosticsClickedCommand;
		private ICommand				_buttonUploadClickedCommand;
		private ICommand				_buttonDownloadClickedCommand;
		private ICommand				_buttonStoreClickedCommand;
		private ICommand				_buttonRestoreClickedCommand;
		private ICommand				_buttonWiringClickedCommand;
		private DtmControllerProxy		_dtmControllerProxy;
		private CommunicationStatus		_communicationStatus;

		#endregion Members

		#region Constructors

		public ControllerDashboardFooterViewModel(UiElementViewModel parent)
			: base(parent, "ControllerDashboardFooter", false)
		{
		}

		#endregion Constructors

		#region Properties

		public DtmControllerProxy DtmControllerProxy
		{
			get
			{
				return _dtmControllerProxy;
			}
			set
			{
				_dtmControllerProxy = value;
				// Assigning null clears the field but leaves CommunicationStatus at its last
				// value.
				if (_dtmControllerProxy != null)
				{
					// Each assignment adds this handler to the new proxy's event.
					_dtmControllerProxy.CommunicationStateChanged += OnCommunicationStateChanged;
					// Copies the current status so the view is correct before the first change
					// event arrives.
					this.CommunicationStatus = _dtmControllerProxy.CommunicationStatus;
				}
			}
		}

		public CommunicationStatus CommunicationStatus
		{
			get
			{
				return _communicationStatus;
			}
			set
			{
				_communicationStatus = value;
				// Raised on every set, even when the new value equals the old one.
				base.OnPropertyChanged("CommunicationStatus");
			}
		}


		public ICommand ButtonStartupClickedCommand
		{
			get
			{
				// The command is created on the first get and cached, so later gets return the
				// same instance, and its can-execute delegate returns true, so the command never
				// disables the button; the other button commands below follow the same pattern.
				return _buttonStartupClickedCommand ?? (_buttonStartupClickedCommand = new DelegateCommand(OnButtonStartupClicked, () => { return true; }));
			}
		}

		public ICommand ButtonRegulationClickedCommand
		{
			get
			{
				return _buttonRegulationClickedCommand ?? (_buttonRegulationClickedCommand = new DelegateCommand(OnButtonRegulationClicked, () => { return true; }));
			}
		}

		public ICommand ButtonDiagnosticsClickedCommand
		{
			get
			{
				return _buttonDiagnosticsClickedCommand ?? (_buttonDiagnosticsClickedCommand = new DelegateCommand(OnButtonDiagnosticsClicked, () => { return true; }));
			}
		}

		public ICommand ButtonUploadClickedCommand
		{
			get
			{
				return _buttonUploadClickedCommand ?? (_buttonUploadClickedCommand = new DelegateCommand(OnButtonUploadClicked, () => { return true; }));
			}
		}

		public ICommand ButtonDownloadClickedCommand
		{
			get
			{
				return _buttonDownloadClickedCommand ?? (_buttonDownloadClickedCommand = new DelegateCommand(OnButtonDownloadClicked, () => { return true; }));
			}
		}

		public ICommand ButtonStoreClickedCommand
		{
			get
			{
				return _buttonStoreClickedCommand ?? (_buttonStoreClickedCommand = new DelegateCommand(OnButtonStoreClicked, () => { return true; }));
			}
		}

		public ICommand ButtonRestoreClickedCommand
		{
			get
			{
				return _buttonRestoreClickedCommand ?? (_buttonRestoreClickedCommand = new DelegateCommand(OnButtonRestoreClicked, () => { return true; }));
			}
		}

		public ICommand ButtonWiringClickedCommand
		{
			get
			{
				return _buttonWiringClickedCommand ?? (_buttonWiringClickedCommand = new DelegateCommand(OnButtonWiringClicked, () => { return true; }));
			}
		}

		#endregion Properties

		#region Methods

		private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs e)
		{
			// Ignores events whose sender is not a DtmControllerProxy, but does not check that the
			// sender is the proxy currently assigned.
			if (sender is DtmControllerProxy)
			{
				// Goes through the property setter so that PropertyChanged is raised for the view.
				this.CommunicationStatus = e.NewStatus;
			}
		}

		private void OnButtonStartupClicked()
		{
			OnFunctionSelected(DashboardFunctions.StartupWizard);
		}

		private void OnButtonRegulationClicked()
		{
			OnFunctionSelected(DashboardFunctions.RegulationTuning);
		}

		private void OnButtonDiagnosticsClicked()
		{
			OnFunctionSelected(DashboardFunctions.Diagnostics);
		}
		private void OnButtonUploadClicked()
		{
			OnFunctionSelected(DashboardFunctions.Upload);
		}

		private void OnButtonDownloadClicked()
		{
			OnFunctionSelected(DashboardFunctions.Download);
		}

		private void OnButtonStoreClicked()
		{
			OnFunctionSelected(DashboardFunctions.Store);
		}

		private void OnButtonRestoreClicked()
		{
			OnFunctionSelected(DashboardFunctions.Restore);
		}

		private void OnButtonWiringClicked()
		{
			OnFunctionSelected(DashboardFunctions.Wiring);
		}

		/// <summary>
		/// Must run before the footer buttons can have any effect, because OnFunctionSelected drops
		/// clicks while the manager is unset.
		/// </summary>
		public void InitPanelContainer(IDashboardPanelManager dashboardPanelManager)
		{
			_dashboardPanelManager = dashboardPanelManager;
		}

		private void OnFunctionSelected(DashboardFunctions function)
		{
			// The type test is also false for null, so when no manager is set, or the manager is
			// another IDashboardPanelManager type, the click is silently ignored.
			if (_dashboardPanelManager is ControllerDashboardPanelManager)
			{
				((ControllerDashboardPanelManager)_dashboardPanelManager).OnDashboardFunctionSelected(new GenericEventArgs<DashboardFunctions>(function));
			}
		}
		#endregion Methods
	}
}
