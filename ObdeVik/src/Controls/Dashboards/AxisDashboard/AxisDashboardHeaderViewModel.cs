/*
 * Header view model for one axis dashboard. It mirrors an axis proxy's CIA 402 status,
 * communication status and label into properties that raise change notifications, and it offers
 * minimize and maximize commands. Setting DtmAxisProxy subscribes to the proxy's three change
 * events and seeds the properties, and the handlers then keep them in step. The commands call
 * Minimize or Maximize. These switch the base element's state, flip the MaximizeView/MinimizeView
 * flag pair and tell the panel manager, if InitPanelManager has supplied one, then report the
 * selected dashboard to that manager.
 */
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using System.Windows.Input;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
    internal class AxisDashboardHeaderViewModel : UiElementViewModel
    {
        /// <summary>
        /// The flags start as opposites (true/false), and Maximize and Minimize always set them to
        /// opposite values, so exactly one of them is true at any time.
        /// </summary>
        private bool _maximizeView = true;
        private bool _minimizeView;
        private ICommand _minimizeViewCommand;
        private ICommand _maximizeViewCommand;
        private DtmAxisProxy _dtmAxisProxy;
        private Cia402Status _cia402Status;
        private CommunicationStatus _communicationStatus;
        private IDashboardPanelManager _dashboardPanelManager;

        /// <summary>
        /// The fixed id "AxisDashboardHeader" and the false flag go to the base element unchanged.
        /// </summary>
        public AxisDashboardHeaderViewModel( UiElementViewModel parent ) : base( parent, "AxisDashboardHeader", false )
        {
        }

        /// <summary>
        /// Flag which determines, which view (Minimized/Maximized) is active
        /// </summary>
        public bool MaximizeView
        {
            get
            {
                return _maximizeView;
            }
            set
            {
                _maximizeView = value;
                OnPropertyChanged( "MaximizeView" );
            }
        }

        /// <summary>
        /// Flag which determines, which view (Minimized/Maximized) is active
        /// </summary>
        public bool MinimizeView
        {
            get
            {
                return _minimizeView;
            }
            set
            {
                _minimizeView = value;
                OnPropertyChanged( "MinimizeView" );
            }
        }

        /// <summary>
        /// DTM axis proxy.
        /// </summary>
        public DtmAxisProxy DtmAxisProxy
        {
            get
            {
                return _dtmAxisProxy;
            }
            // A non-null proxy is subscribed first and then read, so the header shows current
            // values before any change event arrives. Assigning null only clears the field and
            // keeps the last status and label values.
            set
            {
                _dtmAxisProxy = value;
                if ( _dtmAxisProxy != null )
                {
                    _dtmAxisProxy.Cia402StateChanged += OnCia402StateChanged;
                    _dtmAxisProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                    _dtmAxisProxy.LabelChanged += OnAxisLabelChanged;

                    // Each assignment goes through the property setters, so bound views get a
                    // PropertyChanged for every seeded value.
                    Cia402Status = _dtmAxisProxy.Cia402Status;
                    CommunicationStatus = _dtmAxisProxy.CommunicationStatus;
                    Label = _dtmAxisProxy.Label;
                }
            }
        }

        /// <summary>
        /// Gets CIA 402 status.
        /// </summary>
        public Cia402Status Cia402Status
        {
            get
            {
                return _cia402Status;
            }
            set
            {
                _cia402Status = value;
                OnPropertyChanged( "Cia402Status" );
            }
        }

        /// <summary>
        /// Gets communication status.
        /// </summary>
        public CommunicationStatus CommunicationStatus
        {
            get
            {
                return _communicationStatus;
            }
            set
            {
                _communicationStatus = value;
                OnPropertyChanged( "CommunicationStatus" );
            }
        }

        /// <summary>
        /// Minimize view command.
        /// </summary>
        public ICommand MinimizeViewCommand
        {
            get
            {
                // Created lazily on first read and cached, so every binding gets the same command
                // instance. Its can-execute check always returns true.
                return _minimizeViewCommand ?? ( _minimizeViewCommand = new DelegateCommand( OnMinimizeView, () => true ) );
            }
        }

        /// <summary>
        /// Maximize view command.
        /// </summary>
        public ICommand MaximizeViewCommand
        {
            get
            {
                return _maximizeViewCommand ?? ( _maximizeViewCommand = new DelegateCommand( OnMaximizeView, () => true ) );
            }
        }

        /// <summary>
        /// Writes the proxy's new label into the inherited Label, which keeps the header text in
        /// step after the initial seed in the DtmAxisProxy setter.
        /// </summary>
        private void OnAxisLabelChanged( object sender, CommonNetLib.Common.LabelChangedEventArgs e )
        {
            Label = e.Label;
        }

        /// <summary>
        /// Handle change of axis CIA 402 status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCia402StateChanged( object sender, Cia402StatusChangedEventArgs e )
        {
            //Handle cia 402 status change
            Cia402Status = e.NewStatus;
        }

        /// <summary>
        /// Handle change of axis communication status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCommunicationStateChanged( object sender, CommunicationStatusChangedEventArgs e )
        {
            //Handle communication status change
            CommunicationStatus = e.NewStatus;
        }

        /// <summary>
        /// The manager receives two calls in order: MinimizeDashboard from inside Minimize, then
        /// UpdateSelectedDashboard with false. Calling Minimize directly skips the selection
        /// update.
        /// </summary>
        private void OnMinimizeView()
        {
            Minimize();

            if ( _dashboardPanelManager != null )
            {
                _dashboardPanelManager.UpdateSelectedDashboard( this, false );
            }
        }

        /// <summary>
        /// Same pattern as OnMinimizeView: MaximizeDashboard from inside Maximize, then
        /// UpdateSelectedDashboard with true.
        /// </summary>
        private void OnMaximizeView()
        {
            Maximize();
            if ( _dashboardPanelManager != null )
            {
                _dashboardPanelManager.UpdateSelectedDashboard( this, true );
            }
        }

        /// <summary>
        /// Initialize panel manager used by the dashboards.
        /// </summary>
        /// <param name="dashboardPanelManager"></param>
        public void InitPanelManager( IDashboardPanelManager dashboardPanelManager )
        {
            _dashboardPanelManager = dashboardPanelManager;
        }

        /// <summary>
        /// Declared with new, so a call through a base-typed reference runs base.Maximize and skips
        /// the flag and manager updates here. The flags and manager are updated whatever
        /// base.Maximize returns, and that result is passed back unchanged.
        /// </summary>
        public new bool Maximize()
        {
            var retVal = base.Maximize( this );

            // After Maximize, MinimizeView is true and MaximizeView is false. Minimize sets the
            // reverse.
            MinimizeView = true;
            MaximizeView = false;

            if ( _dashboardPanelManager != null )
            {
                _dashboardPanelManager.MaximizeDashboard( this );
            }

            return retVal;
        }

        /// <summary>
        /// Hides the base Minimize just as Maximize does. It returns base.Minimize's result, and
        /// the flags and manager update whether or not that call succeeded.
        /// </summary>
        public new bool Minimize()
        {
            var retVal = base.Minimize( this );

            MaximizeView = true;
            MinimizeView = false;

            if ( _dashboardPanelManager != null )
            {
                _dashboardPanelManager.MinimizeDashboard( this );
            }

            return retVal;
        }
    }
}
