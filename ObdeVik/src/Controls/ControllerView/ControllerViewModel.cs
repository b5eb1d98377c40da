using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CommonNetLib.Common;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.Services;
using CommonNetLib.MvvmFramework.Services.Dialogs;
using ObdeVik.Common;
using ObdeVik.Common.ViewModelMapping;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.ControllerView.Interfaces;
using ObdeVik.Controls.Dashboards.ControllerDashboard;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Dashboards.DashboardContainer.Classes;
using ObdeVik.Controls.Dashboards.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;

namespace ObdeVik.Controls.ControllerView
{
    /// <summary>
    ///   Data context for <see cref = "ControllerView" />.
    /// </summary>
    public class ControllerViewModel : UiElementViewModel, IInteropCallbackInit, IDashboardNavigationValidation
    {
        #region Constants, Members

        private const string AxisViewGridName = "AxisViewGrid";

        private IControllerViewModelCallback _controllerViewModelCallback;
        private CommunicationStatus _controllerCommunicationStatus;
        private EthercatStatus _controllerEthercatStatus;
        private bool _isViewMaximized;

        // InitializeThread from Classes namespace
        private InitializeThread _initializeThread;

        private bool _isControllerDashboardUiInitialized;
        private bool _isAxisDashboardUiInitialized;
        private bool _controllerDashboardNavigationCompleted;
        private bool _axisDashboardNavigationCompleted;

        // Grid columns parameters
        private bool _dashboardMaximized;

        private GridLength _dashboardPanelWidth;
        private GridLength _dashboardSplitterWidth;
        private GridLength _hiddenDashboardPanelWidth;
        private GridLength _leftPaneWidth = new GridLength(314, GridUnitType.Pixel);
        private GridLength _rigthPaneWidth = new GridLength(1, GridUnitType.Star);

        // View level members
        private ControllerView _controllerView;

        private Grid _axisViewGrid;
        private CommonNetLib.Controls.WaitCursor.WaitCursor _waitCursor;
        private ControllerViewFunctions _activeViewFunctions = new ControllerViewFunctions();

        // ManagedProxy members
        private DtmControllerProxy _dtmController;

        private DtmAxisProxy _dtmAxisProxy;

        private ICommand _parametersCommand;

        private ICommand _uploadCommand;

        private ICommand _lostFocusCommand;
        private ICommand _showHelpCommand;
        private ICommand _refreshDynamicHelpCommand;

        // ViewModels
        private ControllerHeaderViewModel _controllerHeaderViewModel;

        private ControllerDashboardViewModel _controllerDashboardViewModel;
        private AxisDashboardContainerViewModel _axisDashboardContainerViewModel;


        #endregion

        #region Constructor

        /// <summary>
        ///   Merges ObdeVik's labels into the common resource dictionary and registers the dialog
        ///   service, once, before the first view model is built.
        /// </summary>
        static ControllerViewModel()
        {
            ResourceDictionaries.ResourceDictionary.MergedDictionaries.Add((ResourceDictionary) Application.LoadComponent(new Uri("/ObdeVik;component/Themes/Generic.xaml", UriKind.Relative)));
            ServiceLocator.Register<IDialogService>(new DialogService(new WindowViewModelMappings()));
        }

        /// <summary>
        ///   Initialize a new instance of the <see cref = "ControllerViewModel" /> class.
        /// </summary>
        public ControllerViewModel()
            : base("ControllerView")
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The initialize thread is resumed only once both the controller dashboard and the axis
        /// dashboard have reported that their UI is ready. The two handlers can fire in either
        /// order, so whichever one arrives second does the resume.
        /// </summary>
        private void OnControllerDashboardUiInitialized(object sender, EventArgs e)
        {
            _isControllerDashboardUiInitialized = true;
            if (IsReadyToRunInitializeThread())
            {
                if (_initializeThread != null)
                {
                    _initializeThread.Resume();
                }
            }
        }

        /// <summary>
        /// This is the counterpart of OnControllerDashboardUiInitialized. If the thread has not
        /// been created yet, InitializeDashboard checks the same readiness condition after Run.
        /// </summary>
        private void OnAxisDashboardUiInitialized(object sender, EventArgs e)
        {
            _isAxisDashboardUiInitialized = true;
            if (IsReadyToRunInitializeThread())
            {
                if (_initializeThread != null)
                {
                    _initializeThread.Resume();
                }
            }
        }

