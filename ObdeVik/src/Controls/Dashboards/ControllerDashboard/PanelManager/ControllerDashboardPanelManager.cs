/*
 * Sets up the controller dashboard's header, content and footer views and builds its one overview
 * panel container, which holds an overview panel, a status panel and parameter panels made per
 * parameter filter from the controller proxy. SetupDashboard attaches view models to the named
 * header, content and footer views; CreateHeader then reuses the header view model found there,
 * while CreateFooter installs a new footer view model. Filter changes reported by a parameter
 * panel flow through OnParameterFilterChanged into UpdateParameterFilters, which adds panels for
 * new filters, and into ShowParametersForFilter, which switches the page transition to the chosen
 * panel. NavigateTo waits for panel initialization on a background worker and does the visible
 * navigation on the container view's dispatcher. The shared InternalUpdate flag keeps filter
 * switches started by this class from clearing the container's panel history.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonNetLib.Common;
using CommonNetLib.Controls.Transition;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.ControllerDashboard.PanelContainers;
using ObdeVik.Controls.Panels.OverviewPanel;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.Controls.Panels.StatusPanel;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.PanelManager
{
    /// <summary>
    /// Controller dashboard view specific manager object.
    /// </summary>
    public class ControllerDashboardPanelManager : DashboardPanelManagerBase
    {
        #region Fields

        /// <summary>
        /// Priorities handed to the panel view model constructors in this class: 1 for the overview
        /// panel, 10 for the status panel and 12 for every parameter panel.
        /// </summary>
        private const int ControllerPanelPriority = 1;
        private const int StatusPanelPriority = 10;
        private const int ParameterPanelPriority = 12;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerDashboardPanelManager"/> class.
        /// </summary>
        /// <param name="vieModel">The dashboard view model</param>
        public ControllerDashboardPanelManager(DashboardViewModelBase vieModel) : base(vieModel){}

        #endregion

        #region Properties

        /// <summary>
        /// Holds the managed dtm controller proxy.
        /// </summary>
        public DtmControllerProxy DtmController { get; set; }

        /// <summary>
        /// Gets the axis control label.
        /// </summary>
        public string LabelAxisControl
        {
            // Returns the resource string, or null when the key is absent, so callers must allow
            // for null.
            get
            {
                if (ResourceDictionary.Contains(ResourceKeys.LabelAxisControlKey))
                {
                    return (string)ResourceDictionary[ResourceKeys.LabelAxisControlKey];
                }
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The setup dashboard.
        /// </summary>
        protected override void SetupDashboard()
        {
            // With no parent control nothing is wired, since the named child views can only be
            // found through it.
            if (ParentControl != null)
            {
                // Header, content and footer are each looked up by name in the parent's namescope;
                // a view model is made for each part, but it is attached only when the matching
                // view is found.
                ControllerDashboardHeaderView dashboardHeaderView = ParentControl.FindName("ControllerDashboardHeader") as ControllerDashboardHeaderView;
                ControllerDashboardHeaderViewModel dashboardHeaderViewModel = new ControllerDashboardHeaderViewModel(DashboardViewModel);
                if (dashboardHeaderView != null)
                {
                    // DataContext is set before InitHeaderView, and CreateHeader later reads this
                    // same view model back from the view; if the header view was not found,
                    // CreateHeader finds no view model and does nothing.
                    dashboardHeaderView.DataContext = dashboardHeaderViewModel;
                    InitHeaderView(dashboardHeaderView);
                }

                ControllerDashboardContentView dashboardContentView = ParentControl.FindName("ControllerDashboardContent") as ControllerDashboardContentView;
                ControllerDashboardContentViewModel dashboardContentViewModel = new ControllerDashboardContentViewModel();
                if (dashboardContentView != null)
                {
                    // The content view model gets this manager before the content view is
                    // initialized and before it becomes the view's DataContext, so bindings see a
                    // view model that already has its panel container.
                    dashboardContentViewModel.InitPanelContainer(this);
                    InitContentView(dashboardContentView);
                    dashboardContentView.DataContext = dashboardContentViewModel;
                }

                ControllerDashboardFooterView dashboardFooterView = ParentControl.FindName("ControllerDashboardFooter") as ControllerDashboardFooterView;
                ControllerDashboardFooterViewModel dashboardFooterViewModel = new ControllerDashboardFooterViewModel(DashboardViewModel);
                if (dashboardFooterView != null)
                {
                    // This footer view model serves the view itself; CreateFooter builds a
                    // separate one for the footer's LayoutRoot.
                    dashboardFooterView.DataContext = dashboardFooterViewModel;
                    InitFooterView(dashboardFooterView);
                }
            }
        }

        /// <summary>
        /// The create dashboard panels.
        /// </summary>
        public override void InitPanels()
        {
            // Only the overview container type is requested; CreatePanelContainer builds a
            // container only for Overview and returns null for any other type.
            var panelContainerTypes = new List<PanelContainerType> { PanelContainerType.Overview };
            InitPanels(panelContainerTypes);
        }

        /// <summary>
        /// The restore default view.
        /// <remarks>Restores the default window layout of the dashboard.</remarks>
        /// </summary>
        /// <returns>The <see cref="bool"/> value.</returns>
        public bool RestoreDefaultView()
        {
            // Only a maximized header is minimized; the result is true in every case, also when
            // there is no header view or no controller header view model.
            if (DashboardHeaderView != null)
            {
                var controllerDashboardHeaderViewModel = DashboardHeaderView.DataContext as ControllerDashboardHeaderViewModel;
                if (controllerDashboardHeaderViewModel != null && controllerDashboardHeaderViewModel.IsMaximized)
                {
                    controllerDashboardHeaderViewModel.Minimize();
                }
            }

            return true;
        }

        /// <summary>
        /// The minimize dashboard.
        /// </summary>
        public override void MinimizeDashboard()
        {
            // Order: main dashboard first, then the selected panel container, then the base state
            // if still maximized, then the controller view model's own minimize and show, and last
            // the axis dashboard container is shown again.
            if (DashboardViewModel != null)
            {
                DashboardViewModel.MinimizeMainDashboard();
                MinimizePanel(SelectedPanelContainer);
                if (DashboardViewModel.IsMaximized)
                {
                    // The null cast selects the UiElementViewModel overload of Minimize, with no
                    // source element.
                    DashboardViewModel.Minimize((UiElementViewModel)null);
                }
                var controllerDashboardViewModel = DashboardViewModel as ControllerDashboardViewModel;
                if (controllerDashboardViewModel != null)
                {
                    controllerDashboardViewModel.Minimize(DashboardViewModel);
                    controllerDashboardViewModel.Show();
                    // Shows the axis dashboard container again after MaximizeDashboard hid it.
                    AxisDashboardContainerViewModel.Show();
                }
            }
        }

        /// <summary>
        /// The maximize dashboard.
        /// </summary>
        public override void MaximizeDashboard()
        {
            if (DashboardViewModel != null)
            {
                // Same order as MinimizeDashboard; the base Maximize call is skipped when already
                // maximized, so it is not applied twice.
                DashboardViewModel.MaximizeMainDashboard();
                MaximizePanel(SelectedPanelContainer);
                if (!DashboardViewModel.IsMaximized)
                {
                    DashboardViewModel.Maximize((UiElementViewModel)null);
                }

                var controllerDashboardViewModel = DashboardViewModel as ControllerDashboardViewModel;
                if (controllerDashboardViewModel != null)
                {
                    controllerDashboardViewModel.Maximize(DashboardViewModel);
                    // The axis dashboard container is minimized and hidden, keeping it out of view
                    // while the controller dashboard is maximized.
                    AxisDashboardContainerViewModel.Minimize(DashboardViewModel);
                    AxisDashboardContainerViewModel.Hide();
                }
            }
        }

        /// <summary>
        /// The maximize dashboard.
        /// </summary>
        /// <param name="source">The source UI element.</param>
        public override void MaximizeDashboard(UiElementViewModel source)
        {
            // The source element is not used; the parameterless overload changes the layout first,
            // and the maximized event is raised afterwards.
            MaximizeDashboard();
            OnDashboardMaximized();
        }

        /// <summary>
        /// The minimize dashboard.
        /// </summary>
        /// <param name="source">The source UI element.</param>
        public override void MinimizeDashboard(UiElementViewModel source)
        {
            // As in the maximize overload, source is ignored and the minimized event follows the
            // layout change.
            MinimizeDashboard();
            OnDashboardMinimized();
        }

        /// <summary>
        /// The create footer.
        /// </summary>
        protected override void CreateFooter()
        {
            // A new footer view model is built on each call with this manager and the
            // DtmController reference as it is now; a later change of DtmController does not reach
            // it unless CreateFooter runs again.
            var footerViewModel = new ControllerDashboardFooterViewModel(DashboardViewModel);
            footerViewModel.InitPanelContainer(this);
            footerViewModel.DtmControllerProxy = DtmController;

            var footerView = DashboardFooterView as ControllerDashboardFooterView;
            // Nothing is bound when the footer view is not a controller footer view or has no
            // LayoutRoot.
            if (footerView != null && footerView.LayoutRoot != null)
            {
                footerView.LayoutRoot.DataContext = footerViewModel;
            }
        }

        /// <summary>
        /// The create header.
        /// </summary>
        protected override void CreateHeader()
        {
            // Unlike CreateFooter, this reuses the header view model that SetupDashboard put on
            // the view's DataContext and rebinds it to LayoutRoot after giving it this manager and
            // the controller proxy.
            var headerView = DashboardHeaderView as ControllerDashboardHeaderView;
            if (headerView != null && headerView.LayoutRoot != null)
            {
                var headerViewModel = headerView.DataContext as ControllerDashboardHeaderViewModel;
                if (headerViewModel != null)
                {
                    headerViewModel.InitPanelManager(this);
                    headerViewModel.DtmControllerProxy = DtmController;
                    headerView.LayoutRoot.DataContext = headerViewModel;
                }
            }
        }

        /// <summary>
        /// Creates the specified panel container for the given panel container type.
        /// </summary>
        /// <param name="panelContainerType">The panel container type.</param>
        /// <returns>The <see cref="UiElementPanelContainer"/> object.</returns>
        protected override UiElementPanelContainer CreatePanelContainer(PanelContainerType panelContainerType)
        {
            UiElementPanelContainer panelContainer = null;
            // The requested type is stored in the PanelContainerType property before the switch,
            // so it is kept even for types this method does not build.
            PanelContainerType = panelContainerType;
            PanelContainerView panelContainerView;
            switch (PanelContainerType)
            {
                case PanelContainerType.Overview:
                    // The overview container view is found by the name "ControllerDashboardPanel";
                    // the result is then taken as the last entry of PanelContainerUiElements,
                    // which CreateOverviewPanelContainer appends to.
                    panelContainerView = GetPanelContainerView("ControllerDashboardPanel");
                    if (panelContainerView != null)
                    {
                        CreateOverviewPanelContainer(panelContainerView);
                    }

                    panelContainer = PanelContainerUiElements.Last();
                    break;
            }

            // Null for every container type other than Overview.
            return panelContainer;
        }

        /// <summary>
        /// The create overview panel container.
        /// </summary>
        /// <param name="panelContainerView">The panel container view.</param>
        private void CreateOverviewPanelContainer(PanelContainerView panelContainerView)
        {
            // Both the container view and its page transition control are needed; if either is
            // missing, no container is created or registered.
            TransitionCtrl transitionCtrl = GetPageTransitionView(panelContainerView);
            if (panelContainerView != null && transitionCtrl != null)
            {
                // Maximizing is turned off on the overview container view model, which gets the
                // controller proxy as it stands now.
                var panelContainerViewModel = new OverviewPanelContainerViewModel(this, DashboardViewModel)
                    {
                        DtmController = DtmController,
                        IsMaximizeAllowed = false
                    };

                // The container view model becomes the LayoutRoot DataContext before the panels
                // are created; each panel view later uses the same view model as its outer
                // DataContext.
                panelContainerView.LayoutRoot.DataContext = panelContainerViewModel;
                OverviewPanelView overviewPanelView = CreateOverviewPanel(panelContainerViewModel);
                StatusPanelView statusPanelView = CreateStatusPanel(panelContainerViewModel);

                // Element order is status, then overview; the overview panel view is still the one
                // shown first.
                var newPanelContainer = new UiElementPanelContainer
                    {
                        PanelContainerType = PanelContainerType.Overview,
                        PanelContainerView = panelContainerView,
                        PanelContainerViewModel = panelContainerViewModel,
                        PanelContainerUiElements = new ObservableCollection<UserControl> {statusPanelView, overviewPanelView}
                    };

                // The container and its view model reference each other, and the container is
                // registered before it is selected and minimized.
                panelContainerViewModel.PanelContainer = newPanelContainer;
                PanelContainerUiElements.Add(newPanelContainer);
                // A fade transition shows the overview panel as the first page;
                // ShowParametersForFilter later switches pages on this same transition control.
                transitionCtrl.TransitionType = TransitionType.Fade;
                transitionCtrl.ShowPage(overviewPanelView);
                SelectedPanelContainer = panelContainerViewModel;
                // The new container starts out minimized.
                OnMinimizePanel(newPanelContainer);
            }
        }

        /// <summary>
        /// The create status panel.
        /// </summary>
        /// <param name="panelContainerViewModel">The panel container view model.</param>
        /// <returns>The <see cref="StatusPanelView"/> object.</returns>
        private StatusPanelView CreateStatusPanel(ControllerPanelContainerViewModel panelContainerViewModel)
        {
            // Returns null when no container view model is given; otherwise the outer view binds
            // to the container view model and LayoutRoot binds to a new status panel view model
            // labelled "Status".
            StatusPanelView statusPanelView = null;
            if (panelContainerViewModel != null)
            {
                var statusPanelViewModel = new StatusPanelViewModel(this, panelContainerViewModel, StatusPanelPriority,
                                                                        "Status")
                    {
                        DtmController = DtmController
                    };

                statusPanelView = new StatusPanelView {DataContext = panelContainerViewModel, LayoutRoot = {DataContext = statusPanelViewModel}};
            }

            return statusPanelView;
        }

        /// <summary>
        /// The create overview panel.
        /// </summary>
        /// <param name="panelContainerViewModel">The panel container view model.</param>
        /// <returns>The <see cref="OverviewPanelView"/> object.</returns>
        private OverviewPanelView CreateOverviewPanel(ControllerPanelContainerViewModel panelContainerViewModel)
        {
            // Same two-level DataContext as the status panel; the overview panel view model is
            // also set to end up minimized after initialization, with true as the second argument
            // where parameter panels pass false.
            OverviewPanelView overviewPanelView = null;
            if (panelContainerViewModel != null)
            {
                var overviewPanelViewModel = new OverviewPanelViewModel(this, panelContainerViewModel, ControllerPanelPriority, "Overview")
                    {
                        DtmController = DtmController
                    };
                overviewPanelViewModel.SetAfterInitVisibility(UiElementInitializeMode.Minimized, true);
                overviewPanelView = new OverviewPanelView {DataContext = panelContainerViewModel, LayoutRoot = {DataContext = overviewPanelViewModel}};
            }

            return overviewPanelView;
        }

        /// <summary>
        /// The create parameter panel view.
        /// </summary>
        /// <param name="filterName">The filter name.</param>
        /// <param name="selectedFilterName">The selected filter name.</param>
        /// <param name="dtmControllerProxy">The dtm controller proxy.</param>
        /// <param name="parameterFilterProxy">The parameter filter proxy.</param>
        /// <param name="panelContainerViewModel">The panel container view model.</param>
        /// <param name="initMode">The panel container initialization mode.</param>
        /// <param name="waitForInit">Sets a value indicating whether to wait for initialization or not.</param>
        /// <returns>The <see cref="ParametersPanelView"/> object.</returns>
        public ParametersPanelView CreateParameterPanelView(string filterName, string selectedFilterName, DtmControllerProxy dtmControllerProxy, ParameterFilterProxy parameterFilterProxy, PanelContainerViewModel panelContainerViewModel, UiElementInitializeMode initMode, bool waitForInit)
        {
            // Each parameter panel view model gets the parameter priority, the filter name and the
            // shared parameter label, and this manager subscribes to its filter changes, which
            // arrive in OnParameterFilterChanged.
            var parameterPanelViewModel = new ParameterPanelViewModel(this, panelContainerViewModel, ParameterPanelPriority, filterName, LabelParameters, dtmControllerProxy, parameterFilterProxy);
            parameterPanelViewModel.ParameterFilterChanged += OnParameterFilterChanged;
            parameterPanelViewModel.Label = filterName;
            // IsVisibleMinimized is false only for the panel whose filter name equals
            // LabelAllParameters.
            parameterPanelViewModel.IsVisibleMinimized = filterName != LabelAllParameters;
            // Only the panel for the selected filter gets its after-init visibility; for example,
            // with filterName "A" and selectedFilterName "A" it is set to initMode, and if
            // waitForInit is true it then waits for that panel's initialization in initMode, while
            // other panels keep their defaults.
            if (filterName == selectedFilterName)
            {
                parameterPanelViewModel.SetAfterInitVisibility(initMode, false);
                if (waitForInit)
                {
                    WaitForPanelInitialization(parameterPanelViewModel, initMode);  
                }
            }
            
            // The returned view uses the same two-level DataContext as the overview and status
            // panels; the caller adds it to a container's element list.
            return new ParametersPanelView {DataContext = panelContainerViewModel, LayoutRoot = {DataContext = parameterPanelViewModel}};
        }

        /// <summary>
        /// The get panel container.
        /// </summary>
        /// <param name="function">
        /// The function.
        /// </param>
        /// <returns>
        /// The <see cref="UiElementPanelContainer"/>.
        /// </returns>
        private UiElementPanelContainer GetPanelContainer(ControllerViewFunctions.ControllerDashboardFunction function)
        {
            // Each function handled here maps to the Overview container, and the loop does not
            // stop, so the last Overview container wins; any other function leaves the result
            // null.
            UiElementPanelContainer matchingContainer = null;
            foreach (UiElementPanelContainer panelContainer in PanelContainerUiElements)
            {
                switch (function)
                {
                    case ControllerViewFunctions.ControllerDashboardFunction.Parameters:
                        if (panelContainer.PanelContainerType == PanelContainerType.Overview)
                        {
                            matchingContainer = panelContainer;
                        }
                        break;
                    case ControllerViewFunctions.ControllerDashboardFunction.Status:
                        if (panelContainer.PanelContainerType == PanelContainerType.Overview)
                        {
                            matchingContainer = panelContainer;
                        }
                        break;
                    case ControllerViewFunctions.ControllerDashboardFunction.Overview:
                        if (panelContainer.PanelContainerType == PanelContainerType.Overview)
                        {
                            matchingContainer = panelContainer;
                        }
                        break;
                }
            }

            return matchingContainer;
        }

        /// <summary>
        /// Updates the selected dashboard based on hardware context information from communication routines.
        /// </summary>
        /// <param name="source">The source UI element.</param>
        /// <param name="selected">Sets a value indicating whether the source element is selected or not.</param>
        public override void UpdateSelectedDashboard(UiElementViewModel source, bool selected)
        {
            // On selection, the latest entry of the selected container's panel history is raised
            // again as the selected panel; Peek leaves the history as it is. With no history or an
            // empty one, nothing is raised.
            if (SelectedPanelContainer != null && selected)
            {
                var panelHistory = SelectedPanelContainer.PanelViewModelHistory;
                if (panelHistory != null && panelHistory.Count > 0)
                {
                    UiElementViewModel lastPanel = panelHistory.Peek();
                    OnPanelSelected(new GenericEventArgs<UiElementViewModel>(lastPanel));
                }
            }
            else if (!selected)
            {
                if (DashboardViewModel != null)
                {
                    DashboardViewModel.CheckSiblingDeashboardFunctionId();
                }
            }
        }

        /// <summary>
        /// The resize panel container.
        /// </summary>
        /// <param name="functions">
        /// The functions.
        /// </param>
        /// <param name="uiElementPanelContainer">
        /// The ui element panel container.
        /// </param>
        private static void ResizePanelContainer(
            ControllerViewFunctions functions,
            UiElementPanelContainer uiElementPanelContainer)
        {
            // Expects a container with a view model; only that container's header is resized.
            PanelContainerHeaderViewModelBase panelContainerHeader = uiElementPanelContainer.PanelContainerViewModel.HeaderViewModel;
            if (panelContainerHeader != null)
            {
                // With no axis dashboard function the header is maximized, otherwise minimized;
                // the IsMaximized checks skip the call when the header is already in that state.
                if (functions.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.None)
                {
                    if (!panelContainerHeader.IsMaximized)
                    {
                        panelContainerHeader.Maximize();
                    }
                }
                else
                {
                    if (panelContainerHeader.IsMaximized)
                    {
                        panelContainerHeader.Minimize();
                    }
                }
            }
        }

        #endregion

        #region EventHandling

        /// <summary>
        /// Called when [parameter filter changed].
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="ParameterFilterEventArgs"/> instance containing the event data.</param>
        private void OnParameterFilterChanged(object sender, ParameterFilterEventArgs e)
        {
            // Update the parameter filters for specific parameter panel
            string currentLabel = e.Name;
            // currentLabel starts as the name from the event and may be replaced by the label of a
            // panel added for a new filter.
            ParameterFilterEventStatus parameterFilterEventStatus = e.Status;
            List<ParameterFilterProxy> parameterFilters;
            // If the controller cannot supply the filter list, the event is ignored.
            if (DtmController.GetParameterFilters(out parameterFilters))
            {
                // Searches every container for the element whose LayoutRoot view model is the
                // sender, reaching LayoutRoot by name through LayoutRootName.
                foreach (UiElementPanelContainer panelContainerUiElements in PanelContainerUiElements)
                {
                    // Get the parameter panel target
                    foreach (UserControl panelContainerUiElement in panelContainerUiElements.PanelContainerUiElements)
                    {
                        object targetClassNameElement = panelContainerUiElement.FindName(LayoutRootName);
                        if (targetClassNameElement != null)
                        {
                            var targetClassNameFrameworkElement = targetClassNameElement as FrameworkElement;
                            if (targetClassNameFrameworkElement != null)
                            {
                                var targetClassNamePanelViewModel = targetClassNameFrameworkElement.DataContext as ParameterPanelViewModel;
                                if (targetClassNamePanelViewModel != null && targetClassNamePanelViewModel.Equals(sender))
                                {
                                    var containerHeaderViewModel = panelContainerUiElements.PanelContainerViewModel.HeaderViewModel as PanelContainerComboHeaderViewModel;
                                    // Filter panels are managed only in a container with a combo
                                    // header; without one, the search in this container stops and
                                    // the next container is tried.
                                    if (containerHeaderViewModel == null)
                                    {
                                        break;
                                    }

                                    ParametersPanelView parametersPanelView;
                                    string newPanelLabel;
                                    // Adds panels for filters the combo does not list yet, then
                                    // lets RemoveUnusedContainerElements adjust the container; a
                                    // non-empty newPanelLabel names the panel to show in place of
                                    // the sender's label.
                                    UpdateParameterFilters(parameterFilters, containerHeaderViewModel, panelContainerUiElements, out parametersPanelView, out newPanelLabel);
                                    if (!string.IsNullOrEmpty(newPanelLabel))
                                    {
                                        if (currentLabel != newPanelLabel)
                                        {
                                            currentLabel = newPanelLabel;
                                        }
                                    }

                                    // A CurrentModified status refreshes the sender's panel view
                                    // model before any panel is shown.
                                    if (parameterFilterEventStatus == ParameterFilterEventStatus.CurrentModified)
                                    {
                                        RefreshPanelViewModel(targetClassNamePanelViewModel);
                                    }

                                    // InternalUpdate is raised around the call so
                                    // ShowParametersForFilter keeps the container's history; the
                                    // combo header is passed as sender because
                                    // ShowParametersForFilter looks up the container from it.
                                    InternalUpdate = true;
                                    ShowParametersForFilter(containerHeaderViewModel, currentLabel);
                                    InternalUpdate = false;
                                    // Stops scanning this container's elements once the sender is
                                    // handled; the outer loop still visits the other containers.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The update parameter filters.
        /// </summary>
        /// <param name="parameterFilterProxies">The list of parameter filters.</param>
        /// <param name="panelHeaderViewModel">The header view model.</param>
        /// <param name="uiElementPanelContainer">The ui element panel container for setting up the header context of the panel.</param>
        /// <param name="parametersPanelView">The new parameters panel view.</param>
        /// <param name="newPanelLabel">The new panel label.</param>
        private void UpdateParameterFilters(IEnumerable<ParameterFilterProxy> parameterFilterProxies, PanelContainerComboHeaderViewModel panelHeaderViewModel, UiElementPanelContainer uiElementPanelContainer, out ParametersPanelView parametersPanelView, out string newPanelLabel)
        {
            parametersPanelView = null;
            newPanelLabel = string.Empty;
            // The filters are made into a list once, because they are enumerated here and again by
            // RemoveUnusedContainerElements.
            IList<ParameterFilterProxy> filters = parameterFilterProxies as IList<ParameterFilterProxy> ?? parameterFilterProxies.ToList();
            foreach (ParameterFilterProxy parameterFilterProxy in filters)
            {
                // A filter is new when its name is not yet a combo item; each new filter gets a
                // maximized parameter panel, made as the selected one and waited for, then the
                // history is cleared and the name and view are added to the combo and the
                // container.
                if (!panelHeaderViewModel.ComboItems.Contains(parameterFilterProxy.Name))
                {
                    PanelContainerViewModel panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;
                    if (panelContainerViewModel != null)
                    {
                        // With several new filters, newPanelLabel and parametersPanelView end up
                        // as the last one added; for example, combo items "All" and "A" with
                        // filters "A", "B" and "C" add panels for "B" and "C" and leave
                        // newPanelLabel as "C".
                        newPanelLabel = parameterFilterProxy.Name;
                        ParametersPanelView panelView = CreateParameterPanelView(newPanelLabel, newPanelLabel, DtmController, parameterFilterProxy, uiElementPanelContainer.PanelContainerViewModel, UiElementInitializeMode.Maximized, true);
                        panelContainerViewModel.ClearHistory();
                        panelHeaderViewModel.ComboItems.Add(newPanelLabel);
                        uiElementPanelContainer.PanelContainerUiElements.Add(panelView);
                        parametersPanelView = panelView;
                    }
                }
            }

            // Runs even when no filter was added; the out values are passed by ref so this call
            // can override them.
            RemoveUnusedContainerElements(panelHeaderViewModel, uiElementPanelContainer, ref parametersPanelView, ref newPanelLabel, filters);
        }

        /// <summary>
        /// The show parameters for filter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="label">The label.</param>
        public void ShowParametersForFilter(object sender, string label)
        {
            // The container is found from the sender as a view model; a sender that is not a view
            // model, or not a known one, gives null and nothing happens.
            UiElementPanelContainer panelContainer = Lookup(sender as ViewModelBase);
            ParameterPanelViewModel parameterPanelViewModel = null;
            if (panelContainer != null)
            {
                PanelContainerView panelContainerView = panelContainer.PanelContainerView;
                TransitionCtrl transitionCtrl = GetPageTransitionView(panelContainerView);
                if (transitionCtrl != null)
                {
                    UserControl parametersPanelView = null;
                    PanelContainerViewModel containerViewModel = panelContainer.PanelContainerViewModel;
                    // The first parameter panel whose label equals label is picked, and its view
                    // model stays in parameterPanelViewModel for use after the loop.
                    foreach (UserControl panelContainerUiElement in panelContainer.PanelContainerUiElements)
                    {
                        if (panelContainerUiElement is ParametersPanelView)
                        {
                            parameterPanelViewModel = ((ParametersPanelView)panelContainerUiElement).LayoutRoot.DataContext as ParameterPanelViewModel;
                            if (parameterPanelViewModel != null && parameterPanelViewModel.Label == label)
                            {
                                parametersPanelView = panelContainerUiElement;
                                if (DtmController != null)
                                {
                                    // A specific filter is selected on the controller, and the
                                    // history is cleared only for a switch not made by this class;
                                    // while InternalUpdate is set the history is kept.
                                    if (parameterPanelViewModel.Label != LabelAllParameters)
                                    {
                                        DtmController.SetSelectedParameterFilter(label);
                                        if (!InternalUpdate && containerViewModel != null)
                                        {
                                            containerViewModel.ClearHistory();
                                        }
                                    }
                                    else
                                    {
                                        // Choosing all parameters selects that label and also
                                        // restores the controller's default filter.
                                        DtmController.SetSelectedParameterFilter(LabelAllParameters);
                                        DtmController.SetDefaultParameterFilter();
                                    }
                                }

                                break;
                            }
                        }
                    }

                    // Nothing changes when no panel matched or the match is already the
                    // transition's current page; otherwise the panel is maximized, shown in the
                    // container, then brought in through the transition.
                    if (parametersPanelView != null && !Equals(parametersPanelView, transitionCtrl.CurrentPage))
                    {
                        parameterPanelViewModel.Maximize(sender as FrameworkElement);
                        ShowPanel(parametersPanelView, panelContainer);
                        transitionCtrl.ShowPage(parametersPanelView);
                    }
                }
            }
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Navigates to the controller view state by the effective history.
        /// The history will be used to follow the reverse path to get to content.
        /// </summary>
        /// <param name="functions">The history of functions.</param>
        public bool NavigateTo(ControllerViewFunctions functions)
        {
            // Only the functions handled by GetPanelContainer lead to a container; otherwise the
            // dashboard is shown and navigation completes at once. The result is true in all
            // cases, though the navigation itself finishes later.
            UiElementPanelContainer uiElementPanelContainer = GetPanelContainer(functions.ControllerDashboard);
            if (uiElementPanelContainer != null)
            {
                // DoWork runs on a thread-pool thread, so the initialization waits keep the UI
                // thread free; all work on views goes back through the dispatcher.
                var backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (sender, args) =>
                    {
                        PanelContainerViewModel panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;
                        // The container is first waited for in minimized mode, and also in
                        // maximized mode unless the flag is Closed.
                        WaitForPanelInitialization(panelContainerViewModel, UiElementInitializeMode.Minimized);
                        if (functions.MaximizeFlag != UiElementViewModel.UiElementMaximizeFlag.Closed)
                        {
                            WaitForPanelInitialization(panelContainerViewModel, UiElementInitializeMode.Maximized);
                        }

                        CommonNetLib.MvvmFramework.ViewModels.ViewModelBase targetPanel;
                        // Choosing the target may also wait for that panel's initialization; see
                        // GetNavigationTargetPanel.
                        GetNavigationTargetPanel(functions, uiElementPanelContainer, out targetPanel);
                        if (targetPanel != null)
                        {
                            Dispatcher dispatcher = uiElementPanelContainer.PanelContainerView.Dispatcher;
                            // Invoke is synchronous, so the worker ends only after these UI steps:
                            // history cleared before navigating, container resized for the axis
                            // function, completion raised, then the selected panel updated.
                            dispatcher.Invoke(DispatcherPriority.Normal, (Action) (() =>
                                {
                                    panelContainerViewModel.ClearHistory();
                                    // Navigate to the specified panel
                                    NavigateTo(panelContainerViewModel, targetPanel);
                                    // Resize the panel container based upon the specified axis dashboard flag
                                    ResizePanelContainer(functions, uiElementPanelContainer);
                                    OnNavigationCompleted();
                                    // Update the application control keys
                                    UpdateSelectedPanel(panelContainerViewModel, true);
                                }));
                        }
                        else
                        {
                            // Without a target, completion is still raised, but on the worker
                            // thread instead of through the dispatcher.
                            OnNavigationCompleted();
                        }
                    };

                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                ControllerDashboardViewModel.Show();
                OnNavigationCompleted();
            }

            return true;
        }

        /// <summary>
        /// Gets the navigation target panel.
        /// </summary>
        /// <param name="functions">The functions.</param>
        /// <param name="uiElementPanelContainer">The ui element panel container.</param>
        /// <param name="targetPanel">The target panel.</param>
        private void GetNavigationTargetPanel(ControllerViewFunctions functions, UiElementPanelContainer uiElementPanelContainer, out ViewModelBase targetPanel)
        {
            // Child panels are checked in order and the first one meeting a rule is taken; with no
            // match targetPanel stays null. Overview and Panels pick the overview panel, and
            // Status picks the status panel.
            targetPanel = null;
            foreach (UiElementViewModel panelViewModel in uiElementPanelContainer.PanelContainerViewModel.ChildElements)
            {
                if (panelViewModel is OverviewPanelViewModel)
                {
                    if (functions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.Overview ||
                        functions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.Panels)
                    {
                        // The wait mode follows the maximize flag: Closed waits for minimized
                        // initialization, any other flag for maximized.
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag == UiElementViewModel.UiElementMaximizeFlag.Closed ? UiElementInitializeMode.Minimized : UiElementInitializeMode.Maximized);
                        targetPanel = panelViewModel as OverviewPanelViewModel;
                        break;
                    }
                }

                if (panelViewModel is StatusPanelViewModel && functions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.Status)
                {
                    WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag == UiElementViewModel.UiElementMaximizeFlag.Closed ? UiElementInitializeMode.Minimized : UiElementInitializeMode.Maximized);
                    targetPanel = panelViewModel as StatusPanelViewModel;
                    break;
                }

                // For Parameters with no axis function and a flag other than Closed, only the
                // all-parameters panel qualifies; for example, with children overview, status,
                // filter "A" and all-parameters, the "A" panel fails both parameter rules and the
                // all-parameters panel is taken and waited for maximized.
                if (panelViewModel is ParameterPanelViewModel && functions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.Parameters &&
                    functions.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.None && panelViewModel.Label == LabelAllParameters)
                {
                    if (functions.MaximizeFlag != UiElementViewModel.UiElementMaximizeFlag.Closed)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag == UiElementViewModel.UiElementMaximizeFlag.Closed ? UiElementInitializeMode.Minimized : UiElementInitializeMode.Maximized);
                        targetPanel = panelViewModel as ParameterPanelViewModel;
                        break;
                    }
                }

                // With an axis function set or a Closed flag, the first parameter panel of any
                // label is taken, such as the "A" panel in the example above.
                if (panelViewModel is ParameterPanelViewModel && functions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.Parameters)
                {
                    if (functions.AxisDashboard != ControllerViewFunctions.AxisDashboardFunction.None || functions.MaximizeFlag == UiElementViewModel.UiElementMaximizeFlag.Closed)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag == UiElementViewModel.UiElementMaximizeFlag.Closed ? UiElementInitializeMode.Minimized : UiElementInitializeMode.Maximized);
                        targetPanel = panelViewModel as ParameterPanelViewModel;
                        break;
                    }
                }
            }
        }

        #endregion Navigation
    }
}
