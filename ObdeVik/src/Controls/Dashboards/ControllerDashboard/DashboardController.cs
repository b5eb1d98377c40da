/*
 * Holds the view models for the controller dashboard's header and content. The header model
 * subscribes to a DtmControllerProxy's communication and EtherCAT state events. It copies the
 * proxy's current statuses when the proxy is assigned and republishes each later change as a
 * bindable property. Its minimize and maximize commands flip a pair of opposite button flags. Once
 * InitPanelManager has supplied a dashboard panel manager, they also tell that manager to resize
 * the dashboard and update the selection. The content model only exposes fixed values: empty
 * label, no navigation, no resizing and no scroll bar.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.Controls.Panels.PanelContainer.Classes;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.Controls.Classes.UiElement;
using CommonNetLib.MvvmFramework.Models;
using CommonNetLib.MvvmFramework.Commands;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
    internal class ControllerDashboardHeaderViewModel : UiElementViewModel
    {
        public ControllerDashboardHeaderViewModel(UiElementViewModel parent) : base (parent, "ControllerDashboardHeader", false)
        {
        }

        /// <summary>
        /// Runs when the proxy raises its event; only events whose sender is a DtmControllerProxy
        /// update the bound status, which raises PropertyChanged for the view.
        /// </summary>
        private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs e)
        {
            if (sender is DtmControllerProxy)
            {
                this.CommunicationStatus = e.NewStatus;
            }
        }

        private void OnEthercatStateChanged(object sender, EthercatStatusChangedEventArgs e)
        {
            if (sender is DtmControllerProxy)
            {
                this.EthercatStatus = e.NewStatus;
            }
        }

        #region Properties        

        /// <summary>
        /// True while the maximize action is offered; it starts true, and after Maximize or
        /// Minimize runs it is always the opposite of MinimizeView.
        /// </summary>
        private bool _maximizeView = true;
        public bool MaximizeView
        {
            get { return _maximizeView; }
            set
            {
                _maximizeView = value;
                OnPropertyChanged("MaximizeView");
            }
        }

        private bool _minimizeView;
        public bool MinimizeView
        {
            get { return _minimizeView; }
            set
            {
                _minimizeView = value;
                OnPropertyChanged("MinimizeView");
            }
        }

        private ICommand _minimizeViewCommand;
        public ICommand MinimizeViewCommand
        {
            get
            {
                // The command is created on first read and reused afterwards, and it can always
                // execute, so bindings keep the same instance.
                return _minimizeViewCommand ?? (_minimizeViewCommand = new DelegateCommand(OnMinimizeView, () => true));
            }
        }

        private ICommand _maximizeViewCommand;
        public ICommand MaximizeViewCommand
        {
            get
            {
                return _maximizeViewCommand ?? (_maximizeViewCommand = new DelegateCommand(OnMaximizeView, () => true));
            }
        }
        #endregion
        #region Bound properties
        
        private DtmControllerProxy _dtmControllerProxy;
        public DtmControllerProxy DtmControllerProxy 
        { 
            get
            {
                return _dtmControllerProxy;
            }
            set
            {
                // Subscribing and then copying the current statuses lets the header start from the
                // proxy's present state and then follow its events; assigning null stores null and
                // leaves the last statuses shown.
                _dtmControllerProxy = value;
                if (_dtmControllerProxy != null)
                {
                    _dtmControllerProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                    _dtmControllerProxy.EthercatStateChanged += OnEthercatStateChanged;                    

                    this.CommunicationStatus = _dtmControllerProxy.CommunicationStatus;
                    this.EthercatStatus = _dtmControllerProxy.EthercatStatus;
                }
            }
        }

        private CommunicationStatus _communicationStatus;
        public CommunicationStatus CommunicationStatus
        {
            get
            {
                return _communicationStatus;
            }
            set
            {
                _communicationStatus = value;
                OnPropertyChanged("CommunicationStatus");
            }
        }

        private EthercatStatus _ethercatStatus;
        public EthercatStatus EthercatStatus
        {
            get
            {
                return _ethercatStatus;
            }
            set
            {
                _ethercatStatus = value;
                OnPropertyChanged("EthercatStatus");
            }
        }

        #endregion

        private IDashboardPanelManager _dashboardPanelManager;
        /// <summary>
        /// Until this is called, minimize and maximize only change the header's own flags and the
        /// base view model state, and no panel manager is told.
        /// </summary>
        public void InitPanelManager(IDashboardPanelManager dashboardPanelManager)
        {
            _dashboardPanelManager = dashboardPanelManager;
        }

        /// <summary>
        /// The manager gets two calls in this order: MinimizeDashboard from inside Minimize, then
        /// UpdateSelectedDashboard with false; OnMaximizeView does the same with MaximizeDashboard
        /// and true.
        /// </summary>
        private void OnMinimizeView()
        {
            Minimize();
            if (_dashboardPanelManager != null)
            {
                _dashboardPanelManager.UpdateSelectedDashboard(this, false);
            }            
        }

        private void OnMaximizeView()
        {
            Maximize();            
            if (_dashboardPanelManager != null)
            {
                _dashboardPanelManager.UpdateSelectedDashboard(this, true);
            }
        }
        /// <summary>
        /// Returns the base view model's result unchanged; the flags are set and the panel manager
        /// is called whether that result is true or false.
        /// </summary>
        public bool Maximize()
        {
            bool result = base.Maximize(this);
            MinimizeView = true;
            MaximizeView = false;
            
            if (_dashboardPanelManager != null)
            {            
                _dashboardPanelManager.MaximizeDashboard(this);
            }            

            return result;
        }

        public bool Minimize()
        {
            bool result = base.Minimize(this);
            MaximizeView = true;
            MinimizeView = false;

            if (_dashboardPanelManager != null)
            {
                _dashboardPanelManager.MinimizeDashboard(this);
            }
                        
            return result;
        }
        
    }
    

    public class ControllerDashboardContentViewModel : ModelBase
    {
        private IDashboardPanelManager _dashboardPanelManager;       

        public PanelContainerHeaderViewModelBase HeaderViewModel { get; set; }

        /// <summary>
        /// All of these values are fixed: the content has no label, no navigation arrows, no resize
        /// state and no scroll bar, and the command properties hold only what a caller assigns.
        /// </summary>
        public string Label
        {
            get
            {
                return string.Empty;
            }
        }

        public bool NavigationLeft
        {
            get
            {
                return false;
            }
        }

        public bool NavigationRight
        {
            get
            {
                return false;
            }
        }

        public System.Windows.Input.ICommand NavigateLeftCommand { get; set; }

        public System.Windows.Input.ICommand NavigateRightCommand { get; set; }

        public bool MaximizeView
        {
            get
            {
                return false;
            }
        }
        public System.Windows.Input.ICommand MaximizeViewCommand { get; set; }

        public bool MinimizeView
        {
            get
            {
                return false;
            }
        }
        public System.Windows.Input.ICommand MinimizeViewCommand { get; set; }

        public bool IsScrollBarEnabled
        {
            get
            {
                return false;
            }
        }

        

        public void InitPanelContainer(IDashboardPanelManager dashboardPanelManager)
        {
            _dashboardPanelManager = dashboardPanelManager;            
        }
    }
}