        /// <summary>
        ///   Called whenever a <see cref = "AxisDashboardViewModel" /> property is changed.
        /// </summary>
        /// <param name = "sender"> Event sender. </param>
        /// <param name = "e"> Event argument. </param>
        private void OnAxisDashboardPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                UpdateControllerHeaderVisibility();
            }
        }

        /// <summary>
        /// The header's axis label follows the visibility of the axis dashboard, and the combined
        /// label is re-sent because its " - axis" suffix depends on that same visibility.
        /// </summary>
        private void UpdateControllerHeaderVisibility()
        {
            if (_controllerHeaderViewModel != null && _axisDashboardContainerViewModel != null)
            {
                _controllerHeaderViewModel.AxisLabelVisible = _axisDashboardContainerViewModel.IsVisible;
                OnLabelChanged(Label);
            }
        }


        private void OnControllerDashboardFunctionSelected(object sender, GenericEventArgs<DashboardFunctions> genericEventArgs)
        {
            switch (genericEventArgs.Parameter)
            {
                case DashboardFunctions.Store:
                    Store();
                    break;
                case DashboardFunctions.Restore:
                    Restore();
                    break;
                case DashboardFunctions.Upload:
                    Upload();
                    break;
                case DashboardFunctions.Download:
                    Download();
                    break;
                case DashboardFunctions.Wiring:
                    MessageBox.Show("Wiring");
                    break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///   A command that initiates view parameters
        /// </summary>
        public ICommand ParametersCommand
        {
            get
            {
                return _parametersCommand ??
                       (_parametersCommand = new DelegateCommand(OnParameters, () => true));
            }
        }

        /// <summary>
        ///   A command that initiates hardware upload
        /// </summary>
        public ICommand UploadCommand
        {
            get { return _uploadCommand ?? (_uploadCommand = new DelegateCommand(OnUpload, () => true)); }
        }

        /// <summary>
        ///   A command that initiates LostFocus event handler
        /// </summary>
        public ICommand LostFocusCommand
        {
            get { return _lostFocusCommand ?? (_lostFocusCommand = new DelegateCommand<RoutedEventArgs>(OnLostFocus, e => true)); }
        }

        /// <summary>
        /// A command that shows the help text specified by the given help ID. 
        /// </summary>
        /// <remarks>
        /// The maximum number of characters of a help text is 512 including the terminating character.
        /// If the help text is longer it will be split automatically into pieces of the maximum size.
        /// This means that one call of the help text display might lead to more than one window being displyed.
        /// </remarks>
        /// <see cref="DtmControllerProxy"/>
        /// <seealso cref="DtmAxisProxy"/>
        public ICommand ShowHelpCommand
        {
            get {return _showHelpCommand ?? (_showHelpCommand = new DelegateCommand<uint>(OnShowHelp, e => true)); }
        }

        /// <summary>
        /// A command that refreshes the dynamic help text specified by the given help ID.
        /// <remarks>
        /// The maximum number of characters of a help text is 512 including the terminating character.
        /// </remarks>
        /// </summary>
        /// <see cref="DtmControllerProxy"/>
        /// <seealso cref="DtmAxisProxy"/>
        public ICommand RefreshDynamicHelpCommand
        {
            get {return _refreshDynamicHelpCommand ?? (_refreshDynamicHelpCommand = new DelegateCommand<uint>(OnRefreshDynamicHelp, e => true)); }
        }

        public ControllerHeaderViewModel ControllerHeaderViewModel
        {
            get
            {
                if (_controllerHeaderViewModel == null)
                {
                    // Creating the header also subscribes to its events, and it starts with the
                    // maximize button shown.
                    _controllerHeaderViewModel = new ControllerHeaderViewModel(this);
                    _controllerHeaderViewModel.SelectedAxisChanged += OnSelectedAxisChanged;
                    _controllerHeaderViewModel.ViewMaximized += OnViewMaximized;
                    _controllerHeaderViewModel.ViewRestoredToNormalSize += OnViewRestoredToNormalSize;
                    _controllerHeaderViewModel.MaximizeView = true;
                }
                return _controllerHeaderViewModel;
            }
        }

        public ControllerDashboardViewModel ControllerDashboardViewModel
        {
            get
            {
                // This stays null until a controller proxy has been set, so it is created only
                // after InitDtmController.
                if (_controllerDashboardViewModel == null && _dtmController != null)
                {
                    _controllerDashboardViewModel = new ControllerDashboardViewModel(this) {DtmController = DtmController};
                    _controllerDashboardViewModel.DashboardFunctionSelected += OnControllerDashboardFunctionSelected;
                    _controllerDashboardViewModel.DashboardUiInitialized += OnControllerDashboardUiInitialized;
                    _controllerDashboardViewModel.NavigationCompleted += OnControllerDashboardNavigationCompleted;
                }
                return _controllerDashboardViewModel;
            }
        }

        public AxisDashboardContainerViewModel AxisDashboardContainerViewModel
        {
            get
            {
                // The axis list is cast directly to List<DtmAxisProxy>, which requires
                // _dtmController to be set and DtmAxes to be that type.
                if (_axisDashboardContainerViewModel == null)
                {
                    _axisDashboardContainerViewModel = new AxisDashboardContainerViewModel(this)
                                                           {
                                                               DtmAxisItems = (List<DtmAxisProxy>) _dtmController.DtmAxes,
                                                               DtmController = _dtmController,
                                                               CurrentDtmAxis = CurrentDtmAxis
                                                           };
                    _axisDashboardContainerViewModel.CreateViewModels();
                    _axisDashboardContainerViewModel.AxisDashboardUiInitialized += OnAxisDashboardUiInitialized;
                    _axisDashboardContainerViewModel.NavigationCompleted += OnAxisDashboardContainerNavigationCompleted;
                    _axisDashboardContainerViewModel.PropertyChanged += OnAxisDashboardPropertyChanged;
                }
                return _axisDashboardContainerViewModel;
            }
        }

        /// <summary>
        /// The label has the form "controller - axis", for example "Ctrl1 - X". The axis part is
        /// added only while the axis dashboard is visible and an axis is selected; with no
        /// controller, it falls back to an empty string.
        /// </summary>
        public string Label
        {
            get {
                string label = "";
                if (_dtmController != null)
                {
                    label = _dtmController.Label;
                }
                if (_axisDashboardContainerViewModel != null && _axisDashboardContainerViewModel.IsVisible && _dtmAxisProxy != null)
                {
                    label += " - " + _dtmAxisProxy.Label;
                }
                return label;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the view is in maximized state.
        /// </summary>
        public bool IsViewMaximized
        {
            get { return _isViewMaximized; }
            set
            {
                _isViewMaximized = value;
                OnPropertyChanged("IsViewMaximized");
            }
        }

        /// <summary>
        ///   Gets or sets the communication status of the parameter connection.
        /// </summary>
        public CommunicationStatus ControllerCommunicationStatus
        {
            get { return _controllerCommunicationStatus; }
            set
            {
                _controllerCommunicationStatus = value;
                OnPropertyChanged("ControllerCommunicationStatus");
            }
        }

        /// <summary>
        ///   Gets or sets the Ethercat status of the parameter connection.
        /// </summary>
        public EthercatStatus ControllerEthercatStatus
        {
            get { return _controllerEthercatStatus; }
            set
            {
                _controllerEthercatStatus = value;
                OnPropertyChanged("ControllerEthercatStatus");
            }
        }

        /// <summary>
        /// Gets the controller proxy holding data directories for controller and axes.
        /// </summary>
        public DtmControllerProxy DtmController
        {
            get { return _dtmController; }
        }

        /// <summary>
        /// Gets or sets current axis proxy holding axis data directories.
        /// </summary>
        public DtmAxisProxy CurrentDtmAxis
        {
            get { return _dtmAxisProxy; }
            // The LabelChanged handler moves from the old axis to the new one so that only the
            // current axis updates the label. The new axis is passed on to the axis dashboard if
            // it exists, and the combined label is re-published.
            set
            {
                if (_dtmAxisProxy != null)
                {
                    _dtmAxisProxy.LabelChanged -= OnAxisLabelChanged;
                }
                _dtmAxisProxy = value;
                if (_dtmAxisProxy != null)
                {
                    _dtmAxisProxy.LabelChanged += OnAxisLabelChanged;
                }
                if (_axisDashboardContainerViewModel != null)
                {
                    _axisDashboardContainerViewModel.CurrentDtmAxis = CurrentDtmAxis;
                }
                OnPropertyChanged("CurrentDtmAxis");
                OnLabelChanged(Label);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the dashboard is maximized.
        /// </summary>
        public bool DashboardMaximized
        {
            get { return _dashboardMaximized; }
            set
            {
                _dashboardMaximized = value;
                OnPropertyChanged("DashboardMaximized");
            }
        }

        /// <summary>
        /// Gets or sets the size of the main dashboard's panel column.
        /// </summary>
        public GridLength DashboardPanelWidth
        {
            get { return _dashboardPanelWidth; }
            set
            {
                _dashboardPanelWidth = value;
                OnPropertyChanged("DashboardPanelWidth");
            }
        }

        /// <summary>
        /// Gets or sets the size of the main dashboard's splitter.
        /// </summary>
        public GridLength DashboardSplitterWidth
        {
            get { return _dashboardSplitterWidth; }
            set
            {
                _dashboardSplitterWidth = value;
                OnPropertyChanged("DashboardSplitterWidth");
            }
        }

        /// <summary>
        /// Gets or sets the size of the hidden opposite panel next to the main dashboard.
        /// </summary>
        public GridLength HiddenDashboardPanelWidth
        {
            get { return _hiddenDashboardPanelWidth; }
            set
            {
                _hiddenDashboardPanelWidth = value;
                OnPropertyChanged("HiddenDashboardPanelWidth");
            }
        }

        /// <summary>
        /// Gets the identifier of the active view.
        /// </summary>
        public int ActiveView
        {
            get
            {
                int viewId = 0;
                if (_activeViewFunctions != null)
                {
                    viewId = _activeViewFunctions.FunctionId;
                }
                return viewId;
            }
        }

        public ControllerViewFunctions ActiveViewFunctions   
        {
            get { return _activeViewFunctions; }
        }

        /// <summary>
        /// Gets or sets the width of the right pane.
        /// </summary>
        public GridLength RightPaneWidth
        {
            get { return _rigthPaneWidth; }
            set
            {
                _rigthPaneWidth = value;
                OnPropertyChanged("RightPaneWidth");
            }
        }

        /// <summary>
        /// Gets or sets the width of the left pane.
        /// </summary>
        public GridLength LeftPaneWidth
        {
            get { return _leftPaneWidth; }
            set
            {
                _leftPaneWidth = value;
                OnPropertyChanged("LeftPaneWidth");
            }
        }

        #endregion

        #region IInteropCallbackInit Interface

        /// <summary>
        /// A view-model can implement IInteropCallback to establish a communication channel with its view.
        /// </summary>
        /// <param name="callback">A object implementing the view-model's callback interface (inherits from IInteropCallback).</param>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            // Only callbacks of type IControllerViewModelCallback are accepted; anything else is
            // rejected and the current callback is kept.
            var asCallback = callback as IControllerViewModelCallback;
            if (asCallback != null)
            {
                _controllerViewModelCallback = asCallback;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reset the callback to the view from the view-model.
        /// </summary>
        public void ResetCallbackInterface()
        {
            _controllerViewModelCallback = null;
        }

        /// <summary>
        /// Return the registered callback interface to the view.
        /// </summary>
        /// <returns></returns>
        public IInteropCallback GetCallbackInterface()
        {
            return _controllerViewModelCallback as IInteropCallback;
        }

        #endregion

        #region IDashboardNavigationValidation Interface

        /// <summary>
        /// Is called when ControllerView is prepared to navigate to a specific function. From sites where the
        /// ControllerView (or one of its dashboards) is used, the navigation status is checked according to the
        /// given ControllerViewFunctions.
        /// </summary>
        /// <param name="functions">The functions for navigation.</param>
        /// <param name="showMsg">Displays a warning message box if navigation not valid.</param>
        /// <returns>True if reading the refId is possible, false otherwise</returns>
        public bool ValidateNavigateToFunction(ControllerViewFunctions functions, bool showMsg)
        {
            bool bRes = false;
            // Without a registered callback or functions, navigation is reported as invalid.
            if (_controllerViewModelCallback != null && functions != null)
            {
                bRes = _controllerViewModelCallback.ValidateShowView(functions.FunctionId, showMsg);
            }
            return bRes;
        }

        #endregion

        #region Communication and GUI events handling methods

        /// <summary>
        /// Stores the controller view and looks up its axis view grid.
        /// </summary>
        /// <param name="controllerView">The controller view.</param>
        public void InitView(ControllerView controllerView)
        {
            _controllerView = controllerView;
            if (_controllerView != null)
            {
                // If the named grid is not found, the previous _axisViewGrid is kept. The maximize
                // and minimize methods then do nothing to the columns.
                var axisViewGrid = DashboardHelper.FindGridInVisualTreeByName(_controllerView, AxisViewGridName);
                if (axisViewGrid != null)
                {
                    _axisViewGrid = axisViewGrid;
                }
            }
        }

        /// <summary>
        /// This is true only after both dashboard UI-initialized events have been received. Neither
        /// flag is ever reset in the code shown.
        /// </summary>
        private bool IsReadyToRunInitializeThread()
        {
            return _isControllerDashboardUiInitialized && _isAxisDashboardUiInitialized;
        }

        /// <summary>
        /// The controller events are subscribed before the header is initialized and the first axis
        /// is selected. A null proxy is ignored, yet the method still returns true.
        /// </summary>
        public bool InitDtmController(DtmControllerProxy dtmControllerProxy)
        {
            if (dtmControllerProxy != null)
            {
                _dtmController = dtmControllerProxy;
                _dtmController.CommunicationStateChanged += OnCommunicationStateChanged;
                _dtmController.EthercatStateChanged += OnEthercatStateChanged;
                _dtmController.LabelChanged += OnControllerLabelChanged;

                ControllerHeaderViewModel.InitDtmController(_dtmController);
                InitInitialDtmAxis(dtmControllerProxy);
            }
            return true;
        }

        private void InitInitialDtmAxis(DtmControllerProxy dtmControllerProxy)
        {
            // When the axis list is missing, empty or not a List<DtmAxisProxy>, no axis is
            // selected and CurrentDtmAxis stays as it was.
            var dtmAxisProxies = dtmControllerProxy.DtmAxes as List<DtmAxisProxy>;

            if (dtmAxisProxies != null && dtmAxisProxies.Count > 0)
            {
                CurrentDtmAxis = dtmAxisProxies[0];
            }
        }

        protected virtual void OnParameters()
        {
            // The number is a packed view identifier: ShowView unpacks it through
            // ControllerViewFunctions.Init, and if it is not recognised, the request is handed to
            // the parent through the callback.
            ShowView(ControllerViewFunctions.ParameterDictionaryFunctionId);
        }

        protected virtual void OnUpload()
        {
        }

        protected virtual void OnLostFocus(RoutedEventArgs e)
        {
        }

        protected virtual void OnShowHelp(uint helpId)
        {
            if (_dtmController != null)
            {
                _dtmController.ShowHelp(helpId);
            }
        }

        protected virtual void OnRefreshDynamicHelp(uint helpId)
        {
            if (_dtmController != null)
            {
                _dtmController.RefreshDynamicHelp(helpId);
            }
        }

        public void EnableUserInteraction(Visual myVisual, bool enable)
        {
            if (myVisual != null)
            {
                // This walks the whole visual subtree recursively and sets IsHitTestVisible on
                // every UIElement. The root visual itself is not changed.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
                {
                    var v = (Visual) VisualTreeHelper.GetChild(myVisual, i);
                    var ui = v as UIElement;
                    if (ui != null)
                    {
                        ui.IsHitTestVisible = enable;
                    }
                    EnableUserInteraction(v, enable);
                }
            }
        }

        /// <summary>
        ///   Helper method for set default function if there are no active views.
        ///   In this case the active view will be a Panel view and maximization flag isn't set
        /// </summary>
        private void CheckDefaultFunctionId(ref ControllerViewFunctions functionIds)
        {
            // All-zero dashboard functions are replaced by the default: Panels on both dashboards,
            // axis 1 and no maximization.
            if (functionIds != null
                && functionIds.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.None
                &&
                functionIds.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.None)
            {
                functionIds.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Panels;
                functionIds.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Panels;
                functionIds.AxisNumber = 1;
                functionIds.MaximizeFlag = 0;
            }
        }

        public bool ShowView(int functionId)
        {
            bool bRes = false;

            // If Init rejects the id, the request is forwarded to the parent through
            // ShowSiblingView. That returns false when no callback is registered.
            var functionIds = new ControllerViewFunctions();
            if (functionIds.Init(functionId))
            {
                // if there are no active views then set active view as a default panels view
                CheckDefaultFunctionId(ref functionIds);

                // This compares references. functionIds is always a new instance, so every
                // successful ShowView navigates again.
                if (_activeViewFunctions != functionIds)
                {
                    _activeViewFunctions = functionIds;
                    NavigateTo(functionIds);
                }
                bRes = true;
            }
            // send this view to parent
            else if (_controllerViewModelCallback != null)
            {
                bRes = _controllerViewModelCallback.ShowSiblingView(functionId);
            }
            return bRes;
        }

        /// <summary>
        /// Initiates navigation within the dashboard(es)
        /// </summary>
        /// <param name="functionIds">Flags combining required functions.</param>
        private void NavigateTo(ControllerViewFunctions functionIds)
        {
            // The thread is suspended while its priority is changed to the target functions, and
            // is then resumed.
            if (_initializeThread != null)
            {
                _initializeThread.Suspend();
                _initializeThread.RedefinePriority(functionIds);
                _initializeThread.Resume();
            }
            // Both flags are cleared so that the wait cursor is hidden only after both dashboards
            // report completion of this navigation.
            _controllerDashboardNavigationCompleted = false;
            _axisDashboardNavigationCompleted = false;
            DisplayNavigationWaitCursor(functionIds);
            if (_controllerHeaderViewModel != null)
            {
                _controllerHeaderViewModel.NavigateToAxis(functionIds.AxisNumber);
            }
            if (_controllerDashboardViewModel != null)
            {
                _controllerDashboardViewModel.NavigateTo(functionIds);
            }
            if (_axisDashboardContainerViewModel != null)
            {
                _axisDashboardContainerViewModel.NavigateTo(functionIds, false);
            }
        }

        private void DisplayNavigationWaitCursor(ControllerViewFunctions functionIds)
        {
            // A wait cursor is shown only when at least one dashboard has a target function. Any
            // earlier cursor is disposed first so that only one is active.
            if (functionIds.AxisDashboard != 0 || functionIds.ControllerDashboard != 0)
            {
                if (_waitCursor != null)
                {
                    _waitCursor.Dispose();
                }
                _waitCursor = new CommonNetLib.Controls.WaitCursor.WaitCursor(Cursors.Arrow);
            }
        }

        private void OnControllerDashboardNavigationCompleted(object sender, EventArgs eventArgs)
        {
            _controllerDashboardNavigationCompleted = true;
            CheckAndSetUserInteraction();
        }

        private void OnAxisDashboardContainerNavigationCompleted(object sender, EventArgs eventArgs)
        {
            _axisDashboardNavigationCompleted = true;
            CheckAndSetUserInteraction();
        }

        private void HideWaitCursor()
        {
            // Disposing the cursor has to happen on the view's dispatcher thread, so calls from
            // other threads are marshalled back synchronously. Without a view or without a cursor,
            // this does nothing.
            if (_controllerView != null && _controllerView.Dispatcher != null && _waitCursor != null)
            {
                if (_controllerView.Dispatcher.CheckAccess())
                {
                    _waitCursor.Dispose();
                }
                else
                {
                    _controllerView.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(HideWaitCursor));
                }
            }
        }

        /// <summary>
        /// The wait cursor is hidden only after both navigation-completed events have arrived since
        /// the last NavigateTo.
        /// </summary>
        private void CheckAndSetUserInteraction()
        {
            if (_controllerDashboardNavigationCompleted && _axisDashboardNavigationCompleted)
            {
                HideWaitCursor();
            }
        }

        /// <summary>
        /// Hides one of the dashboards, the visibility will be restored by calling MaximizeDashboard.
        /// </summary>
        /// <param name="dashboardType">Which dashboard is to be minimized?.</param>
        public void MinimizeDashboard(DashboardType dashboardType)
        {
            // This restores the column widths that MaximizeDashboard saved. The core dashboard
            // uses column 0, the other dashboard uses column 2, and column 1 is the splitter.
            // Every index is bounds-checked because the grid's columns may differ.
            if (DashboardMaximized == true)
            {
                if (_axisViewGrid != null && _axisViewGrid.Dispatcher != null)
                {
                    if (_axisViewGrid.Dispatcher.CheckAccess())
                    {
                        int leftColumnIndexPane = (dashboardType == DashboardType.Controller) ? 0 : 2;
                        int rightColumnIndexPane = (leftColumnIndexPane == 2) ? 0 : 2;
                        if (_axisViewGrid.ColumnDefinitions.Count > leftColumnIndexPane)
                        {
                            _axisViewGrid.ColumnDefinitions[leftColumnIndexPane].Width = DashboardPanelWidth;
                        }
                        if (_axisViewGrid.ColumnDefinitions.Count > 1)
                        {
                            _axisViewGrid.ColumnDefinitions[1].Width = DashboardSplitterWidth;
                        }
                        if (_axisViewGrid.ColumnDefinitions.Count > rightColumnIndexPane)
                        {
                            _axisViewGrid.ColumnDefinitions[rightColumnIndexPane].Width = HiddenDashboardPanelWidth;
                        }
                    }
                    else
                    {
                        _axisViewGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<DashboardType>(MinimizeDashboard), dashboardType);
                    }
                }
                // The flag is cleared even when no grid is available or the call was marshalled,
                // so the Invoke re-entry sees false and returns. Because the flag is already false
                // when the call is re-entered, the marshalled call does not restore the widths.
                DashboardMaximized = false;
            }
        }

        /// <summary>
        /// Maximizes the visibility of the given dashboard.
        /// </summary>
        /// <param name="dashboardType">Which dashboard is to be maximized?.</param>
        public void MaximizeDashboard(DashboardType dashboardType)
        {
            // Before collapsing, this saves the current widths of the shown column, the hidden
            // column and the splitter, so that MinimizeDashboard can put them back. The chosen
            // column becomes "*" and the opposite one becomes 0. Unlike MinimizeDashboard, the
            // columns are indexed here without a count check, so the grid must have at least three
            // columns.
            if (DashboardMaximized == false && _axisViewGrid != null && _axisViewGrid.Dispatcher != null)
            {
                if (_axisViewGrid.Dispatcher.CheckAccess())
                {
                    int leftColumnIndexPane = (dashboardType == DashboardType.Controller) ? 0 : 2;
                    int rightColumnIndexPane = (leftColumnIndexPane == 2) ? 0 : 2;
                    var widthConverter = new GridLengthConverter();
                    object convertedObjectStar = widthConverter.ConvertFrom("*");
                    if (convertedObjectStar != null)
                    {
                        DashboardPanelWidth = _axisViewGrid.ColumnDefinitions[leftColumnIndexPane].Width;
                        _axisViewGrid.ColumnDefinitions[leftColumnIndexPane].Width = (GridLength) convertedObjectStar;
                    }
                    object convertedObjectNull = widthConverter.ConvertFrom("0");
                    if (convertedObjectNull != null)
                    {
                        HiddenDashboardPanelWidth = _axisViewGrid.ColumnDefinitions[rightColumnIndexPane].Width;
                        _axisViewGrid.ColumnDefinitions[rightColumnIndexPane].Width = (GridLength) convertedObjectNull;
                    }
                    DashboardSplitterWidth = _axisViewGrid.ColumnDefinitions[1].Width;

                    // Setting column 1 to 0 hides the splitter. Row 1 of the grid is also set to
                    // 0, because the same grid is passed as both pane grids.
                    HideGridSplitters(_axisViewGrid);

                    DashboardMaximized = true;
                }
                else
                {
                    _axisViewGrid.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<DashboardType>(MaximizeDashboard), dashboardType);
                }
            }
        }

        private void HideGridSplitters(Grid layoutRootGrid)
        {
            HideGridSplitters(layoutRootGrid, layoutRootGrid, layoutRootGrid);
        }

        /// <summary>
        /// Column 1 of the root grid and row 1 of each pane grid are treated as splitter positions
        /// and collapsed to zero size. Grids with too few columns or rows are left unchanged.
        /// </summary>
        private void HideGridSplitters(Grid layoutRootGrid, Grid leftPaneGrid, Grid rightPaneGrid)
        {
            var widthConverter = new GridLengthConverter();
            object convertedObjectNull = widthConverter.ConvertFrom("0");
            if (convertedObjectNull != null)
            {
                if (layoutRootGrid.ColumnDefinitions.Count > 1)
                {
                    layoutRootGrid.ColumnDefinitions[1].Width = (GridLength) convertedObjectNull;
                }
                if (leftPaneGrid != null && leftPaneGrid.RowDefinitions.Count > 1)
                {
                    leftPaneGrid.RowDefinitions[1].Height = (GridLength) convertedObjectNull;
                }
                if (rightPaneGrid != null && rightPaneGrid.RowDefinitions.Count > 1)
                {
                    rightPaneGrid.RowDefinitions[1].Height = (GridLength) convertedObjectNull;
                }
            }
        }

        /// <summary>
        /// Sends a change active view notification
        /// </summary>
        private void UpdateActiveView()
        {
            // This recomputes the function id with the current axis number and notifies the parent
            // only when the id actually changed. CurrentDtmAxis must be non-null here, and its
            // AxisId is cut down to a byte.
            if (_activeViewFunctions != null && _controllerViewModelCallback != null)
            {
                int oldViewId = _activeViewFunctions.FunctionId;
                _activeViewFunctions.AxisNumber = (byte) CurrentDtmAxis.AxisId;
                int newViewId = _activeViewFunctions.FunctionId;

                if (oldViewId != newViewId)
                {
                    _controllerViewModelCallback.OnActiveViewChanged(oldViewId, newViewId);
                }
            }
        }

        /// <summary>
        /// Load the master parameter dictionary for the varaiable refId.
        /// </summary>
        /// <returns>True if reading parameter dictionary is possible, false otherwise</returns>
        public bool LoadParameterDictionary()
        {
            bool bRet = false;
            if (_dtmController != null)
            {
                // This returns true whenever a controller exists; the outcome of the load itself
                // is not reported.
                _dtmController.LoadParameterDictionary();
                bRet = true;
            }
            return bRet;
        }

        private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs e)
        {
            // Only status changes raised by a controller proxy are applied.
            if (sender is DtmControllerProxy)
            {
                ControllerCommunicationStatus = e.NewStatus;
                ReinitializeDashboards();
            }
        }

        /// <summary>
        /// The dashboards are set up only when the controller has at least one parameter entry, the
        /// connection is neither Offline nor Initializing, and this view model was initialized in
        /// Minimized mode. The method is called both on connect and on every communication state
        /// change.
        /// </summary>
        private void ReinitializeDashboards()
        {
            if (IsControllerAdjusted())
            {
                if (ControllerCommunicationStatus != CommunicationStatus.Offline &&
                    ControllerCommunicationStatus != CommunicationStatus.Disconnected)
                {
                    if (IsInitialized(UiElementInitializeMode.Minimized))
                    {
                        InitializeDashboard();
                    }
                }
            }
        }

        private void OnEthercatStateChanged(object sender, EthercatStatusChangedEventArgs e)
        {
            if (sender is DtmControllerProxy)
            {
                ControllerEthercatStatus = e.NewStatus;
            }
        }

        /// <summary>
        /// This returns true as soon as ParameterEntryItems yields one element; an empty or null
        /// collection returns false. The loop only tests whether the collection is non-empty.
        /// </summary>
        private bool IsControllerAdjusted()
        {
            bool bRes = false;
            if (_dtmController != null && _dtmController.ParameterEntryItems != null)
            {
                foreach (var param in _dtmController.ParameterEntryItems)
                {
                    bRes = true;
                    break;
                }
            }
            return bRes;
        }

        /// <summary>
        /// The base initialization runs first, so that the IsInitialized check inside
        /// ReinitializeDashboards can pass.
        /// </summary>
        public bool InitParameterConnections()
        {
            bool bRes = Initialize(UiElementInitializeMode.Minimized);
            ReinitializeDashboards();
            return bRes;
        }

        private bool InitializeDashboard()
        {
            bool bRes = false;
            if (_initializeThread == null)
            {
                // create InitializeThread with children viewModels init methods
                _initializeThread = new InitializeThread(this,
                                                         ControllerDashboardViewModel,
                                                         AxisDashboardContainerViewModel);

                if (_initializeThread.Init())
                {
                    if (ControllerHeaderViewModel != null)
                    {
                        bRes = ControllerHeaderViewModel.Initialize(UiElementInitializeMode.Minimized);
                    }
                    if (bRes && ControllerDashboardViewModel != null)
                    {
                        bRes = ControllerDashboardViewModel.Initialize(UiElementInitializeMode.Minimized);
                    }
                    if (bRes && AxisDashboardContainerViewModel != null)
                    {
                        bRes = AxisDashboardContainerViewModel.Initialize(UiElementInitializeMode.Minimized);
                    }
                    if (bRes)
                    {
                        _initializeThread.Run();

                        // The UI-initialized events may already have fired before the thread
                        // existed, in which case their handlers skipped the resume. This check
                        // covers that case.
                        if (IsReadyToRunInitializeThread())
                        {
                            _initializeThread.Resume();
                        }
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// The thread is released before the base Release, and the controller's parameter
        /// connections are released only when the base Release succeeded. Because the thread is set
        /// to null, a later InitParameterConnections builds a fresh one.
        /// </summary>
        public bool ReleaseParameterConnections()
        {
            if (_initializeThread != null)
            {
                _initializeThread.Release();
                _initializeThread = null;
            }
            bool bRes = Release(UiElementInitializeMode.Minimized);
            if (bRes && _dtmController != null)
            {
                bRes = _dtmController.ReleaseParameterConnections();
            }
            return bRes;
        }

        public bool InitAllParameters()
        {
            return true;
        }

        /// <summary>
        /// Initiate transfering the parameters with a non-volatile storage area of the controller flash (e. g. storing the variable
        /// part of the object dictionary in the flash).
        /// </summary>
        /// <returns>True in case of success, false otherwise.</returns>
        private bool Store()
        {
            bool bRes = false;
            if (DtmController != null)
            {
                bRes = DtmController.Store();
            }
            return bRes;
        }

        /// <summary>
        /// Initiate transfering the parameters to a non-volatile storage area of the controller flash (e. g. writing the variable
        /// part of the object dictionary to the flash).
        /// </summary>
        /// <returns>True in case of success, false otherwise.</returns>
        private bool Restore()
        {
            bool bRes = false;
            if (DtmController != null)
            {
                bRes = DtmController.Restore();
            }
            return bRes;
        }

        /// <summary>
        /// Initiates hardware upload. Can take a long time to return.
        /// </summary>
        /// <returns>True in case of success, false otherwise.</returns>
        private bool Upload()
        {
            bool bRes = false;
            if (DtmController != null)
            {
                bRes = DtmController.Upload();
            }
            return bRes;
        }

        /// <summary>
        /// Initiates hardware download. Can take a long time to return.
        /// </summary>
        /// <returns>True in case of success, false otherwise.</returns>
        private bool Download()
        {
            bool bRes = false;
            if (DtmController != null)
            {
                bRes = DtmController.Download();
            }
            return bRes;
        }


        /// <summary>
        /// Called whenever an axis changed in the <see cref="ControllerHeaderViewModel"/>.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event argument.</param>
        private void OnSelectedAxisChanged(object sender, AxisChangedEventArgs e)
        {
            // The current axis is set before UpdateActiveView runs, because that method reads
            // CurrentDtmAxis to compute the new view id.
            CurrentDtmAxis = e.AxisProxy;

            if (_axisDashboardContainerViewModel != null)
            {
                _axisDashboardContainerViewModel.NavigateToAxis(e.AxisProxy);
            }

            UpdateActiveView();
        }

        private void OnViewRestoredToNormalSize(object sender, EventArgs e)
        {
            IsViewMaximized = false;
            if (_controllerViewModelCallback != null)
            {
                _controllerViewModelCallback.OnToggleFullscreenMode();
            }
        }

        private void OnViewMaximized(object sender, EventArgs e)
        {
            IsViewMaximized = true;
            if (_controllerViewModelCallback != null)
            {
                _controllerViewModelCallback.OnToggleFullscreenMode();
            }
        }

        private void OnControllerLabelChanged(object sender, LabelChangedEventArgs e)
        {
            // The header is updated only for events from the current controller, and only once the
            // header exists.
            if (sender == _dtmController && _controllerHeaderViewModel != null)
            {
                _controllerHeaderViewModel.ControllerLabel = e.Label;
                OnLabelChanged(Label);
            }
        }

        /// <summary>
        /// Is called from ControllerView to notificate view-model about a fullscreen state change.
        /// </summary>
        /// <param name="iFullscreenModeActive">By incrementing the value ActiveMode up to 3 steps can be ran.</param>
        /// <returns>True in case the fullscreen mode change has succeded, false otherwise.</returns>
        public bool OnFullscreenModeChanged(int iFullscreenModeActive)
        {
            if (_controllerHeaderViewModel != null)
            {
                // Any positive fullscreen level shows the minimize button in the header; zero or a
                // negative value shows the maximize button. The method always returns true.
                if (iFullscreenModeActive > 0)
                {
                    _controllerHeaderViewModel.MaximizeView = false;
                    _controllerHeaderViewModel.MinimizeView = true;
                }
                else
                {
                    _controllerHeaderViewModel.MaximizeView = true;
                    _controllerHeaderViewModel.MinimizeView = false;
                }
            }
            return true;
        }

        private void OnAxisLabelChanged(object sender, LabelChangedEventArgs e)
        {
            // Events from axes other than the current one are ignored, although such handlers are
            // unsubscribed in the CurrentDtmAxis setter anyway.
            if (sender == _dtmAxisProxy)
            {
                if (_controllerHeaderViewModel != null)
                {
                    _controllerHeaderViewModel.CurrentAxisLabel = e.Label;
                }
                OnLabelChanged(Label);
            }
        }

        /// <summary>
        /// Event is raised when the controller or axis label has changed.
        /// </summary>
        /// <param name="label">The new label of the controller and the currently selected axis.</param>
        public virtual void OnLabelChanged(string label)
        {
            // The Label property is raised and the same text is passed to the view callback, if
            // one is registered.
            OnPropertyChanged("Label");
            if (_controllerViewModelCallback != null)
            {
                _controllerViewModelCallback.OnLabelChanged(label);
            }
        }

        /// <summary>
        /// Executes the disconnection specific for instance of the base class.
        /// </summary>
        /// <param name="mode">Flag for the initialization.</param>
        /// <returns>True in case of success false otherwise.</returns>
        public override bool Release(UiElementInitializeMode mode)
        {
            System.Console.WriteLine(RightPaneWidth);
            System.Console.WriteLine(LeftPaneWidth);

            // Open wizards on the axis dashboard are cancelled before the base release runs.
            CancelWizards();

            return base.Release(mode);
        }

        private void CancelWizards()
        {
            if(_axisDashboardContainerViewModel != null)
            {
                _axisDashboardContainerViewModel.CancelWizards();
            }
        }

        #endregion
    }
}
