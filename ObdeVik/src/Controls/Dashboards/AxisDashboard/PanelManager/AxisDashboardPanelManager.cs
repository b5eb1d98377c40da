/*
 * Builds and drives the panel layout of one axis dashboard in WPF. It binds header, content and
 * footer view models, fills named slots with panel containers (commander/status, inputs/outputs,
 * recorder, parameters), and passes maximize and minimize requests up to the parent container and
 * the controller dashboard. Every container it creates is appended to the inherited
 * PanelContainerUiElements list, which filter changes and navigation later search. A filter change
 * raised by a parameter panel view model re-syncs the header combo with the axis's filters and
 * switches the container's transition page, with InternalUpdate raised so the combo handler
 * ignores that switch. Navigation waits for panel initialization on a BackgroundWorker thread and
 * then marshals the visible changes onto the container view's dispatcher.
 */
using System;
using System.Collections;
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
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Panels.CommanderPanel;
using ObdeVik.Controls.Panels.InputsOutputsPanel;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Classes;
using ObdeVik.Controls.Panels.RecorderPanel;
using ObdeVik.Controls.Panels.StatusPanel;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.Themes;
using AxisDashboardFunction = ObdeVik.Controls.ControllerView.Classes.ControllerViewFunctions.AxisDashboardFunction;

namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager
{
    /// <summary>
    /// Dashboard panel manager for one DtmAxisProxy. Each factory method assigns the DtmAxis value
    /// current at that moment into the view models it builds, so the property has to be set before
    /// panels are created; setting it later does not reach panels that already exist.
    /// </summary>
    public class AxisDashboardPanelManager : DashboardPanelManagerBase
    {
        #region Private constants

        /// <summary>
        /// Element names that SetupDashboard looks up with FindName on ParentControl; a missing or
        /// differently typed element is skipped without error.
        /// </summary>
        private const string AxisDashboardHeaderName = "AxisDashboardHeader";
        private const string AxisDashboardContentName = "AxisDashboardContent";
        private const string AxisDashboardFooterName = "AxisDashboardFooter";

        /// <summary>
        /// Slot names passed to GetPanelContainerView. Commander and CommanderStatus share
        /// "TopLeftPanel", and Status and Recorder share "BottomLeftPanel", so each pair competes
        /// for one slot; InitPanels creates only CommanderStatus and Recorder from those pairs.
        /// </summary>
        private const string CommanderPanelName = "TopLeftPanel";
        private const string StatusPanelName = "BottomLeftPanel";

        private const string CommanderStatusPanelName = "TopLeftPanel";

        private const string InputsOutputsPanelName = "TopRightPanel";

        private const string RecorderPanelName = "BottomLeftPanel";

        private const string ParametersPanelName = "BottomRightPanel";

        /// <summary>
        /// Property path bound in CreateRecorderPanelView against the container view model. A WPF
        /// binding path that does not resolve fails without an exception, so renaming the property
        /// breaks the recorder's settings visibility with no error.
        /// </summary>
        private const string IsViewMaximizedName = "IsViewMaximized";

        /// <summary>
        /// Priority arguments handed to the panel view model constructors. The recorder panel is
        /// built with ParameterPanelPriority too.
        /// </summary>
        private const int SingleTargetPanelPriority = 2;
        private const int StatusPanelPriority = 3;
        private const int InputsOutputsPanelPriority = 4;
        private const int ParameterPanelPriority = 5;
        private const int HomingPanelPriority = 20;

        #endregion

        #region Construction

        /// <summary>
        /// Does no work of its own; panels are built later through InitPanels and the Create
        /// overrides.
        /// </summary>
        public AxisDashboardPanelManager(DashboardViewModelBase dashboardViewModel)
            : base(dashboardViewModel)
        {

        }

        #endregion

        #region Public properties

        /// <summary>
        /// Axis proxy shared by every panel; it is dereferenced without a null check in
        /// OnParameterFilterChanged, GetSelectedParameterPanelView and the non-default branch of
        /// ShowParameterPanelForFilter.
        /// </summary>
        public DtmAxisProxy DtmAxis { get; set; }

        /// <summary>
        /// Looks up a localized label in the inherited ResourceDictionary and returns an empty
        /// string when the dictionary is null or lacks the key. The cast throws if the resource
        /// exists but is not a string.
        /// </summary>
        public string LabelInputs
        {
            get
            {
                var result = string.Empty;
                if (ResourceDictionary != null
                    && ResourceDictionary.Contains(ResourceKeys.LabelInputs))
                {
                    result = (string)ResourceDictionary[ResourceKeys.LabelInputs];
                }
                return result;
            }
        }

        /// <summary>
        /// Same lookup as LabelInputs, using the outputs key and with the same empty-string
        /// fallback.
        /// </summary>
        public string LabelOutputs
        {
            get
            {
                var result = string.Empty;
                if (ResourceDictionary != null
                    && ResourceDictionary.Contains(ResourceKeys.LabelOutputs))
                {
                    result = (string)ResourceDictionary[ResourceKeys.LabelOutputs];
                }
                return result;
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Handles user selections in the parameter container's combo header, which
        /// CreateParameterPanelContainer subscribes. The InternalUpdate guard drops selections
        /// raised while OnParameterFilterChanged is switching the page itself, so the same switch
        /// is not done twice.
        /// </summary>
        private void OnHeaderComboSelectionChanged(object sender, GenericEventArgs<string> e)
        {
            if (!InternalUpdate)
            {
                // The sender is the combo header view model, which ShowParameterPanelForFilter
                // uses to find the owning container.
                ShowParameterPanelForFilter(sender, e.Parameter);
            }
        }

        /// <summary>
        /// Reacts to a ParameterPanelViewModel reporting a filter change. It fetches the current
        /// filter list from the axis, finds the container whose page has the sender as its
        /// LayoutRoot DataContext, adds pages for any new filters, and then shows the page for the
        /// chosen label.
        /// </summary>
        private void OnParameterFilterChanged(object sender, ParameterFilterEventArgs e)
        {
            List<ParameterFilterProxy> parameterFilterProxies;

            // Starts from the event's name, but a label reported by UpdateParameterFilters can
            // replace it below.
            var newPanelLabel = e.Name;
            var status = e.Status;

            // If the axis cannot supply its filters, the combo and pages are left unchanged.
            if (!DtmAxis.GetParameterFilters(out parameterFilterProxies))
            {
                return;
            }

            foreach (var panelContainerFactoryItem in PanelContainerUiElements)
            {
                // Each page keeps its own view model on the LayoutRoot DataContext, while the
                // page's DataContext is the container view model, so the match is made through
                // LayoutRoot.
                foreach (var userControl in panelContainerFactoryItem.PanelContainerUiElements)
                {
                    var layoutRoot = userControl.FindName(LayoutRootName);
                    if (layoutRoot == null)
                    {
                        continue;
                    }

                    var frameworkElement = layoutRoot as FrameworkElement;
                    if (frameworkElement == null)
                    {
                        continue;
                    }

                    var parameterPanelViewModel = frameworkElement.DataContext as ParameterPanelViewModel;
                    // The static Equals compares by reference unless the view model overrides
                    // Equals, so only the panel that raised the event matches.
                    if (parameterPanelViewModel == null
                        || !Equals(parameterPanelViewModel, sender))
                    {
                        continue;
                    }

                    // Only a combo header can hold filter items. Without one, the break ends the
                    // scan of this container's pages, but the outer loop still goes on to the
                    // remaining containers.
                    var panelHeaderViewModel = panelContainerFactoryItem.PanelContainerViewModel.HeaderViewModel as PanelContainerComboHeaderViewModel;
                    if (panelHeaderViewModel == null)
                    {
                        break;
                    }

                    ParametersPanelView parametersPanelView;
                    string notUsedFilter;
                    // The view produced by UpdateParameterFilters is not needed here; only the
                    // label it reports is used.
                    UpdateParameterFilters(parameterFilterProxies, panelHeaderViewModel, panelContainerFactoryItem, out parametersPanelView, out notUsedFilter);

                    // A non-empty label reported by UpdateParameterFilters wins over the event's
                    // name. For example, if the event names "A" and the update reports "B", page
                    // "B" is shown.
                    if (!string.IsNullOrEmpty(notUsedFilter)
                        && newPanelLabel != notUsedFilter)
                    {
                        newPanelLabel = notUsedFilter;
                    }

                    // Only a change to the current filter's contents needs the panel's data
                    // reloaded; added or removed filters are handled by the page update alone.
                    if (status == ParameterFilterEventStatus.CurrentModified)
                    {
                        RefreshPanelViewModel(parameterPanelViewModel);
                    }

                    // Raised around the switch so the combo handler ignores it, and so
                    // ShowParameterPanelForFilter skips clearing the container's history.
                    InternalUpdate = true;
                    ShowParameterPanelForFilter(panelHeaderViewModel, newPanelLabel);
                    InternalUpdate = false;
                    // Stops after the sender's page is handled; the outer loop still visits the
                    // remaining containers but finds no further match for this sender.
                    break;
                }
            }
        }

        #endregion

        #region Public dashboard panel manager base methods

        /// <summary>
        /// Binds a fresh header, content and footer view model to each part found under
        /// ParentControl and runs the matching Init*View call. A view model is still constructed
        /// when its view is missing, but it is then dropped. Nothing happens when ParentControl is
        /// null.
        /// </summary>
        protected override void SetupDashboard()
        {
            if (ParentControl != null)
            {
                var header = ParentControl.FindName(AxisDashboardHeaderName) as AxisDashboardHeaderView;

                // CreateHeader later reads this instance back from the header's DataContext. It
                // does nothing unless that DataContext is an AxisDashboardHeaderViewModel.
                var axisDashboardHeaderViewModel = new AxisDashboardHeaderViewModel(DashboardViewModel);

                if (header != null)
                {
                    header.DataContext = axisDashboardHeaderViewModel;
                    InitHeaderView(header);
                }

                var content = ParentControl.FindName(AxisDashboardContentName) as AxisDashboardContentView;

                var axisDashboardContentViewModel = new AxisDashboardContentViewModel(DashboardViewModel);

                if (content != null)
                {
                    content.DataContext = axisDashboardContentViewModel;
                    InitContentView(content);
                }

                var footer = ParentControl.FindName(AxisDashboardFooterName) as AxisDashboardFooterView;

                var axisDashboardFooterViewModel = new AxisDashboardFooterViewModel(DashboardViewModel);

                if (footer != null)
                {
                    footer.DataContext = axisDashboardFooterViewModel;
                    InitFooterView(footer);
                }
            }
        }

        #endregion

        #region Protected dashboard panel manager base methods

        /// <summary>
        /// Rebuilds the container list from empty, so repeated calls do not pile up entries. The
        /// four kinds chosen occupy four distinct slots: CommanderStatus top-left, InputsOutputs
        /// top-right, Recorder bottom-left and Parameters bottom-right.
        /// </summary>
        public override void InitPanels()
        {
            PanelContainerUiElements.Clear();
            var panelContainerTypes =
                new List<PanelContainerType>
                    {
                        PanelContainerType.CommanderStatus, 
                        PanelContainerType.InputsOutputs, 
                        PanelContainerType.Recorder,
                        PanelContainerType.Parameters
                    };
            InitPanels(panelContainerTypes);
        }

        public bool RestoreDefaultView()
        {
            // Always reports success, whatever MinimizeAllPanelContainers does.
            MinimizeAllPanelContainers();
            return true;
        }

        /// <summary>
        /// The source argument is not used. The order is: this dashboard first, then its siblings
        /// when the parent is an AxisDashboardContainerViewModel, then the maximized notification.
        /// </summary>
        public override void MaximizeDashboard(UiElementViewModel source)
        {
            MaximizeDashboard();
            var containerDashboardViewModel = DashboardViewModel.Parent as AxisDashboardContainerViewModel;
            if (containerDashboardViewModel != null)
            {
                containerDashboardViewModel.MaximizeSiblings(DashboardViewModel);
            }
            OnDashboardMaximized();
        }

        /// <summary>
        /// Mirror of MaximizeDashboard(source): this dashboard is minimized, then its siblings,
        /// then the minimized notification is raised.
        /// </summary>
        public override void MinimizeDashboard(UiElementViewModel source)
        {
            MinimizeDashboard();
            var containerDashboardViewModel = DashboardViewModel.Parent as AxisDashboardContainerViewModel;
            if (containerDashboardViewModel != null)
            {
                containerDashboardViewModel.MinimizeSiblings(DashboardViewModel);
            }
            OnDashboardMinimized();
        }

        /// <summary>
        /// Calls Minimize only when the view model is maximized, so repeated calls do not toggle
        /// it. Inside an axis container it also restores the controller dashboard that
        /// MaximizeDashboard hid.
        /// </summary>
        public override void MinimizeDashboard()
        {
            if (DashboardViewModel != null)
            {
                DashboardViewModel.MinimizeMainDashboard();
                if (DashboardViewModel.IsMaximized)
                {
                    DashboardViewModel.Minimize();
                }

                var containerDashboardViewModel = DashboardViewModel.Parent as AxisDashboardContainerViewModel;
                if (containerDashboardViewModel != null)
                {
                    containerDashboardViewModel.Minimize(DashboardViewModel);
                    ControllerDashboardViewModel.Show();
                }
            }
        }

        /// <summary>
        /// Calls Maximize only when the view model is not already maximized. Inside an axis
        /// container the controller dashboard is minimized relative to this one and then hidden,
        /// which is the reverse of MinimizeDashboard.
        /// </summary>
        public override void MaximizeDashboard()
        {
            if (DashboardViewModel != null)
            {
                DashboardViewModel.MaximizeMainDashboard();
                if (!DashboardViewModel.IsMaximized)
                {
                    DashboardViewModel.Maximize();
                }

                var containerDashboardViewModel = DashboardViewModel.Parent as AxisDashboardContainerViewModel;
                if (containerDashboardViewModel != null)
                {
                    containerDashboardViewModel.Maximize(DashboardViewModel);
                    ControllerDashboardViewModel.Minimize(DashboardViewModel);
                    ControllerDashboardViewModel.Hide();
                }
            }
        }

        /// <summary>
        /// Builds a new footer view model on each call and wires it to this manager and the current
        /// axis. It is bound only when DashboardFooterView is an AxisDashboardFooterView with a
        /// LayoutRoot.
        /// </summary>
        protected override void CreateFooter()
        {
            var axisDashboardFooterViewModel = new AxisDashboardFooterViewModel(DashboardViewModel);
            axisDashboardFooterViewModel.InitPanelContainer(this);
            axisDashboardFooterViewModel.DtmAxisProxy = DtmAxis;

            var axisDashboardFooterView = DashboardFooterView as AxisDashboardFooterView;
            if (axisDashboardFooterView != null && axisDashboardFooterView.LayoutRoot != null)
            {
                axisDashboardFooterView.LayoutRoot.DataContext = axisDashboardFooterViewModel;
            }
        }

        /// <summary>
        /// Finishes the header view model that SetupDashboard placed on the view: it links the
        /// manager and the axis, then puts the same instance on LayoutRoot so the inner content
        /// binds to it as well.
        /// </summary>
        protected override void CreateHeader()
        {
            var axisDashboardHeaderView = DashboardHeaderView as AxisDashboardHeaderView;
            if (axisDashboardHeaderView != null && axisDashboardHeaderView.LayoutRoot != null)
            {
                var axisDashboardHeaderViewModel = DashboardHeaderView.DataContext as AxisDashboardHeaderViewModel;
                if (axisDashboardHeaderViewModel != null)
                {
                    axisDashboardHeaderViewModel.InitPanelManager(this);
                    axisDashboardHeaderViewModel.DtmAxisProxy = DtmAxis;

                    axisDashboardHeaderView.LayoutRoot.DataContext = axisDashboardHeaderViewModel;
                }
            }
        }

        /// <summary>
        /// Creates one container kind in its slot and returns the entry just added. Each
        /// Create*Container appends to PanelContainerUiElements, either directly or through
        /// AttachPanelToDashboard, which is why Last() is that entry. The result is null for a kind
        /// not listed or for a slot with no view. The inherited PanelContainerType property is also
        /// set as a side effect.
        /// </summary>
        protected override UiElementPanelContainer CreatePanelContainer(PanelContainerType panelContainerType)
        {
            UiElementPanelContainer panelContainerFactoryItem = null;
            PanelContainerType = panelContainerType;
            switch (PanelContainerType)
            {
                case PanelContainerType.Commander:
                    var commanderPanelContainerView = GetPanelContainerView(CommanderPanelName);
                    if (commanderPanelContainerView != null)
                    {
                        CreateCommanderPanelContainer(commanderPanelContainerView);
                        panelContainerFactoryItem = PanelContainerUiElements.Last();
                    }
                    break;

                case PanelContainerType.Status:
                    var statusPanelContainerView = GetPanelContainerView(StatusPanelName);
                    if (statusPanelContainerView != null)
                    {
                        CreateStatusPanelContainer(statusPanelContainerView);
                        panelContainerFactoryItem = PanelContainerUiElements.Last();
                    }
                    break;

                case PanelContainerType.CommanderStatus:
                    var commanderStatusPanelContainerView = GetPanelContainerView(CommanderStatusPanelName);
                    if (commanderStatusPanelContainerView != null)
                    {
                        CreateCommanderStatusPanelContainer(commanderStatusPanelContainerView);
                        panelContainerFactoryItem = PanelContainerUiElements.Last();
                    }
                    break;

                case PanelContainerType.InputsOutputs:
                    var inputsOutputsPanelContainerView = GetPanelContainerView(InputsOutputsPanelName);
                    if (inputsOutputsPanelContainerView != null)
                    {
                        CreateInputsOutputsPanelContainer(inputsOutputsPanelContainerView);
                        panelContainerFactoryItem = PanelContainerUiElements.Last();
                    }
                    break;

                case PanelContainerType.Recorder:
                    var recorderPanelContainerView = GetPanelContainerView(RecorderPanelName);
                    if (recorderPanelContainerView != null)
                    {
                        CreateRecorderPanelContainer(recorderPanelContainerView);
                        panelContainerFactoryItem = PanelContainerUiElements.Last();
                    }
                    break;

                case PanelContainerType.Parameters:
                    var parametersPanelContainerView = GetPanelContainerView(ParametersPanelName);
                    if (parametersPanelContainerView != null)
                    {
                        CreateParameterPanelContainer(parametersPanelContainerView);
                        panelContainerFactoryItem = PanelContainerUiElements.Last();
                    }
                    break;
            }
            return panelContainerFactoryItem;
        }

        /// <summary>
        /// Combines single-target, homing and status pages in one container under the single-target
        /// label. The order of the collection is the order of the pages: single target, homing,
        /// status.
        /// </summary>
        private void CreateCommanderStatusPanelContainer(PanelContainerView panelContainerView)
        {
            if (panelContainerView != null)
            {
                var commanderStatusPanelContainerViewModel = new CommanderStatusPanelContainerViewModel(this, DashboardViewModel)
                {
                    DtmAxis = DtmAxis,
                    IsMaximizeAllowed = true,
                    Label = LabelSingleTarget
                };
                // LayoutRoot is dereferenced without a check, so the slot view must have one.
                panelContainerView.LayoutRoot.DataContext = commanderStatusPanelContainerViewModel;

                var panelContainerHeaderViewModel = new PanelContainerSimpleHeaderViewModel(commanderStatusPanelContainerViewModel)
                                                    {
                                                        Label = LabelSingleTarget
                                                    };
                // The header is given this manager so its maximize and minimize actions come back
                // to this class.
                panelContainerHeaderViewModel.InitPanelManager(this);
                commanderStatusPanelContainerViewModel.HeaderViewModel = panelContainerHeaderViewModel;

                var statusPanelView = CreateStatusPanel(commanderStatusPanelContainerViewModel);
                var singleTargetPanelView = CreateSingleTargetPanel(commanderStatusPanelContainerViewModel);
                var homingPanelView = CreateHomingPanel(commanderStatusPanelContainerViewModel);

                var panelContainerFactoryItem = new UiElementPanelContainer(0, 0)
                {
                    PanelContainerType = PanelContainerType.CommanderStatus,
                    PanelContainerViewModel = commanderStatusPanelContainerViewModel,
                    PanelContainerUiElements = new ObservableCollection<UserControl>
                                               {
                                                   singleTargetPanelView, homingPanelView, statusPanelView
                                               }
                };

                // Records the view, registers the container and starts it minimized.
                AttachPanelToDashboard(panelContainerView, panelContainerFactoryItem);
            }
        }

        /// <summary>
        /// Same as the commander/status container but without the status page.
        /// </summary>
        private void CreateCommanderPanelContainer(PanelContainerView panelContainerView)
        {
            if (panelContainerView != null)
            {
                var commanderPanelContainerViewModel = new CommanderPanelContainerViewModel(this, DashboardViewModel)
                                                       {
                                                           DtmAxis = DtmAxis,
                                                           IsMaximizeAllowed = true,
                                                           Label = LabelSingleTarget
                                                       };
                panelContainerView.LayoutRoot.DataContext = commanderPanelContainerViewModel;

                var panelContainerHeaderViewModel = new PanelContainerSimpleHeaderViewModel(commanderPanelContainerViewModel)
                                                    {
                                                        Label = LabelSingleTarget
                                                    };
                panelContainerHeaderViewModel.InitPanelManager(this);
                commanderPanelContainerViewModel.HeaderViewModel = panelContainerHeaderViewModel;

                var singleTargetPanelView = CreateSingleTargetPanel(commanderPanelContainerViewModel);
                var homingPanelView = CreateHomingPanel(commanderPanelContainerViewModel);

                var panelContainerFactoryItem = new UiElementPanelContainer(0, 0)
                {
                    PanelContainerType = PanelContainerType.Commander,
                    PanelContainerViewModel = commanderPanelContainerViewModel,
                    PanelContainerUiElements = new ObservableCollection<UserControl>
                                               {
                                                   singleTargetPanelView, homingPanelView
                                               }
                };

                AttachPanelToDashboard(panelContainerView, panelContainerFactoryItem);
            }
        }

        /// <summary>
        /// The only container created with its scroll bar disabled. Its header shows LabelStatus,
        /// while the container's own Label is set from the slot-name constant.
        /// </summary>
        private void CreateStatusPanelContainer(PanelContainerView panelContainerView)
        {
            if (panelContainerView != null)
            {
                var statusPanelContainerViewModel = new StatusPanelContainerViewModel(this, DashboardViewModel)
                                                    {
                                                        DtmAxis = DtmAxis,
                                                        IsScrollBarEnabled = false, 
                                                        IsMaximizeAllowed = true,
                                                        Label = StatusPanelName
                                                    };
                panelContainerView.LayoutRoot.DataContext = statusPanelContainerViewModel;

                var panelContainerHeaderViewModel = new PanelContainerSimpleHeaderViewModel(statusPanelContainerViewModel)
                                                    {
                                                        Label = LabelStatus
                                                    };
                panelContainerHeaderViewModel.InitPanelManager(this);
                statusPanelContainerViewModel.HeaderViewModel = panelContainerHeaderViewModel;

                var statusPanelView = CreateStatusPanel(statusPanelContainerViewModel);

                var panelContainerFactoryItem = new UiElementPanelContainer(0, 2)
                {
                    PanelContainerType = PanelContainerType.Status,
                    PanelContainerViewModel = statusPanelContainerViewModel,
                    PanelContainerUiElements = new ObservableCollection<UserControl>
                                               {
                                                   statusPanelView
                                               }
                };

                AttachPanelToDashboard(panelContainerView, panelContainerFactoryItem);
            }
        }

        /// <summary>
        /// Holds a single inputs/outputs page. After attaching it, ShowInputsOutputsPage puts the
        /// page on screen at once and takes the header label from the panel.
        /// </summary>
        private void CreateInputsOutputsPanelContainer(PanelContainerView panelContainerView)
        {
            if (panelContainerView != null)
            {
                var inputsOutputsPanelContainerViewModel = new InputsOutputsPanelContainerViewModel(this, DashboardViewModel)
                                                           {
                                                               DtmAxis = DtmAxis,
                                                               IsMaximizeAllowed = true
                                                           };
                panelContainerView.LayoutRoot.DataContext = inputsOutputsPanelContainerViewModel;

                var panelContainerHeaderViewModel = new PanelContainerSimpleHeaderViewModel(inputsOutputsPanelContainerViewModel)
                                                    {
                                                        Label = LabelInputsOutputs
                                                    };
                inputsOutputsPanelContainerViewModel.HeaderViewModel = panelContainerHeaderViewModel;
                panelContainerHeaderViewModel.InitPanelManager(this);

                InputsOutputsPanelViewModel inputsOutputsPanelViewModel;
                // The view model comes back through the out parameter because
                // ShowInputsOutputsPage needs its Label and its Show call.
                var inputsOutputsPanelView = CreateInputsOutputsPanel(inputsOutputsPanelContainerViewModel, out inputsOutputsPanelViewModel);

                var panelContainerFactoryItem = new UiElementPanelContainer(2, 0)
                {
                    PanelContainerType = PanelContainerType.InputsOutputs,
                    PanelContainerViewModel = inputsOutputsPanelContainerViewModel,
                    PanelContainerUiElements = new ObservableCollection<UserControl>
                                               {
                                                   inputsOutputsPanelView
                                               }
                };

                AttachPanelToDashboard(panelContainerView, panelContainerFactoryItem);
                // Runs after AttachPanelToDashboard, so the container is already registered and
                // minimized when the page is shown.
                ShowInputsOutputsPage(panelContainerView, inputsOutputsPanelView, panelContainerHeaderViewModel, inputsOutputsPanelViewModel, panelContainerFactoryItem);
            }
        }

        /// <summary>
        /// Sets up the parameters container with no pages. Its combo holds only the all-parameters
        /// entry, and pages are added later, one per filter, through CreateParameterPanelView
        /// (UpdateParameterFilters here). It skips AttachPanelToDashboard, so it sets its own view
        /// and back reference and is not minimized here.
        /// </summary>
        private void CreateParameterPanelContainer(PanelContainerView panelContainerView)
        {
            if (panelContainerView != null)
            {
                var parameterPanelContainerViewModel = new ParameterPanelContainerViewModel(this, DashboardViewModel)
                                                       {
                                                           DtmAxis = DtmAxis,
                                                           IsMaximizeAllowed = true
                                                       };
                panelContainerView.LayoutRoot.DataContext = parameterPanelContainerViewModel;

                var panelHeaderViewModel = new PanelContainerComboHeaderViewModel(parameterPanelContainerViewModel)
                                           {
                                               Label = LabelParameters,
                                               ComboLabel = LabelActiveFilter,
                                               ComboItems = new ObservableCollection<string>
                                                            {
                                                                LabelAllParameters
                                                            }
                                           };
                panelHeaderViewModel.InitPanelManager(this);
                // The header is the sender seen by OnHeaderComboSelectionChanged, and
                // ShowParameterPanelForFilter looks the container up from it.
                panelHeaderViewModel.ComboSelectionChanged += OnHeaderComboSelectionChanged;
                parameterPanelContainerViewModel.HeaderViewModel = panelHeaderViewModel;

                var panelContainerFactoryItem = new UiElementPanelContainer(2, 2)
                                                {
                                                    PanelContainerType = PanelContainerType.Parameters,
                                                    PanelContainerViewModel = parameterPanelContainerViewModel,
                                                    PanelContainerView = panelContainerView,
                                                };
                // Back reference from the container view model to its container entry.
                parameterPanelContainerViewModel.PanelContainer = panelContainerFactoryItem;

                PanelContainerUiElements.Add(panelContainerFactoryItem);
            }
        }

        /// <summary>
        /// Sets up the recorder container with no pages, following the same pattern as the
        /// parameters container; recorder pages come from CreateRecorderPanelView.
        /// </summary>
        private void CreateRecorderPanelContainer(PanelContainerView panelContainerView)
        {
            if (panelContainerView != null)
            {
                var recorderPanelContainerViewModel = new RecorderPanelContainerViewModel(this, DashboardViewModel)
                                                      {
                                                          DtmAxis = DtmAxis,
                                                          IsMaximizeAllowed = true
                                                      };
                panelContainerView.LayoutRoot.DataContext = recorderPanelContainerViewModel;

                var panelContainerHeaderViewModel = new PanelContainerSimpleHeaderViewModel(recorderPanelContainerViewModel)
                                                    {
                                                        Label = LabelDataRecorder
                                                    };
                panelContainerHeaderViewModel.InitPanelManager(this);
                recorderPanelContainerViewModel.HeaderViewModel = panelContainerHeaderViewModel;

                var panelContainerFactoryItem = new UiElementPanelContainer(0, 2)
                                                {
                                                    PanelContainerType = PanelContainerType.Recorder,
                                                    PanelContainerViewModel = recorderPanelContainerViewModel,
                                                    PanelContainerView = panelContainerView
                                                };
                recorderPanelContainerViewModel.PanelContainer = panelContainerFactoryItem;

                PanelContainerUiElements.Add(panelContainerFactoryItem);
            }
        }

        /// <summary>
        /// Returns null when no container view model is given. As with every page here, the view's
        /// DataContext is the container view model and LayoutRoot's DataContext is the panel view
        /// model. Unlike the single-target and status pages, no after-init visibility is set.
        /// </summary>
        private HomingPanelView CreateHomingPanel(PanelContainerViewModel panelContainerViewModel)
        {
            HomingPanelView homingPanelView = null;
            if (panelContainerViewModel != null)
            {
                var homingPanelViewModel = new HomingPanelViewModel(this, panelContainerViewModel, HomingPanelPriority, LabelHoming, string.Empty)
                                           {
                                               DtmAxisProxy = DtmAxis
                                           };
                homingPanelView = new HomingPanelView
                                  {
                                      DataContext = panelContainerViewModel,
                                      LayoutRoot =
                                      {
                                          DataContext = homingPanelViewModel
                                      }
                                  };
            }
            return homingPanelView;
        }

        /// <summary>
        /// Builds the single-target page with the same DataContext split as the other pages, and
        /// sets its after-init visibility to Minimized with true.
        /// </summary>
        private SingleTargetPanelView CreateSingleTargetPanel(PanelContainerViewModel panelContainerViewModel)
        {
            SingleTargetPanelView singleTargetPanelView = null;
            if (panelContainerViewModel != null)
            {
                var singleTargetPanelViewModel = new SingleTargetPanelViewModel(this, panelContainerViewModel, SingleTargetPanelPriority, LabelSingleTarget, string.Empty)
                                                 {
                                                     DtmAxisProxy = DtmAxis
                                                 };
                singleTargetPanelViewModel.SetAfterInitVisibility(UiElementInitializeMode.Minimized, true);
                singleTargetPanelView = new SingleTargetPanelView
                                        {
                                            DataContext = panelContainerViewModel,
                                            LayoutRoot =
                                            {
                                                DataContext = singleTargetPanelViewModel
                                            }
                                        };
            }
            return singleTargetPanelView;
        }

        /// <summary>
        /// Builds the status page. It sets the same Minimized after-init mode as the single-target
        /// page, but passes false where that page passes true.
        /// </summary>
        private StatusPanelView CreateStatusPanel(PanelContainerViewModel panelContainerViewModel)
        {
            StatusPanelView statusPanelView = null;
            if (panelContainerViewModel != null)
            {
                var statusPanelViewModel = new StatusPanelViewModel(this, panelContainerViewModel, StatusPanelPriority, LabelStatus)
                                           {
                                               DtmAxisProxy = DtmAxis
                                           };
                statusPanelViewModel.SetAfterInitVisibility(UiElementInitializeMode.Minimized, false);
                statusPanelView = new StatusPanelView
                                  {
                                      DataContext = panelContainerViewModel,
                                      LayoutRoot =
                                      {
                                          DataContext = statusPanelViewModel
                                      }
                                  };
            }
            return statusPanelView;
        }

        /// <summary>
        /// Builds the inputs/outputs page and also returns its view model through the out
        /// parameter. On null input both the view and the out value are null.
        /// </summary>
        private InputsOutputsPanelView CreateInputsOutputsPanel(PanelContainerViewModel panelContainerViewModel, out InputsOutputsPanelViewModel inputsOutputsPanelViewModel)
        {
            InputsOutputsPanelView panelView = null;
            inputsOutputsPanelViewModel = null;
            if (panelContainerViewModel != null)
            {
                inputsOutputsPanelViewModel = new InputsOutputsPanelViewModel(this, panelContainerViewModel, InputsOutputsPanelPriority, LabelInputsOutputs, DtmAxis);
                panelView = new InputsOutputsPanelView
                         {
                             DataContext = panelContainerViewModel,
                             LayoutRoot =
                             {
                                 DataContext = inputsOutputsPanelViewModel
                             }
                         };
            }
            return panelView;
        }

        /// <summary>
        /// Builds one parameter page for a filter and subscribes OnParameterFilterChanged to its
        /// view model. Only the page whose filterName equals selectedFilterName gets the given
        /// initialize mode and, if asked, a wait for initialization. IsVisibleMinimized is false
        /// only for the all-parameters page. UpdateParameterFilters passes the same name twice, so
        /// every page it creates is treated as selected.
        /// </summary>
        public ParametersPanelView CreateParameterPanelView(string filterName, string selectedFilterName, DtmAxisProxy dtmAxisProxy, ParameterFilterProxy parameterFilterProxy, PanelContainerViewModel panelContainerViewModel, UiElementInitializeMode initializeMode, bool waitForInit)
        {
            var parametersPanelViewModel = new ParameterPanelViewModel(this, panelContainerViewModel, ParameterPanelPriority, filterName, LabelParameters, dtmAxisProxy, parameterFilterProxy)
                                            {
                                                IsVisibleMinimized = filterName != LabelAllParameters
                                            };
            parametersPanelViewModel.ParameterFilterChanged += OnParameterFilterChanged;
            if (filterName == selectedFilterName)
            {
                parametersPanelViewModel.SetAfterInitVisibility(initializeMode, true);
                if (waitForInit)
                {
                    WaitForPanelInitialization(parametersPanelViewModel, initializeMode);
                }
            }

            var parameterPanelView = new ParametersPanelView
                                  {
                                      DataContext = panelContainerViewModel,
                                      LayoutRoot =
                                      {
                                          DataContext = parametersPanelViewModel
                                      }
                                  };
            return parameterPanelView;
        }

        /// <summary>
        /// Builds one recorder page. The configuration is dereferenced, so it must not be null, and
        /// only a Selected configuration gets the initialize mode and the optional wait.
        /// </summary>
        public RecorderPanelView CreateRecorderPanelView(DataRecorderConfigurationProxy configuration, DataRecorderConfigurationProxy customConfiguration, int configurationsCount, DtmAxisProxy dtmAxisProxy, PanelContainerViewModel panelContainerViewModel, UiElementInitializeMode initializeMode, bool waitForInit)
        {
            var recorderPanelViewModel = new RecorderPanelViewModel(this, panelContainerViewModel, ParameterPanelPriority, dtmAxisProxy, configuration, customConfiguration, configurationsCount)
            {
                IsVisibleMinimized = true
            };
            if (configuration.Selected)
            {
                recorderPanelViewModel.SetAfterInitVisibility(initializeMode, true);
                if (waitForInit)
                {
                    WaitForPanelInitialization(recorderPanelViewModel, initializeMode);
                }
            }

            var recorderPanelView = new RecorderPanelView
                                  {
                                      DataContext = panelContainerViewModel,
                                      LayoutRoot =
                                      {
                                          DataContext = recorderPanelViewModel
                                      }
                                  };

            // Ties the page's SettingsVisible to the container's IsViewMaximized, so the settings
            // follow the container's maximized state.
            var settingsVisibleBinding = new System.Windows.Data.Binding(IsViewMaximizedName)
            {
                Source = panelContainerViewModel
            };
            recorderPanelView.SetBinding(RecorderPanelView.SettingsVisibleProperty, settingsVisibleBinding);
            return recorderPanelView;
        }

        /// <summary>
        /// Picks the parameter page to show first. The header label comes from the default view's
        /// panel, and the page chosen is the one matching the axis's selected filter, falling back
        /// to the default view. Called off the UI thread, it re-invokes itself synchronously on the
        /// view's dispatcher. It does nothing when the container has no pages.
        /// </summary>
        public void SelectDefaultParameterPanel(PanelContainerComboHeaderViewModel newPanelHeaderViewModel, UiElementPanelContainer panelContainerFactoryItem, UserControl defaultPanelView)
        {
            if (panelContainerFactoryItem != null)
            {
                var panelContainerView = panelContainerFactoryItem.PanelContainerView;
                if (panelContainerView != null && panelContainerView.Dispatcher != null)
                {
                    if (panelContainerView.Dispatcher.CheckAccess())
                    {
                        if (panelContainerFactoryItem.PanelContainerUiElements.Any())
                        {
                            UiElementViewModel parameterPanelViewModel;
                            if (defaultPanelView != null)
                            {
                                parameterPanelViewModel = SearchPanelViewModel(defaultPanelView);
                                if (parameterPanelViewModel != null)
                                {
                                    // newPanelHeaderViewModel is dereferenced here, so it must be
                                    // non-null whenever the default view resolves to a view model.
                                    newPanelHeaderViewModel.Label = parameterPanelViewModel.Label;
                                }
                            }

                            // An empty selected-filter name yields null from GetSelectedPanelView,
                            // so the default view is used in that case.
                            var selectedPanelView = GetSelectedParameterPanelView(panelContainerFactoryItem) ?? defaultPanelView;
                            if (selectedPanelView != null)
                            {
                                var panelViewModel = GetPanelViewModel(selectedPanelView);
                                if (panelViewModel != null)
                                {
                                    panelViewModel.SetAfterInitVisibility(UiElementInitializeMode.Minimized, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Dispatcher.Invoke blocks the calling thread until the UI thread has run
                        // the call.
                        panelContainerView.Dispatcher.Invoke(new Action<PanelContainerComboHeaderViewModel, UiElementPanelContainer, UserControl>(SelectDefaultParameterPanel), new object[] { newPanelHeaderViewModel, panelContainerFactoryItem, defaultPanelView });
                    }
                }
            }
        }

        /// <summary>
        /// Adds a page and a combo entry for every axis filter whose name is not already in the
        /// combo, then leaves the rest to RemoveUnusedContainerElements. The out values hold the
        /// last page added. For example, with combo {All, A} and filters {A, B, C}, pages B and C
        /// are added and the out label is "C". A name that appears twice is added once, because the
        /// second pass finds it in the combo.
        /// </summary>
        private void UpdateParameterFilters(IEnumerable<ParameterFilterProxy> parameterFilterProxies, PanelContainerComboHeaderViewModel panelHeaderViewModel, UiElementPanelContainer uiElementPanelContainer, out ParametersPanelView parametersPanelView, out string newPanelLabel)
        {
            parametersPanelView = null;
            newPanelLabel = string.Empty;

            // Materializes the sequence once, since it is enumerated here and then passed on.
            var filterItems = parameterFilterProxies as IList<ParameterFilterProxy> ?? parameterFilterProxies.ToList();

            foreach (var parameterFilterName in filterItems)
            {
                if (panelHeaderViewModel.ComboItems.Contains(parameterFilterName.Name))
                {
                    continue;
                }

                // With no container view model, every filter is skipped and nothing is added.
                var panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;
                if (panelContainerViewModel == null)
                {
                    continue;
                }

                newPanelLabel = parameterFilterName.Name;
                // Each new page is created as selected, in Maximized mode, with waitForInit true.
                var parameterPanelView = CreateParameterPanelView(newPanelLabel, newPanelLabel, DtmAxis, parameterFilterName, panelContainerViewModel, UiElementInitializeMode.Maximized, true);
                panelContainerViewModel.ClearHistory();
                panelHeaderViewModel.ComboItems.Add(newPanelLabel);
                uiElementPanelContainer.PanelContainerUiElements.Add(parameterPanelView);
                parametersPanelView = parameterPanelView;
            }

            // Receives the current view and label by ref and may change them; the caller reads the
            // label after this call.
            RemoveUnusedContainerElements(panelHeaderViewModel, uiElementPanelContainer, ref parametersPanelView, ref newPanelLabel, filterItems);
        }

        /// <summary>
        /// Asks the axis for its selected filter name and returns the page with that label. An
        /// empty name, or no page with that label, gives null. The boolean result of the axis call
        /// is ignored.
        /// </summary>
        private UserControl GetSelectedParameterPanelView(UiElementPanelContainer uiElementPanelContainer)
        {
            var selectedParameterFilterName = string.Empty;
            DtmAxis.GetSelectedParameterFilter(ref selectedParameterFilterName);

            return GetSelectedPanelView(uiElementPanelContainer, selectedParameterFilterName);
        }

        /// <summary>
        /// Switches the container that owns the sender to the parameter page labelled `label` and
        /// records the choice on the axis. HideSiblingPanels runs for each parameter page visited
        /// before the match, including the match itself. The transition runs only when the matched
        /// page is not already the current page. If no page matches, nothing is shown.
        /// </summary>
        private void ShowParameterPanelForFilter(object sender, string label)
        {
            var uiElementPanelContainer = Lookup(sender as ViewModelBase);
            ParameterPanelViewModel parameterPanelViewModel = null;
            if (uiElementPanelContainer != null)
            {
                var panelContainerView = uiElementPanelContainer.PanelContainerView;
                var transitionCtrl = GetPageTransitionView(panelContainerView);
                if (transitionCtrl != null)
                {
                    UserControl selectedPanelView = null;
                    // This holds the container view model; its history is cleared after a
                    // user-driven switch to a filter page.
                    var previousParameterPanelViewModel = uiElementPanelContainer.PanelContainerViewModel;
                    foreach (var panelView in uiElementPanelContainer.PanelContainerUiElements)
                    {
                        var parameterPanelView = panelView as ParametersPanelView;
                        if (parameterPanelView != null)
                        {
                            HideSiblingPanels(uiElementPanelContainer, panelView);

                            parameterPanelViewModel = parameterPanelView.LayoutRoot.DataContext as ParameterPanelViewModel;
                            if (parameterPanelViewModel == null
                                || parameterPanelViewModel.Label != label)
                            {
                                continue;
                            }

                            selectedPanelView = panelView;

                            // For a named filter, the axis records it as selected, and history is
                            // cleared only for user-driven switches. For the all-parameters label,
                            // the axis is set back to its default filter.
                            if (label != LabelAllParameters)
                            {
                                DtmAxis.SetSelectedParameterFilter(label);

                                if (InternalUpdate || previousParameterPanelViewModel == null)
                                {
                                    break;
                                }
                                previousParameterPanelViewModel.ClearHistory();
                                break;
                            }

                            if (DtmAxis != null)
                            {
                                DtmAxis.SetSelectedParameterFilter(LabelAllParameters);
                                DtmAxis.SetDefaultParameterFilter();
                            }
                            break;
                        }
                    }

                    // parameterPanelViewModel here is the matched page's view model, because every
                    // assignment made after a match is followed by a break.
                    if (selectedPanelView != null
                        && !ReferenceEquals(selectedPanelView, transitionCtrl.CurrentPage))
                    {
                        parameterPanelViewModel.Maximize(sender as FrameworkElement);
                        ShowPanel(selectedPanelView, uiElementPanelContainer);
                        transitionCtrl.ShowPage(selectedPanelView);
                    }
                }
            }
        }

        /// <summary>
        /// Recorder counterpart of SelectDefaultParameterPanel. The page chosen is the one labelled
        /// "User defined", falling back to the default view. Off the UI thread it re-invokes itself
        /// synchronously at Input priority through a lambda.
        /// </summary>
        public void SelectDefaultRecorderPanel(PanelContainerSimpleHeaderViewModel newPanelHeaderViewModel, UiElementPanelContainer panelContainerFactoryItem, UserControl defaultPanelView)
        {
            if (panelContainerFactoryItem == null) return;
            if (panelContainerFactoryItem.PanelContainerView == null) return;
            var panelContainerViewDispatcher = panelContainerFactoryItem.PanelContainerView.Dispatcher;

            if (panelContainerViewDispatcher.CheckAccess())
            {
                if (panelContainerFactoryItem.PanelContainerUiElements.Any())
                {
                    if (defaultPanelView != null)
                    {
                        var parameterPanelViewModel = SearchPanelViewModel(defaultPanelView);
                        if (parameterPanelViewModel != null)
                        {
                            newPanelHeaderViewModel.Label = parameterPanelViewModel.Label;
                        }
                    }

                    var selectedPanelView = GetSelectedRecorderPanelView(panelContainerFactoryItem) ?? defaultPanelView;
                    if (selectedPanelView != null)
                    {
                        var panelViewModel = GetPanelViewModel(selectedPanelView);
                        if (panelViewModel != null)
                        {
                            panelViewModel.SetAfterInitVisibility(UiElementInitializeMode.Minimized, true);
                        }
                    }
                }
            }
            else
            {
                panelContainerViewDispatcher.Invoke(DispatcherPriority.Input, new Action(() => SelectDefaultRecorderPanel(newPanelHeaderViewModel, panelContainerFactoryItem, defaultPanelView)));
            }
        }

        /// <summary>
        /// Selects the recorder page whose panel label is exactly "User defined", if one exists.
        /// </summary>
        private UserControl GetSelectedRecorderPanelView(UiElementPanelContainer uiElementPanelContainer)
        {
            const string selectedConfigurationName = "User defined";
            return GetSelectedPanelView(uiElementPanelContainer, selectedConfigurationName);
        }

        /// <summary>
        /// Returns the first page whose LayoutRoot view model is a UiElementViewModel with a Label
        /// exactly equal to the name (ordinal, case-sensitive). A null or empty name, or no match,
        /// returns null. Pages without a LayoutRoot are skipped.
        /// </summary>
        private static UserControl GetSelectedPanelView(UiElementPanelContainer uiElementPanelContainer, string selectedConfigurationName)
        {
            UserControl selectedRecorderPanelView = null;

            if (!string.IsNullOrEmpty(selectedConfigurationName))
            {
                foreach (var panelView in uiElementPanelContainer.PanelContainerUiElements)
                {
                    var control = panelView;
                    var layoutRoot = control.FindName(LayoutRootName);
                    var frameworkElement = layoutRoot as FrameworkElement;
                    if (frameworkElement != null)
                    {
                        var panelViewModel = frameworkElement.DataContext as UiElementViewModel;
                        if (panelViewModel != null
                            && panelViewModel.Label == selectedConfigurationName)
                        {
                            selectedRecorderPanelView = control;
                        }
                    }
                    if (selectedRecorderPanelView != null)
                    {
                        break;
                    }
                }
            }
            return selectedRecorderPanelView;
        }

        /// <summary>
        /// The view is stored before the container joins the list, so anything that reads the list
        /// finds the view already set. The container then starts minimized.
        /// </summary>
        private void AttachPanelToDashboard(PanelContainerView panelContainerView, UiElementPanelContainer uiElementPanelContainer)
        {
            uiElementPanelContainer.PanelContainerView = panelContainerView;
            PanelContainerUiElements.Add(uiElementPanelContainer);
            OnMinimizePanel(uiElementPanelContainer);
        }

        /// <summary>
        /// Maps a dashboard function to a container kind. The scan does not stop early, so the last
        /// match wins. With the set built by InitPanels, Status, SingleTarget and Homing all
        /// resolve to the CommanderStatus container. A function not listed, such as Panels, gives
        /// null.
        /// </summary>
        private UiElementPanelContainer GetUiElementPanelContainer(AxisDashboardFunction function)
        {
            UiElementPanelContainer uiElementPanelContainer = null;
            foreach (var panelContainer in PanelContainerUiElements)
            {
                switch (function)
                {
                    case AxisDashboardFunction.Parameters:
                        if (panelContainer.PanelContainerType == PanelContainerType.Parameters)
                        {
                            uiElementPanelContainer = panelContainer;
                        }
                        break;
                    case AxisDashboardFunction.Status:
                        if (panelContainer.PanelContainerType == PanelContainerType.Status
                            || panelContainer.PanelContainerType == PanelContainerType.CommanderStatus)
                        {
                            uiElementPanelContainer = panelContainer;
                        }
                        break;
                    case AxisDashboardFunction.InputsOutputs:
                        if (panelContainer.PanelContainerType == PanelContainerType.InputsOutputs)
                        {
                            uiElementPanelContainer = panelContainer;
                        }
                        break;
                    case AxisDashboardFunction.Recorder:
                        if (panelContainer.PanelContainerType == PanelContainerType.Recorder)
                        {
                            uiElementPanelContainer = panelContainer;
                        }
                        break;
                    case AxisDashboardFunction.SingleTarget:
                    case AxisDashboardFunction.Homing:
                        if (panelContainer.PanelContainerType == PanelContainerType.Commander
                            || panelContainer.PanelContainerType == PanelContainerType.CommanderStatus)
                        {
                            uiElementPanelContainer = panelContainer;
                        }
                        break;
                }
            }
            return uiElementPanelContainer;
        }

        /// <summary>
        /// Changes the container through its header view model: a non-zero MaximizeFlag maximizes
        /// it, zero minimizes it, and each call is skipped when the state already matches. With no
        /// header nothing changes.
        /// </summary>
        private static void ResizePanelContainer(ControllerViewFunctions functions, UiElementPanelContainer uiElementPanelContainer)
        {
            var panelHeaderViewModel = uiElementPanelContainer.PanelContainerViewModel.HeaderViewModel;
            if (panelHeaderViewModel != null)
            {
                if (functions.MaximizeFlag != 0)
                {
                    if (!panelHeaderViewModel.IsMaximized)
                    {
                        panelHeaderViewModel.Maximize();
                    }
                }
                else if (panelHeaderViewModel.IsMaximized)
                {
                    panelHeaderViewModel.Minimize();
                }
            }
        }

        /// <summary>
        /// Acts only on deselection; the source argument is not used.
        /// </summary>
        public override void UpdateSelectedDashboard(UiElementViewModel source, bool selected)
        {
            if (!selected)
            {
                if (DashboardViewModel != null)
                {
                    DashboardViewModel.CheckSiblingDeashboardFunctionId();
                }
            }
        }

        /// <summary>
        /// Starts navigation and always returns true before it is done. Completion is signalled
        /// through OnNavigationCompleted, which runs on the caller's thread at once when no
        /// container matches the function. Otherwise it is raised later from the dispatcher step.
        /// </summary>
        public bool NavigateTo(ControllerViewFunctions functions)
        {
            var uiElementPanelContainer = GetUiElementPanelContainer(functions.AxisDashboard);
            if (uiElementPanelContainer != null)
            {
                var backgroundWorker = new BackgroundWorker();
                // The waits for panel initialization run on a thread-pool thread here, so the UI
                // thread stays free while they complete.
                backgroundWorker.DoWork += (sender, args) => NavigateTo(functions, uiElementPanelContainer);
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                OnNavigationCompleted();
            }
            return true;
        }

        /// <summary>
        /// Background step. It waits for the container to reach Minimized, then Maximized as well
        /// when maximizing is requested, then finds the target panel and hands over to the
        /// dispatcher step.
        /// </summary>
        private void NavigateTo(ControllerViewFunctions functions, UiElementPanelContainer uiElementPanelContainer)
        {
            var panelContainerViewModel = uiElementPanelContainer.PanelContainerViewModel;
            WaitForPanelInitialization(panelContainerViewModel, UiElementInitializeMode.Minimized);
            if (functions.MaximizeFlag != 0)
            {
                WaitForPanelInitialization(panelContainerViewModel, UiElementInitializeMode.Maximized);
            }

            ViewModelBase targetPanel;
            GetNavigationTargetPanel(functions, uiElementPanelContainer, out targetPanel);
            NavigateTo(functions, uiElementPanelContainer, targetPanel);
        }

        /// <summary>
        /// UI step. Off the UI thread it re-invokes itself synchronously at Normal priority. On the
        /// UI thread it minimizes all containers, navigates, resizes, signals completion and then
        /// marks the container as selected. A missing view or target still signals completion, so
        /// the Panels function ends at once.
        /// </summary>
        private void NavigateTo(ControllerViewFunctions functions, UiElementPanelContainer uiElementPanelContainer, ViewModelBase targetPanel)
        {
            if (uiElementPanelContainer != null
                && uiElementPanelContainer.PanelContainerView != null
                && targetPanel != null)
            {
                var panelContainerViewDispatcher = uiElementPanelContainer.PanelContainerView.Dispatcher;
                if (panelContainerViewDispatcher.CheckAccess())
                {
                    MinimizeAllPanelContainers();
                    base.NavigateTo(uiElementPanelContainer.PanelContainerViewModel, targetPanel);
                    ResizePanelContainer(functions, uiElementPanelContainer);
                    OnNavigationCompleted();
                    UpdateSelectedPanel(uiElementPanelContainer.PanelContainerViewModel, true);
                }
                else
                {
                    panelContainerViewDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<ControllerViewFunctions, UiElementPanelContainer, ViewModelBase>(NavigateTo), functions, uiElementPanelContainer, targetPanel);
                }
            }
            else
            {
                OnNavigationCompleted();
            }
        }

        /// <summary>
        /// Picks the first child panel of the container that matches the requested function and
        /// waits for it to initialize in Maximized mode when MaximizeFlag is non-zero, Minimized
        /// otherwise. The Panels function leaves the result null.
        /// </summary>
        private void GetNavigationTargetPanel(ControllerViewFunctions functions, UiElementPanelContainer uiElementPanelContainer, out ViewModelBase targetPanel)
        {
            targetPanel = null;
            if (functions.AxisDashboard != AxisDashboardFunction.Panels)
            {
                foreach (var panelViewModel in uiElementPanelContainer.PanelContainerViewModel.ChildElements)
                {
                    if (panelViewModel is StatusPanelViewModel && functions.AxisDashboard == AxisDashboardFunction.Status)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as StatusPanelViewModel;
                        break;
                    }

                    if (panelViewModel is RecorderPanelViewModel && functions.AxisDashboard == AxisDashboardFunction.Recorder)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as RecorderPanelViewModel;
                        break;
                    }

                    if (panelViewModel is InputsOutputsPanelViewModel && functions.AxisDashboard == AxisDashboardFunction.InputsOutputs)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as InputsOutputsPanelViewModel;
                        break;
                    }

                    if (panelViewModel is SingleTargetPanelViewModel && functions.AxisDashboard == AxisDashboardFunction.SingleTarget)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as SingleTargetPanelViewModel;
                        break;
                    }

                    if (panelViewModel is HomingPanelViewModel && functions.AxisDashboard == AxisDashboardFunction.Homing)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as HomingPanelViewModel;
                        break;
                    }

                    if (panelViewModel is StatusPanelViewModel && functions.AxisDashboard == AxisDashboardFunction.Status)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as StatusPanelViewModel;
                        break;
                    }

                    // When maximizing Parameters, only the all-parameters page qualifies. With
                    // flag 1 and children [filter A, All], "All" is chosen; with flag 0 the next
                    // check takes the first parameter page, "A".
                    if (panelViewModel is ParameterPanelViewModel
                        && functions.AxisDashboard == AxisDashboardFunction.Parameters
                        && panelViewModel.Label == LabelAllParameters
                        && functions.MaximizeFlag != 0)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as ParameterPanelViewModel;
                        break;
                    }

                    if (panelViewModel is ParameterPanelViewModel
                        && functions.AxisDashboard == AxisDashboardFunction.Parameters
                        && functions.MaximizeFlag == 0)
                    {
                        WaitForPanelInitialization(panelViewModel, functions.MaximizeFlag != 0 ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized);
                        targetPanel = panelViewModel as ParameterPanelViewModel;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the inputs/outputs page with no transition effect, copies the panel's label into
        /// the header, keeps the container minimized and shows the panel. Without a transition view
        /// it does nothing, and the header keeps LabelInputsOutputs.
        /// </summary>
        private void ShowInputsOutputsPage(PanelContainerView panelContainerView, InputsOutputsPanelView inputsPanelView, PanelContainerSimpleHeaderViewModel headerViewModel, InputsOutputsPanelViewModel inputsPanelViewModel, UiElementPanelContainer panelContainerFactoryItem)
        {
            var transitionView = GetPageTransitionView(panelContainerView);
            if (transitionView != null)
            {
                transitionView.TransitionType = TransitionType.None;
                transitionView.ShowPage(inputsPanelView);
                headerViewModel.Label = inputsPanelViewModel.Label;
                OnMinimizePanel(panelContainerFactoryItem);
                inputsPanelViewModel.Show();
            }
        }
        #endregion
    }
}
