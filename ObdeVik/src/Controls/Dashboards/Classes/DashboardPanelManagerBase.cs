#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonNetLib.Common;
using CommonNetLib.Controls.Transition;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView;
using ObdeVik.Controls.Dashboards.ControllerDashboard;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;

#endregion

namespace ObdeVik.Controls.Dashboards.Classes
{
    public class DashboardPanelManagerBase : IDashboardPanelManager
    {
        #region Private Members

        private readonly DashboardViewModelBase _dashboardViewModel;

        private PanelContainerViewModel _selectedPanelContainer;

        private readonly List<RowDefinition> _leftPaneRowDefinitionCollection = new List<RowDefinition>();

        private readonly List<RowDefinition> _rightPaneRowDefinitionCollection = new List<RowDefinition>();

        private readonly List<ColumnDefinition> _columnDefinitionCollection = new List<ColumnDefinition>();

        #endregion

        #region Protected Members

        protected const string PanelContentName = "PanelContent";
        protected const string LayoutRootName = "LayoutRoot";
        protected const string LeftPaneName = "LeftPane";
        protected const string RightPaneName = "RightPane";

        /// <summary>
        /// Default transition type.
        /// </summary>
        public const TransitionType DefaultTransitionType = default(TransitionType);
        /// <summary>
        /// Both directions use the default enum member, so forward and backward slides look the
        /// same unless these constants change.
        /// </summary>
        private const TransitionType DefaultForwardTransitionType = default(TransitionType);
        private const TransitionType DefaultBackwardTransitionType = default(TransitionType);

        /// <summary>
        /// Parent control.
        /// </summary>
        protected FrameworkElement ParentControl;

        /// <summary>
        /// Dashboard content view.
        /// </summary>
        protected FrameworkElement DashboardContentView;

        /// <summary>
        /// Dashboard header view.
        /// </summary>
        protected FrameworkElement DashboardHeaderView;

        /// <summary>
        /// Dashboard footer view.
        /// </summary>
        protected FrameworkElement DashboardFooterView;

        /// <summary>
        /// Type of the panel container.
        /// </summary>
        protected PanelContainerType PanelContainerType;

        /// <summary>
        /// Contains UI element managed by panel container.
        /// </summary>
        protected List<UiElementPanelContainer> PanelContainerUiElements = new List<UiElementPanelContainer>();

        /// <summary>
        /// Contains the count of parameter panels.
        /// </summary>
        protected int ParameterPanelsCount;

        #endregion

        /// <summary>
        /// Stores all dashboards that are linked to this panel manager.
        /// </summary>
        /// <param name="dashboardViewModel">Reference to dashboard</param>
        public DashboardPanelManagerBase(DashboardViewModelBase dashboardViewModel)
        {
            _dashboardViewModel = dashboardViewModel;
        }

        #region Events

        /// <summary>
        /// Occurs when a dashboard function has been selected.
        /// </summary>
        public event EventHandler<GenericEventArgs<DashboardFunctions>> DashboardFunctionSelected;

        /// <summary>
        /// Occurs when navigation has been completed.
        /// </summary>
        public event EventHandler NavigationCompleted;

        /// <summary>
        /// Occurs when dashboard has been maximized.
        /// </summary>
        public event EventHandler DashboardMaximized;

        /// <summary>
        /// Occurs when dashboard has been minimized.
        /// </summary>
        public event EventHandler DashboardMinimized;

        /// <summary>
        /// Occurs when a page has been selected.
        /// </summary>
        public event EventHandler<GenericEventArgs<UiElementViewModel>> PanelSelected;

        /// <summary>
        /// Fires an event which indicates that a dashboard function has been selected.
        /// </summary>
        /// <param name="e">The event args</param>
        public virtual void OnDashboardFunctionSelected(GenericEventArgs<DashboardFunctions> e)
        {
            var handler = DashboardFunctionSelected;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Fires an event which indicates, that the navigation has been completed.
        /// </summary>
        protected virtual void OnNavigationCompleted()
        {
            var handler = NavigationCompleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires an event which indicates, that the dashboard has been maximized.
        /// </summary>
        protected virtual void OnDashboardMaximized()
        {
            var handler = DashboardMaximized;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires an event which indicates, that the dashboard has been minimized.
        /// </summary>
        protected virtual void OnDashboardMinimized()
        {
            var handler = DashboardMinimized;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires an event which indicates that a page has been selected.
        /// </summary>
        /// <param name="e">The event args</param>
        protected virtual void OnPanelSelected(GenericEventArgs<UiElementViewModel> e)
        {
            var handler = PanelSelected;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The resource dictionary for this dashboard.
        /// </summary>
        protected ResourceDictionary ResourceDictionary { get; set; }

        /// <summary>
        /// The header for all parameters.
        /// </summary>
        public string LabelAllParameters
        {
            // A missing key gives null rather than throwing. InitView must have loaded
            // ResourceDictionary before any label is read, otherwise the access throws.
            get { return ResourceDictionary.Contains(ResourceKeys.LabelAllParametersKey) ? (string) ResourceDictionary[ResourceKeys.LabelAllParametersKey] : null; }
        }

        /// <summary>
        /// The header for the active filter.
        /// </summary>
        public string LabelActiveFilter
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelActiveFilterKey) ? (string) ResourceDictionary[ResourceKeys.LabelActiveFilterKey] : null; }
        }

        /// <summary>
        /// The header for In- and Outputs.
        /// </summary>
        public string LabelInputsOutputs
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelInputsOutputsKey) ? (string)ResourceDictionary[ResourceKeys.LabelInputsOutputsKey] : null; }
        }

        /// <summary>
        /// The header for the data recorder.
        /// </summary>
        public string LabelDataRecorder
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelDataRecorderKey) ? (string)ResourceDictionary[ResourceKeys.LabelDataRecorderKey] : null; }
        }

        /// <summary>
        /// The header for the commander.
        /// </summary>
        public string LabelCommander
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelCommanderKey) ? (string)ResourceDictionary[ResourceKeys.LabelCommanderKey] : null; }
        }

        /// <summary>
        /// The header for the single target shortcut.
        /// </summary>
        public string LabelSingleTarget
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelSingleTargetKey) ? (string)ResourceDictionary[ResourceKeys.LabelSingleTargetKey] : null; }
        }

        /// <summary>
        /// The header for the two target sequence shortcut.
        /// </summary>
        public string LabelTwoTargetSequence
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelTwoTargetSequenceKey) ? (string)ResourceDictionary[ResourceKeys.LabelTwoTargetSequenceKey] : null; }
        }

        /// <summary>
        /// The header for the homing axes shortcut.
        /// </summary>
        public string LabelHoming
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelHomingKey) ? (string)ResourceDictionary[ResourceKeys.LabelHomingKey] : null; }
        }

        /// <summary>
        /// The header for the status.
        /// </summary>
        public string LabelStatus
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelStatusKey) ? (string)ResourceDictionary[ResourceKeys.LabelStatusKey] : null; }
        }

        /// <summary>
        /// The header for the parameters.
        /// </summary>
        public string LabelParameters
        {
            get { return ResourceDictionary.Contains(ResourceKeys.LabelParametersKey) ? (string)ResourceDictionary[ResourceKeys.LabelParametersKey] : null; }
        }

        /// <summary>
        /// Dispatcher related to UI.
        /// </summary>
        public Dispatcher UiDispatcher
        {
            get { return _uiDispatcher; }
        }

        private readonly Dispatcher _uiDispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Represents the current axis whether internal or external updated.
        /// </summary>
        public bool InternalUpdate { get; set; }
        #endregion

        #region IPanelManager Members

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public DashboardViewModelBase DashboardViewModel
        {
            get { return _dashboardViewModel; }
        }

        /// <summary>
        /// Gets the controller dashboard view model.
        /// </summary>
        protected ControllerDashboardViewModel ControllerDashboardViewModel
        {
            get
            {
                // Used when this dashboard is itself the controller dashboard. Otherwise the first
                // controller dashboard among the children of the controller view that owns the
                // axis container is used. The result is null when either parent link is missing.
                var controllerDashboardViewModel = DashboardViewModel as ControllerDashboardViewModel;

                if (controllerDashboardViewModel == null)
                {
                    var axisDashboardContainerViewModel = DashboardViewModel.Parent as AxisDashboardContainerViewModel;

                    if (axisDashboardContainerViewModel != null)
                    {
                        var controllerView = axisDashboardContainerViewModel.Parent as ControllerViewModel;

                        if (controllerView != null)
                        {
                            foreach (var uiElementViewModel in controllerView.ChildElements)
                            {
                                if (uiElementViewModel is ControllerDashboardViewModel)
                                {
                                    controllerDashboardViewModel = uiElementViewModel as ControllerDashboardViewModel;
                                    break;
                                }
                            }
                        }
                    }
                }

                return controllerDashboardViewModel;
            }
        }

        /// <summary>
        /// Gets the axis dashboard container view model.
        /// </summary>
        protected AxisDashboardContainerViewModel AxisDashboardContainerViewModel
        {
            get
            {
                // The first axis container among the children of the owning controller view is
                // used when the parent is not an axis container.
                var axisDashboardContainerViewModel = DashboardViewModel.Parent as AxisDashboardContainerViewModel;

                if (axisDashboardContainerViewModel == null)
                {
                    var controllerView = DashboardViewModel.Parent as ControllerViewModel;

                    if (controllerView != null)
                    {
                        foreach (var uiElementViewModel in controllerView.ChildElements)
                        {
                            if (uiElementViewModel is AxisDashboardContainerViewModel)
                            {
                                axisDashboardContainerViewModel = uiElementViewModel as AxisDashboardContainerViewModel;
                                break;
                            }
                        }
                    }
                }

                return axisDashboardContainerViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the selected panel container.
        /// </summary>
        public PanelContainerViewModel SelectedPanelContainer
        {
            get { return _selectedPanelContainer; }
            set { _selectedPanelContainer = value; }
        }

        /// <summary>
        /// Navigate to next page.
        /// </summary>
        /// <param name="source">The requester</param>
        public void NavigateLeft(UiElementViewModel source)
        {
            SlidePanelContent(source, true);
        }

        /// <summary>
        /// Navigate to previous page.
        /// </summary>
        /// <param name="source">The requester</param>
        public void NavigateRight(UiElementViewModel source)
        {
            SlidePanelContent(source, false);
        }

        /// <summary>
        /// Called before all other windows cascade minimize (see MinimizePanel).
        /// </summary>
        /// <param name="source">The requester</param>
        public void MinimizePanel(UiElementViewModel source)
        {
            var uiElementPanelContainer = Lookup(source);

            if (uiElementPanelContainer != null)
            {
                // The grid layout is restored first. The view model is then marked not maximized,
                // and the siblings are shown last.
                MinimizePanel(uiElementPanelContainer);

                var panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;

                if (panelContainerViewModel != null)
                {
                    panelContainerViewModel.IsViewMaximized = false;

                    // Assigning the property its own value leaves it unchanged; any
                    // change-notification effect depends on the setter of PanelContainerViewModel.
                    panelContainerViewModel.IsScrollBarEnabled = panelContainerViewModel.IsScrollBarEnabled;

                    OnMinimizePanel(uiElementPanelContainer);
                    panelContainerViewModel.Minimize(source);
                }

                RestoreNormalSiblingPanels(uiElementPanelContainer);
            }
        }

        /// <summary>
        /// Prepare the maximized panel view.
        /// </summary>
        /// <param name="source">The requester</param>
        public void MaximizePanel(UiElementViewModel source)
        {
            var uiElementPanelContainer = Lookup(source);

            if (uiElementPanelContainer != null)
            {
                // Siblings are minimized and hidden before the grid is resized, so only this
                // container stays shown while the layout changes.
                MinimizeSiblingPanels(source, uiElementPanelContainer);

                MaximizePanelSize(uiElementPanelContainer);

                var panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;

                if (panelContainerViewModel != null)
                {
                    panelContainerViewModel.IsViewMaximized = true;

                    // Scroll bars are turned off while maximized.
                    // SetPanelContainerScrollBarVisibility follows the same rule and enables them
                    // only when the view is not maximized.
                    panelContainerViewModel.IsScrollBarEnabled = false;

                    OnMaximizePanel(uiElementPanelContainer);

                    /* Show the last opened panel. */
                    uiElementPanelContainer.PanelContainerViewModel.NavigateToLastOpenedPanel(this);

                    panelContainerViewModel.Maximize(source);
                }
            }
        }

        /// <summary>
        /// Method is called before minimizing the dashboard.
        /// </summary>
        /// <param name="source">The requester</param>
        public virtual void MinimizeDashboard(UiElementViewModel source)
        {
        }

        /// <summary>
        /// Prepare the maximized dashboard view.
        /// </summary>
        /// <param name="source">The requester</param>
        public virtual void MaximizeDashboard(UiElementViewModel source)
        {
        }

        /// <summary>
        /// Notify, that a panels has been selected.
        /// </summary>
        /// <param name="source">The dashboard requester</param>
        /// <param name="selected"><b>true</b>, if panel has been selected; <b>false</b> otherweise</param>
        public void UpdateSelectedPanel(UiElementViewModel source, bool selected)
        {
            // When the container has a panel history, the most recent panel is reported. Otherwise
            // the first child that is not a header is reported. Deselection reports null.
            if (selected)
            {
                var uiElementPanelContainer = Lookup(source);

                if (uiElementPanelContainer != null)
                {
                    var panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;

                    if (panelContainerViewModel != null)
                    {
                        var panelViewModelHistory = panelContainerViewModel.PanelViewModelHistory;

                        if (panelViewModelHistory != null && panelViewModelHistory.Count > 0)
                        {
                            var panelViewModel = panelViewModelHistory.Peek();
                            OnPanelSelected(new GenericEventArgs<UiElementViewModel>(panelViewModel));
                        }
                        else
                        {
                            foreach (var uiElemementViewModel in panelContainerViewModel.ChildElements)
                            {
                                if (!(uiElemementViewModel is PanelContainerHeaderViewModelBase))
                                {
                                    OnPanelSelected(new GenericEventArgs<UiElementViewModel>(uiElemementViewModel));
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                OnPanelSelected(new GenericEventArgs<UiElementViewModel>(null));
            }
        }

        /// <summary>
        /// Notify, that a dashboard has been selected.
        /// </summary>
        /// <param name="source">The requester</param>
        /// <param name="selected"><b>true</b>, if panel has been selected; <b>false</b> otherweise</param>
        public virtual void UpdateSelectedDashboard(UiElementViewModel source, bool selected)
        {
        }

        /// <summary>
        /// Initialize the dashboard view.
        /// </summary>
        /// <param name="parentControl">The parent control</param>
        public void InitView(FrameworkElement parentControl)
        {
            /* Save parent control. */
            ParentControl = parentControl;

            /* Load the resources of the current dashboard referring to the output language. */
            InitResources();

            /* Setup the dashboard. */
            SetupDashboard();

            /* Setup the panels. */
            InitPanels();
        }

        /// <summary>
        /// Initialize resources.
        /// </summary>
        private void InitResources()
        {
            // The pack URI points to Themes/Generic.xaml in the assembly that contains this class,
            // not in the assembly of a derived manager.
            var currentAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            ResourceDictionary = new ResourceDictionary
            {
                Source =
                    new Uri(
                    string.Format("/{0};component/Themes/Generic.xaml", currentAssemblyName),
                    UriKind.RelativeOrAbsolute)
            };
        }

        /// <summary>
        /// Initialize the panels.
        /// </summary>
        public virtual void InitPanels()
        {
        }

        /// <summary>
        /// Initialize the panels.
        /// </summary>
        public void InitPanels(IEnumerable<PanelContainerType> panelContainerTypeses)
        {
            /* Create dashboard header. */
            CreateHeader();

            /* Create panel container. */
            CreatePanels(panelContainerTypeses);

            /* Create dashboard footer. */
            CreateFooter();
        }

        #endregion

        #region IControllerDashboardPanelManager Members

        /// <summary>
        /// Init the controller dashboard content view.
        /// </summary>
        /// <param name="controllerDashboardContentView">The content view</param>
        public void InitContentView(FrameworkElement controllerDashboardContentView)
        {
            DashboardContentView = controllerDashboardContentView;
        }

        /// <summary>
        /// Init the controller dashboard header view.
        /// </summary>
        /// <param name="controllerDashboardHeaderView">The header view</param>
        public void InitHeaderView(FrameworkElement controllerDashboardHeaderView)
        {
            DashboardHeaderView = controllerDashboardHeaderView;
        }

        /// <summary>
        /// Init the controller dashboard footer view.
        /// </summary>
        /// <param name="controllerDashboardFooterView">The footer view</param>
        public void InitFooterView(FrameworkElement controllerDashboardFooterView)
        {
            DashboardFooterView = controllerDashboardFooterView;
        }

        /// <summary>
        /// Method is called when updating the panel of the dashboard.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        protected void OnMaximizePanel(UiElementPanelContainer uiElementPanelContainer)
        {
            foreach (var panelContainerUiElement in uiElementPanelContainer.PanelContainerUiElements)
            {
                OnMaximizePanel(panelContainerUiElement);
            }
        }

        /// <summary>
        /// Method is calls by parent view model, when updating the panel.
        /// </summary>
        private void OnMaximizePanel(UserControl panelView)
        {
            // Check if dispatcher object is available.
            if (panelView != null && panelView.Dispatcher != null)
            {
                if (panelView.Dispatcher.CheckAccess())
                {
                    var layoutRootRaw = panelView.FindName(LayoutRootName);
                    if (layoutRootRaw != null)
                    {
                        var rootGrid = layoutRootRaw as FrameworkElement;
                        if (rootGrid != null)
                        {
                            var viewModel = rootGrid.DataContext as UiElementViewModel;
                            if (viewModel != null)
                            {
                                viewModel.Maximize(rootGrid);
                            }
                        }
                    }
                }
                else
                {
                    // The call is marshalled synchronously to the view's dispatcher, which then
                    // takes the CheckAccess branch on re-entry.
                    panelView.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<UserControl>(OnMaximizePanel), panelView);
                }
            }
        }

        /// <summary>
        /// Sets up the dashboard.
        /// </summary>
        protected virtual void SetupDashboard()
        {
        }

        /// <summary>
        /// Called when dashboard is minimized.
        /// </summary>
        public virtual void MinimizeDashboard()
        {
        }

        /// <summary>
        /// Called when dashboard is maximized.
        /// </summary>
        public virtual void MaximizeDashboard()
        {
        }

        #endregion

        /// <summary>
        /// Create the header.
        /// </summary>
        protected virtual void CreateHeader()
        {
        }

        /// <summary>
        /// Create the footer.
        /// </summary>
        protected virtual void CreateFooter()
        {
        }

        #region Panel Methods

        /// <summary>
        /// Create the panel container.
        /// </summary>
        protected void CreatePanels(IEnumerable<PanelContainerType> panelContainerTypeses)
        {
            foreach (var panelContainerType in panelContainerTypeses)
            {
                // The boxing cast routes the call to the private object overload, which creates
                // the container and then runs OnPanelContainerCreated on it.
                CreatePanelContainer((object) panelContainerType);
            }
        }

        /// <summary>
        /// Search panel view model within container.
        /// </summary>
        /// <param name="panelView">The control object</param>
        /// <returns>The view model object</returns>
        protected UiElementViewModel SearchPanelViewModel(UserControl panelView)
        {
            UiElementViewModel result = null;

            foreach (var panelContainer in PanelContainerUiElements)
            {
                foreach (var userControl in panelContainer.PanelContainerUiElements)
                {
                    // A control matches by reference or by its Equals override. Because the inner
                    // break leaves only one container's loop, a later container holding the same
                    // control would overwrite the result.
                    if (Equals(userControl, panelView))
                    {
                        var uiElement = userControl;

                        var layoutRootRaw = uiElement.FindName(LayoutRootName);

                        if (layoutRootRaw == null)
                        {
                            break;
                        }

                        var rootGrid = layoutRootRaw as FrameworkElement;

                        if (rootGrid == null)
                        {
                            break;
                        }

                        var viewModel = rootGrid.DataContext as UiElementViewModel;

                        if (viewModel == null)
                        {
                            break;
                        }

                        result = viewModel;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Search panel within container.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        /// <param name="viewModel">The view model of the panel</param>
        /// <returns>The control object</returns>
        private UserControl SearchPanel(UiElementPanelContainer uiElementPanelContainer, UiElementViewModel viewModel)
        {
            UserControl result = null;

            foreach (var userControl in uiElementPanelContainer.PanelContainerUiElements)
            {
                var panelViewModel = GetPanelViewModel(userControl);

                // GetPanelViewModel returns null when a view has no LayoutRoot or no
                // PanelViewModelBase context; such a view is passed over.
                if (panelViewModel != null && panelViewModel.Equals(viewModel))
                {
                    result = userControl;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the associated panel view model from the panel view.
        /// </summary>
        /// <param name="panelView">The panel view</param>
        /// <returns>A panel view model object</returns>
        protected PanelViewModelBase GetPanelViewModel(UserControl panelView)
        {
            PanelViewModelBase result = null;

            var layoutRootRaw = panelView.FindName(LayoutRootName);

            if (layoutRootRaw != null)
            {
                var rootGrid = layoutRootRaw as FrameworkElement;

                if (rootGrid != null)
                {
                    var panelViewModel = rootGrid.DataContext as PanelViewModelBase;

                    if (panelViewModel != null)
                    {
                        result = panelViewModel;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts the label from the ParameterPanelView.
        /// </summary>
        /// <param name="panelContainerView">The panel container view</param>
        /// <param name="label">The output variable</param>
        /// <returns><b>True</b>, if label was successful stored, otherwise <b>false</b></returns>
        protected bool GetParameterPanelLabel(FrameworkElement panelContainerView, out string label)
        {
            var result = false;
            label = string.Empty;

            var layoutRootRaw = panelContainerView.FindName(LayoutRootName);

            if (layoutRootRaw != null)
            {
                var rootGrid = layoutRootRaw as FrameworkElement;

                if (rootGrid != null)
                {
                    var viewModel = rootGrid.DataContext as ParameterPanelViewModel;

                    if (viewModel != null)
                    {
                        label = viewModel.Label;
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Waits until initialization of panels is completed.
        /// </summary>
        /// <param name="panelViewModel">The panel view model</param>
        /// <param name="initMode">The countdown</param>
        protected static void WaitForPanelInitialization(UiElementViewModel panelViewModel, UiElementInitializeMode initMode)
        {
            // The wait is polled every 25 ms for up to 5000 ms, so at most 200 sleeps. It blocks
            // the calling thread, and on the UI thread it would stall rendering and dispatcher
            // work for that time. It returns without an error on timeout.
            var maxTimeout = 5000;

            /* Wait until initialization is completed. */
            switch (initMode)
            {
                case UiElementInitializeMode.Maximized:
                    while (panelViewModel.IsInitializedMaximized == false && maxTimeout > 0)
                    {
                        Thread.Sleep(25);
                        maxTimeout -= 25;
                    }
                    break;

                case UiElementInitializeMode.Minimized:
                    while (panelViewModel.IsInitializedMinimized == false && maxTimeout > 0)
                    {
                        Thread.Sleep(25);
                        maxTimeout -= 25;
                    }
                    break;
            }
        }

        /// <summary>
        /// Refresh the panel view model.
        /// </summary>
        /// <param name="panelViewModel">The panel view model</param>
        protected void RefreshPanelViewModel(UiElementViewModel panelViewModel)
        {
            if (panelViewModel != null)
            {
                // Both initialization states are released before the maximized visibility is set
                // and the wait begins, so the wait sees the reinitialization rather than an
                // earlier completed state.
                panelViewModel.Release(UiElementInitializeMode.Maximized);
                panelViewModel.Release(UiElementInitializeMode.Minimized);
                panelViewModel.SetAfterInitVisibility(UiElementInitializeMode.Maximized, true);
                WaitForPanelInitialization(panelViewModel, UiElementInitializeMode.Maximized);
            }
        }

        /// <summary>
        /// Shows all sibling panel containers again.
        /// </summary>
        /// <param name="source">The source</param>
        private void RestoreNormalSiblingPanels(UiElementPanelContainer source)
        {
            foreach (var sibling in PanelContainerUiElements)
            {
                if (sibling != source)
                {
                    var panelContainerViewModel = sibling.PanelContainerViewModel;

                    if (panelContainerViewModel != null)
                    {
                        panelContainerViewModel.Show();
                    }
                }
            }
        }

        #endregion

        #region UiElementPanelContainer Methods

        /// <summary>
        /// Create panel container from the given panel container type.
        /// </summary>
        /// <param name="parameterObject">The panel container type</param>
        private void CreatePanelContainer(object parameterObject)
        {
            var newPanelContainer = CreatePanelContainer((PanelContainerType) parameterObject);
            OnPanelContainerCreated(newPanelContainer);
        }

        /// <summary>
        /// Create the panel container and its view and view model. Each panel container has his own layout depending on his context.
        /// </summary>
        protected virtual UiElementPanelContainer CreatePanelContainer(PanelContainerType panelContainerType)
        {
            // The base implementation returns null. OnPanelContainerCreated handles null, but
            // nothing in this class adds containers to PanelContainerUiElements.
            return null;
        }

        /// <summary>
        /// Slide panel content to next/previous panel.
        /// </summary>
        /// <param name="source">The requester</param>
        /// <param name="reverse"><b>true</b>, when move reverse</param>
        private void SlidePanelContent(ViewModelBase source, bool reverse)
        {
            var uiElementPanelContainer = Lookup(source);

            if (uiElementPanelContainer != null)
            {
                var transitionCtrl = GetPageTransitionView(uiElementPanelContainer.PanelContainerView);

                if (transitionCtrl != null)
                {
                    var nextPage = reverse ? GetPreviousPage(uiElementPanelContainer, transitionCtrl.CurrentPage) : GetNextPage(uiElementPanelContainer, transitionCtrl.CurrentPage);

                    // When the next page is the current one, for example when only one panel is
                    // visible, no transition runs and no selection event is raised.
                    if (!object.Equals(nextPage, transitionCtrl.CurrentPage))
                    {
                        // ShowPanel runs before ShowPage, so sibling panels are hidden and the
                        // selected panel view model is set before the transition starts.
                        ShowPanel(nextPage, uiElementPanelContainer);
                        transitionCtrl.TransitionType = reverse ? DefaultBackwardTransitionType : DefaultForwardTransitionType;
                        transitionCtrl.ShowPage(nextPage);

                        OnPanelSelected(new GenericEventArgs<UiElementViewModel>(SearchPanelViewModel(nextPage)));
                    }
                }
            }
        }

        /// <summary>
        /// Method returns the next panel which is visible in panel container view.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        /// <param name="currentPage">The current panel</param>
        /// <returns>The next panel or null</returns>
        private UserControl GetNextPage(UiElementPanelContainer uiElementPanelContainer, UserControl currentPage)
        {
            UserControl nextPanel = null;
            UserControl firstPanel = null;
            var currentFound = false;

            if (uiElementPanelContainer != null && uiElementPanelContainer.PanelContainerUiElements != null)
            {
                ObservableCollection<UserControl> panelContainerUiElements = uiElementPanelContainer.PanelContainerUiElements;

                foreach (UserControl panelView in panelContainerUiElements)
                {
                    var panelViewModel = SearchPanelViewModel(panelView);

                    if (panelViewModel != null && panelViewModel.IsVisibleMinimized)
                    {
                        // A visible panel that follows the current page is the result. If the
                        // current page is the last visible panel, or is not in the list, the first
                        // visible panel is used instead, so navigation wraps around.
                        if (currentFound)
                        {
                            nextPanel = panelView;
                            break;
                        }
                        if (firstPanel == null)
                        {
                            firstPanel = panelView;
                        }
                    }

                    // The current-page check comes after the visibility test, so the current page
                    // is never picked as its own successor in this pass. It is returned only
                    // through the wrap-around when it is the sole visible panel.
                    if (object.Equals(panelView, currentPage))
                    {
                        currentFound = true;
                    }
                }

                // The result is null only when no panel is visible while minimized. The caller
                // then shows nothing, because null differs from the current page only when a page
                // is shown.
                if (nextPanel == null)
                {
                    nextPanel = firstPanel;
                }
            }

            return nextPanel;
        }

        /// <summary>
        /// Method returns the previous panel which is visible in panel container view.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        /// <param name="currentPage">The current panel</param>
        /// <returns>The previous panel or null</returns>
        private UserControl GetPreviousPage(UiElementPanelContainer uiElementPanelContainer, UserControl currentPage)
        {
            UserControl nextPanel = null;
            UserControl firstPanel = null;
            var currentFound = false;

            if (uiElementPanelContainer != null && uiElementPanelContainer.PanelContainerUiElements != null)
            {
                ObservableCollection<UserControl> panelContainerUiElements = uiElementPanelContainer.PanelContainerUiElements;

                // This is the same walk as GetNextPage over the reversed list, so "previous" wraps
                // from the first visible panel to the last one.
                foreach (UserControl panelView in panelContainerUiElements.Reverse())
                {
                    var panelViewModel = SearchPanelViewModel(panelView);

                    if (panelViewModel != null && panelViewModel.IsVisibleMinimized)
                    {
                        if (currentFound)
                        {
                            nextPanel = panelView;
                            break;
                        }
                        if (firstPanel == null)
                        {
                            firstPanel = panelView;
                        }
                    }

                    if (object.Equals(panelView, currentPage))
                    {
                        currentFound = true;
                    }
                }

                if (nextPanel == null)
                {
                    nextPanel = firstPanel;
                }
            }

            return nextPanel;
        }

        /// <summary>
        /// Method extracts the transition control from the panel container view.
        /// </summary>
        /// <param name="panelContainerView">The panel container view</param>
        /// <returns>The transition control</returns>
        public TransitionCtrl GetPageTransitionView(PanelContainerView panelContainerView)
        {
            return panelContainerView.FindName(PanelContentName) as TransitionCtrl;
        }

        /// <summary>
        /// Method extracts a panel container view from the dashboard content view.
        /// </summary>
        /// <param name="panelName">The panel container name</param>
        /// <returns>The panel container view</returns>
        protected PanelContainerView GetPanelContainerView(string panelName)
        {
            return DashboardContentView.FindName(panelName) as PanelContainerView;
        }

        /// <summary>
        /// Removes unused components, when a panel container was created from saved dictionary.
        /// </summary>
        /// <param name="panelHeaderViewModel">The panels header model</param>
        /// <param name="uiElementPanelContainer">Reference to the container</param>
        /// <param name="parametersPanelView">Contains the newly seleced parameter panel</param>
        /// <param name="newPanelLabel">The label of the new parameter panel</param>
        /// <param name="filterProxies">Reference to the active filters</param>
        protected void RemoveUnusedContainerElements(PanelContainerComboHeaderViewModel panelHeaderViewModel, UiElementPanelContainer uiElementPanelContainer, ref ParametersPanelView parametersPanelView, ref string newPanelLabel, 
            IList<ParameterFilterProxy> filterProxies)
        {
            var labelsToRemove = new List<string>();

            // Labels are collected first and removed in a second loop, because removing from
            // ComboItems while enumerating it would make the enumeration throw.
            foreach (var label in panelHeaderViewModel.ComboItems)
            {
                // The all-parameters entry is always kept, even when no filter proxy carries its
                // name or the filter list is empty.
                var labelFound = label == LabelAllParameters;

                /* Search, if label exists anymore or if item is AllParametersHeader. */
                foreach (var filterProxy in filterProxies)
                {
                    if (filterProxy.Name == label)
                    {
                        labelFound = true;
                        break;
                    }
                }

                if (!labelFound)
                {
                    labelsToRemove.Add(label);
                }
            }

            foreach (var labelToRemove in labelsToRemove)
            {
                var activeLabel = string.Empty;

                if (panelHeaderViewModel.SelectedComboIndex > -1)
                {
                    activeLabel = panelHeaderViewModel.ComboItems[panelHeaderViewModel.SelectedComboIndex];
                }

                panelHeaderViewModel.ComboItems.Remove(labelToRemove);

                /* Also remove all view models. */
                foreach (var uiElement in uiElementPanelContainer.PanelContainerUiElements)
                {
                    if (GetParameterPanelLabel(uiElement, out var currentLabel))
                    {
                        if (labelToRemove != currentLabel)
                        {
                            continue;
                        }

                        var removeIndex = uiElementPanelContainer.PanelContainerUiElements.IndexOf(uiElement);

                        uiElementPanelContainer.PanelContainerUiElements.Remove(uiElement);

                        /* Also remove selected index. */
                        if (removeIndex > 1 && uiElementPanelContainer.PanelContainerUiElements.Count > removeIndex - 2)
                        {
                            // The panel two positions before the removed one, counted in the list
                            // after removal, becomes the new selection. A removal at index 0 or 1
                            // leaves the selection as it was.
                            parametersPanelView = uiElementPanelContainer.PanelContainerUiElements[removeIndex - 2] as ParametersPanelView;

                            if (parametersPanelView != null)
                            {
                                GetParameterPanelLabel(parametersPanelView, out newPanelLabel);
                            }
                        }

                        if (activeLabel == currentLabel || string.IsNullOrEmpty(activeLabel))
                        {
                            // The combo index is one less than the panel index, so for a panel
                            // removed at index 5 the selection becomes combo item 4. The selection
                            // moves only when the removed label was the active one or when nothing
                            // was selected.
                            panelHeaderViewModel.SelectedComboIndex = removeIndex - 1;
                        }
                        // Only the first panel carrying the label is removed. Leaving the loop
                        // here also prevents further enumeration of the collection that was just
                        // modified.
                        break;
                    }
                }
            }
        }
        #endregion

        #region UiElementPanelContainer lookup methods

        /// <summary>
        /// Search container view model.
        /// </summary>
        /// <param name="panelContainerType">The panel container type</param>
        /// <returns>The panel container view model</returns>
        protected PanelContainerViewModel SearchPanelContainerViewModel(PanelContainerType panelContainerType)
        {
            PanelContainerViewModel result = null;

            foreach (var uiElement in PanelContainerUiElements)
            {
                if (uiElement.PanelContainerType == panelContainerType)
                {
                    result = uiElement.PanelContainerViewModel;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Method searches for the next parent panel container.
        /// </summary>
        /// <param name="parent">The parent view model</param>
        /// <returns>The panel container view model</returns>
        public PanelContainerViewModel FindPanelContainerViewModel(UiElementViewModel parent)
        {
            PanelContainerViewModel result = null;

            // The walk starts at the element itself, so a container view model passed in is
            // returned directly. The result is null when no ancestor is a container.
            while (parent != null)
            {
                if (parent is PanelContainerViewModel)
                {
                    result = parent as PanelContainerViewModel;
                    break;
                }

                parent = parent.Parent;
            }

            return result;
        }

        /// <summary>
        /// Search container panel view.
        /// </summary>
        /// <param name="viewModel">The view model</param>
        /// <returns>The panel container view model</returns>
        public UiElementPanelContainer Lookup(ViewModelBase viewModel)
        {
            UiElementPanelContainer result = null;

            foreach (var uiElement in PanelContainerUiElements)
            {
                // A container matches either by its own view model or by its header view model; a
                // container without a header matches by its own view model only.
                if ((uiElement.PanelContainerViewModel != null && uiElement.PanelContainerViewModel == viewModel) ||
                    (uiElement.PanelContainerViewModel != null && uiElement.PanelContainerViewModel.HeaderViewModel != null && uiElement.PanelContainerViewModel.HeaderViewModel == viewModel as PanelContainerHeaderViewModelBase))
                {
                    result = uiElement;
                    break;
                }
            }

            return result;
        }

        #endregion

        #region UiElementPanelContainer (In-)Visibility

        /// <summary>
        /// Sets visibility of the scrollbar. Scrollbar should only be visible, when
        /// container is minimized, panel is minimized and panel content is bigger in size 
        /// than panel container view.
        /// </summary>
        /// <param name="uiElementPanelContainerItem">The panel container</param>
        /// <param name="panelViewModelBase">The selected panel</param>
        private static void SetPanelContainerScrollBarVisibility(UiElementPanelContainer uiElementPanelContainerItem, UiElementViewModel panelViewModelBase)
        {
            if (uiElementPanelContainerItem != null)
            {
                var panelContainerViewModel = uiElementPanelContainerItem.PanelContainerViewModel;

                if (panelContainerViewModel != null && panelViewModelBase != null)
                {
                    /* Enable/Disable panel container scroll bars. */
                    panelContainerViewModel.IsScrollBarEnabled = !panelContainerViewModel.IsViewMaximized && panelViewModelBase.IsScrollBarEnabled;
                }
            }
        }

        #endregion

        #region UiElementPanelContainer Window Management

        /// <summary>
        /// Hide resize splitter, when panel container is maximized.
        /// </summary>
        /// <param name="layoutRootGrid">Reference to the root grid</param>
        /// <param name="leftPaneGrid">The left pane</param>
        /// <param name="rightPaneGrid">The right pane</param>
        private void HideGridSplitters(Grid layoutRootGrid, Grid leftPaneGrid, Grid rightPaneGrid)
        {
            var gridLengthConverter = new GridLengthConverter();

            var minimizedHeight = gridLengthConverter.ConvertFrom("0");

            /* Hide resize splitter of panel container. */

            if (minimizedHeight != null)
            {
                // The checks of Count > 1 ensure a grid without a splitter slot is left unchanged
                // instead of throwing.
                if (layoutRootGrid.ColumnDefinitions.Count > 1)
                {
                    layoutRootGrid.ColumnDefinitions[1].Width = (GridLength) minimizedHeight;
                }

                if (leftPaneGrid != null && leftPaneGrid.RowDefinitions.Count > 1)
                {
                    leftPaneGrid.RowDefinitions[1].Height = (GridLength) minimizedHeight;
                }

                if (rightPaneGrid != null && rightPaneGrid.RowDefinitions.Count > 1)
                {
                    rightPaneGrid.RowDefinitions[1].Height = (GridLength) minimizedHeight;
                }
            }
        }
        #endregion

        #region Panel container view model/view methods
        /// <summary>
        /// Collects the view models of the panels of a newly created panel container.
        /// </summary>
        /// <param name="uiElement">The panel container view</param>
        protected void OnPanelContainerCreated(UiElementPanelContainer uiElement)
        {
            var viewModelList = new List<UiElementViewModel>();

            if (uiElement != null)
            {
                foreach (var panelContainerUiElementsElement in uiElement.PanelContainerUiElements)
                {
                    var uiElementView = panelContainerUiElementsElement;

                    var layoutRootRaw = uiElementView.FindName(LayoutRootName);

                    if (layoutRootRaw != null)
                    {
                        var rootGrid = layoutRootRaw as FrameworkElement;

                        if (rootGrid != null)
                        {
                            var panelViewModel = rootGrid.DataContext as UiElementViewModel;

                            if (panelViewModel != null)
                            {
                                viewModelList.Add(panelViewModel);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method is called before minimizing the panel.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        protected void OnMinimizePanel(UiElementPanelContainer uiElementPanelContainer)
        {
            if (uiElementPanelContainer != null)
            {
                foreach (var panelContainerUiElement in uiElementPanelContainer.PanelContainerUiElements)
                {
                    var uiElement = panelContainerUiElement;

                    var layoutRootRaw = uiElement.FindName(LayoutRootName);

                    if (layoutRootRaw != null)
                    {
                        var rootGrid = layoutRootRaw as FrameworkElement;

                        if (rootGrid != null)
                        {
                            var panelViewModel = rootGrid.DataContext as UiElementViewModel;

                            if (panelViewModel != null)
                            {
                                panelViewModel.Minimize(uiElement);
                            }
                        }
                    }
                }

                if (uiElementPanelContainer.PanelContainerViewModel != null)
                {
                    /* Show the last opened panel. */
                    uiElementPanelContainer.PanelContainerViewModel.NavigateToLastOpenedPanel(this);
                }
            }
        }

        /// <summary>
        /// Minimizes the size of the panel container.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container view</param>
        private void MinimizePanel(UiElementPanelContainer uiElementPanelContainer)
        {
            var rootGrid = DashboardHelper.FindGridInVisualTreeByName(uiElementPanelContainer.PanelContainerView, LayoutRootName);

            if (rootGrid != null)
            {
                var leftPaneGrid = DashboardHelper.FindGridInVisualTreeByName(rootGrid, LeftPaneName);
                var rightPaneGrid = DashboardHelper.FindGridInVisualTreeByName(rootGrid, RightPaneName);

                /* Restore column definitions. */
                rootGrid.ColumnDefinitions.Clear();

                // The saved collections are shared by all containers and are overwritten on every
                // maximize, so this restores the layout of the most recent maximize only.
                foreach (var panelContainerColumnDefinition in _columnDefinitionCollection)
                {
                    rootGrid.ColumnDefinitions.Add(DashboardHelper.CloneElement(panelContainerColumnDefinition));
                }

                if (leftPaneGrid != null)
                {
                    /* Restore left row definitions. */
                    leftPaneGrid.RowDefinitions.Clear();

                    foreach (var panelContainerRowDefinition in _leftPaneRowDefinitionCollection)
                    {
                        leftPaneGrid.RowDefinitions.Add(DashboardHelper.CloneElement(panelContainerRowDefinition));
                    }
                }

                if (rightPaneGrid != null)
                {
                    /* Restore right row definitions. */
                    rightPaneGrid.RowDefinitions.Clear();

                    foreach (var panelContainerRowDefinition in _rightPaneRowDefinitionCollection)
                    {
                        rightPaneGrid.RowDefinitions.Add(DashboardHelper.CloneElement(panelContainerRowDefinition));
                    }
                }
            }
        }

        /// <summary>
        /// Minimizes and hides the sibling panel containers.
        /// </summary>
        /// <param name="sender">The sender of the request</param>
        /// <param name="source">The maximized panel container</param>
        private void MinimizeSiblingPanels(UiElementViewModel sender, UiElementPanelContainer source)
        {
            foreach (var sibling in PanelContainerUiElements)
            {
                if (sibling != source)
                {
                    var panelContainerViewModel = sibling.PanelContainerViewModel;

                    // Unlike RestoreNormalSiblingPanels, this loop has no null check, so every
                    // sibling must have a PanelContainerViewModel or this call throws.
                    panelContainerViewModel.Minimize(sender);
                    panelContainerViewModel.Hide();
                }
            }
        }

        /// <summary>
        /// Minimizes the size of all panel containers.
        /// </summary>
        protected void MinimizeAllPanelContainers()
        {
            foreach (var uiElementPanelContainer in PanelContainerUiElements)
            {
                var panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;

                if (panelContainerViewModel != null)
                {
                    var panelContainerHeaderViewModel = panelContainerViewModel.HeaderViewModel;

                    if (panelContainerHeaderViewModel != null && panelContainerHeaderViewModel.IsMaximized)
                    {
                        panelContainerHeaderViewModel.Minimize();
                    }
                }
            }
        }

        /// <summary>
        /// Maximizes the size of the panel container.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        private void MaximizePanelSize(UiElementPanelContainer uiElementPanelContainer)
        {
            var panelContainerView = uiElementPanelContainer.PanelContainerView;

            if (panelContainerView != null && panelContainerView.Dispatcher != null)
            {
                if (panelContainerView.Dispatcher.CheckAccess())
                {
                    var rootGrid = DashboardHelper.FindGridInVisualTreeByName(uiElementPanelContainer.PanelContainerView, LayoutRootName);

                    if (rootGrid != null)
                    {
                        var leftPaneGrid = DashboardHelper.FindGridInVisualTreeByName(rootGrid, LeftPaneName);
                        var rightPaneGrid = DashboardHelper.FindGridInVisualTreeByName(rootGrid, RightPaneName);

                        // The grid definitions are saved before anything is resized, because
                        // MinimizePanel rebuilds the grids from these copies. Saving after the
                        // resize would restore the maximized layout.
                        StorePanelsState(rootGrid, leftPaneGrid, rightPaneGrid);

                        // Column 1 of the root grid and row 1 of each pane are treated as the
                        // splitter slots and are collapsed to zero.
                        HideGridSplitters(rootGrid, leftPaneGrid, rightPaneGrid);

                        MaximizePanelSize(uiElementPanelContainer, rootGrid, leftPaneGrid, rightPaneGrid);
                    }
                }
                else
                {
                    /* Method marshalling the call to the thread. */
                    panelContainerView.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<UiElementPanelContainer>(MaximizePanelSize), uiElementPanelContainer);
                }
            }
        }

        /// <summary>
        /// Hide all sibling panels when panel is maximized.
        /// </summary>
        /// <param name="uiElementPanelContainer">The panel container</param>
        /// <param name="layoutRootGrid">Reference to the root grid</param>
        /// <param name="leftPaneGrid">The left pane</param>
        /// <param name="rightPaneGrid">The right pane</param>
        private void MaximizePanelSize(UiElementPanelContainer uiElementPanelContainer, Grid layoutRootGrid, Grid leftPaneGrid, Grid rightPaneGrid)
        {
            var gridLengthConverter = new GridLengthConverter();

            var minimizedHeight = gridLengthConverter.ConvertFrom("0");

            /* Hide all sibling panel containers. */
            foreach (var panelContainer in PanelContainerUiElements)
            {
                // Both GridLengths are produced by GridLengthConverter from the strings "0" and
                // "*". Zero hides a track without removing it, so indices stay valid for the later
                // restore.
                if (panelContainer != uiElementPanelContainer && minimizedHeight != null)
                {
                    // A sibling that shares the column or row of the maximized container is left
                    // alone, so the maximized container's own track is never collapsed.
                    if (layoutRootGrid.ColumnDefinitions.Count > panelContainer.Column && uiElementPanelContainer.Column != panelContainer.Column)
                    {
                        layoutRootGrid.ColumnDefinitions[panelContainer.Column].Width = (GridLength) minimizedHeight;
                    }

                    if (leftPaneGrid != null && leftPaneGrid.RowDefinitions.Count > panelContainer.Row && uiElementPanelContainer.Row != panelContainer.Row)
                    {
                        leftPaneGrid.RowDefinitions[panelContainer.Row].Height = (GridLength) minimizedHeight;
                    }

                    if (rightPaneGrid != null && rightPaneGrid.RowDefinitions.Count > panelContainer.Row && uiElementPanelContainer.Row != panelContainer.Row)
                    {
                        rightPaneGrid.RowDefinitions[panelContainer.Row].Height = (GridLength) minimizedHeight;
                    }
                }
            }

            /* Show panel container, which shall be maximized. */
            var maximizedHeight = gridLengthConverter.ConvertFrom("*");

            if (maximizedHeight != null)
            {
                if (layoutRootGrid.ColumnDefinitions.Count > uiElementPanelContainer.Column)
                {
                    layoutRootGrid.ColumnDefinitions[uiElementPanelContainer.Column].Width = (GridLength) maximizedHeight;
                }

                if (leftPaneGrid != null && leftPaneGrid.RowDefinitions.Count > uiElementPanelContainer.Row)
                {
                    leftPaneGrid.RowDefinitions[uiElementPanelContainer.Row].Height = (GridLength) maximizedHeight;
                }

                if (rightPaneGrid != null && rightPaneGrid.RowDefinitions.Count > uiElementPanelContainer.Row)
                {
                    rightPaneGrid.RowDefinitions[uiElementPanelContainer.Row].Height = (GridLength) maximizedHeight;
                }
            }
        }
        #endregion

        #region UiElementPanelContainer State Management

        /// <summary>
        /// Save previous state.
        /// </summary>
        /// <param name="layoutRootGrid">Reference to the root grid</param>
        /// <param name="leftPaneGrid">The left pane</param>
        /// <param name="rightPaneGrid">The right pane</param>
        private void StorePanelsState(Grid layoutRootGrid, Grid leftPaneGrid, Grid rightPaneGrid)
        {
            /* Store column definitions. */
            _columnDefinitionCollection.Clear();

            foreach (var columnDefinition in layoutRootGrid.ColumnDefinitions)
            {
                _columnDefinitionCollection.Add(DashboardHelper.CloneElement(columnDefinition));
            }

            // When a pane is missing, its previous snapshot is kept rather than cleared.
            if (leftPaneGrid != null)
            {
                /* Store left row definitions. */
                _leftPaneRowDefinitionCollection.Clear();

                foreach (var rowDefinition in leftPaneGrid.RowDefinitions)
                {
                    _leftPaneRowDefinitionCollection.Add(DashboardHelper.CloneElement(rowDefinition));
                }
            }

            if (rightPaneGrid != null)
            {
                /* Store right row definitions. */
                _rightPaneRowDefinitionCollection.Clear();

                foreach (var rowDefinition in rightPaneGrid.RowDefinitions)
                {
                    _rightPaneRowDefinitionCollection.Add(DashboardHelper.CloneElement(rowDefinition));
                }
            }
        }

        /// <summary>
        /// Show new page.
        /// </summary>
        /// <param name="panelView">The panel view</param>
        /// <param name="uiElementPanelContainerItem">The panel container</param>
        protected virtual void ShowPanel(UserControl panelView, UiElementPanelContainer uiElementPanelContainerItem)
        {
            if (panelView != null && uiElementPanelContainerItem != null && uiElementPanelContainerItem.PanelContainerViewModel != null)
            {
                var panelViewModel = GetPanelViewModel(panelView);

                if (panelViewModel != null)
                {
                    // Only a visible container hides the other panels, and only a successful Show
                    // updates the selection. For a hidden container the selection and scroll bars
                    // are updated without showing the panel.
                    if (uiElementPanelContainerItem.PanelContainerViewModel.IsVisible)
                    {
                        /* If container is visible. */
                        HideSiblingPanels(uiElementPanelContainerItem, panelView);

                        if (panelViewModel.Show())
                        {
                            SetPanelContainerScrollBarVisibility(uiElementPanelContainerItem, panelViewModel);

                            SelectedPanelContainer = uiElementPanelContainerItem.PanelContainerViewModel;

                            if (SelectedPanelContainer != null)
                            {
                                // Focus is given before the selected panel view model is assigned.
                                panelView.Focus();
                                SelectedPanelContainer.SelectedPanelViewModel = panelViewModel;
                            }
                        }
                    }
                    else
                    {
                        /* If container is invisible. */
                        SetPanelContainerScrollBarVisibility(uiElementPanelContainerItem, panelViewModel);

                        SelectedPanelContainer = uiElementPanelContainerItem.PanelContainerViewModel;

                        if (SelectedPanelContainer != null)
                        {
                            panelView.Focus();
                            SelectedPanelContainer.SelectedPanelViewModel = panelViewModel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the given element within its panel container.
        /// </summary>
        /// <param name="element">The associated panel element</param>
        public void ShowElement(UiElementViewModel element)
        {
            var panelContainerViewModel = FindPanelContainerViewModel(element);

            foreach (var uiElementPanelContainer in PanelContainerUiElements)
            {
                if (uiElementPanelContainer.PanelContainerViewModel == panelContainerViewModel)
                {
                    var panelContainerView = uiElementPanelContainer.PanelContainerView;
                    if (panelContainerView != null)
                    {
                        if (panelContainerView.Dispatcher.CheckAccess())
                        {
                            ShowContainerPanel(uiElementPanelContainer, panelContainerView, element);
                        }
                        else
                        {
                            var container = uiElementPanelContainer;

                            // The container is copied to a local so the lambda captures this
                            // container.
                            panelContainerView.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() => ShowContainerPanel(container, panelContainerView, element)));
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Show one certain panel.
        /// </summary>
        private void ShowContainerPanel(UiElementPanelContainer uiElementPanelContainer, TransitionCtrl pageTransitionView, UserControl userControl)
        {
            if (pageTransitionView != null)
            {
                pageTransitionView.TransitionType = DefaultTransitionType;

                if (userControl != null)
                {
                    ShowPanel(userControl, uiElementPanelContainer);
                    pageTransitionView.ShowPage(userControl);
                }
            }
        }

        /// <summary>
        /// Show one certain panel.
        /// </summary>
        private void ShowContainerPanel(UiElementPanelContainer uiElementPanelContainer, PanelContainerView panelContainerView, UiElementViewModel element)
        {
            if (element != null)
            {
                var pageTransitionView = GetPageTransitionView(panelContainerView);
                if (pageTransitionView != null)
                {
                    var userControl = SearchPanel(uiElementPanelContainer, element);

                    if (userControl != null)
                    {
                        ShowContainerPanel(uiElementPanelContainer, pageTransitionView, userControl);
                    }
                    else
                    {
                        /* Show the element, if user control could not be found. */
                        element.Show();
                    }
                }
            }
        }

        /// <summary>
        /// This method allows to hide panels. This implementation is just a dummy implementation.
        /// </summary>
        /// <param name="panelView">The panel view</param>
        protected virtual void HidePanel(UserControl panelView)
        {
        }

        /// <summary>
        /// Hide sibling panels.
        /// </summary>
        /// <param name="uiElementPanelContainerItem">Panel container</param>
        /// <param name="panelView">The panel view</param>
        protected void HideSiblingPanels(UiElementPanelContainer uiElementPanelContainerItem, UserControl panelView)
        {
            if (uiElementPanelContainerItem != null && panelView != null)
            {
                foreach (var uiElement in uiElementPanelContainerItem.PanelContainerUiElements)
                {
                    if (!panelView.Equals(uiElement))
                    {
                        var panelViewModel = GetPanelViewModel(uiElement);

                        if (panelViewModel != null)
                        {
                            if (panelViewModel.IsVisible)
                            {
                                panelViewModel.Hide();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Navigate to panel.
        /// </summary>
        /// <param name="containerViewModel">The container view model</param>
        /// <param name="panelViewModel">The panel view model</param>
        /// <returns>Returns <b>true</b>, if the navigation was successful, otherwise returns <b>false</b></returns>
        public bool NavigateTo(PanelContainerViewModel containerViewModel, ViewModelBase panelViewModel)
        {
            var result = false;
            var uiElementPanelContainer = Lookup(containerViewModel);

            // UiDispatcher is the dispatcher of the thread that constructed this manager, not
            // necessarily that of the container view.
            if (UiDispatcher != null && uiElementPanelContainer != null)
            {
                if (UiDispatcher.CheckAccess())
                {
                    var panelContainerView = uiElementPanelContainer.PanelContainerView;
                    var pageTransitionView = GetPageTransitionView(panelContainerView);
                    if (pageTransitionView != null)
                    {
                        pageTransitionView.TransitionType = DefaultTransitionType;
                        var panelContainerUiElements = uiElementPanelContainer.PanelContainerUiElements;

                        UserControl userControl = null;

                        foreach (var uiElement in panelContainerUiElements)
                        {
                            var viewModel = SearchPanelViewModel(uiElement);

                            if (Equals(viewModel, panelViewModel))
                            {
                                userControl = uiElement;
                                break;
                            }
                        }

                        if (userControl != null)
                        {
                            ShowPanel(userControl, uiElementPanelContainer);
                            pageTransitionView.ShowPage(userControl);
                            result = true;
                        }
                    }
                }
                else
                {
                    // The call is marshalled to the UI dispatcher with a 1000 ms timeout. If it
                    // times out, Invoke returns null and Convert.ToBoolean turns that into false.
                    var res = UiDispatcher.Invoke(new Func<PanelContainerViewModel, ViewModelBase, bool>(NavigateTo), TimeSpan.FromMilliseconds(1000), containerViewModel, panelViewModel);

                    /* Convert the return value to boolean. */
                    result = Convert.ToBoolean(res);

                    /* Try it again one more time, if the navigation was not successful. */
                    if (!result)
                    {
                        res = UiDispatcher.Invoke(new Func<PanelContainerViewModel, ViewModelBase, bool>(NavigateTo), TimeSpan.FromMilliseconds(1000), containerViewModel, panelViewModel);
                        result = Convert.ToBoolean(res);
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
