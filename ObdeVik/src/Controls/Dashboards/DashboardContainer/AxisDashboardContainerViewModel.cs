/*
 * Hosts the per-axis dashboards (the main axis dashboard, startup wizard, regulation tuning and
 * diagnostics) and switches which one is visible. CreateViewModels builds these view models for
 * every axis in DtmAxisItems with this container as parent and subscribes to their events.
 * Navigation requests come from a dashboard's function selection, from callers passing
 * ControllerViewFunctions, or from a wizard finishing or cancelling. Each request is resolved by
 * searching ChildElements for the view model that matches the axis and exact type, and its
 * position there becomes SelectedDashboardIndex. The active dashboard, the selected axis and the
 * last axis-dashboard function are kept in fields, so the previous dashboard can be hidden and a
 * return target chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CommonNetLib.Common;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.Diagnostics;
using ObdeVik.Controls.Dashboards.Interfaces;
using ObdeVik.Controls.Dashboards.RegulationTuning;
using ObdeVik.Controls.Dashboards.StartupWizard;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.Controls.Dashboards.AxisDashboard;
using ObdeVik.Controls.Dashboards.AxisDashboard.BaseClasses;

namespace ObdeVik.Controls.Dashboards.DashboardContainer
{
    public class AxisDashboardContainerViewModel : UiElementViewModel
    {
        /// <summary>
        /// Raised only for AxisDashboardViewModel instances, with GenericEventArgs carrying that
        /// view model; the other dashboards' initialization events are filtered out in
        /// OnDashboardUiInitialized.
        /// </summary>
        public event EventHandler AxisDashboardUiInitialized;
        /// <summary>
        /// Raised after NavigateToDashboard succeeds, after the None branch of NavigateTo hides the
        /// container, and whenever an axis dashboard reached through NavigateToDashboardFunction
        /// reports its own completion.
        /// </summary>
        public event EventHandler NavigationCompleted;

        private List<DtmAxisProxy> _dtmAxisItems;
        /// <summary>
        /// Only its AxisDashboard value is used; it holds the function to return to when
        /// NavigateToAxisDashboard runs after a wizard finishes or is cancelled.
        /// </summary>
        private readonly ControllerViewFunctions _previousDashboardFunction = new ControllerViewFunctions();
        /// <summary>
        /// Position within ChildElements, counting every child, not only dashboards.
        /// </summary>
        private int _selectedDashboardIndex;
        /// <summary>
        /// Stays null until the first successful navigation, and NavigateToAxis does nothing while
        /// it is null.
        /// </summary>
        private DtmAxisProxy _selectedDashboardAxis;
        /// <summary>
        /// The dashboard shown last; it is hidden before another one is shown.
        /// </summary>
        private DashboardViewModelBase _activeDashboard;

        /// <summary>
        /// Members that read ActiveViewFunctions expect the parent to be a ControllerViewModel, and
        /// validation is delegated to the parent only if it implements
        /// IDashboardNavigationValidation.
        /// </summary>
        public AxisDashboardContainerViewModel(UiElementViewModel parent)
            : base(parent, "AxisDashboardContainer", false)
        { }

        public DtmControllerProxy DtmController { get; set; }     
        public ParameterDictionaryProxy ParameterDictionary { get; set; }
        /// <summary>
        /// The axis that every function-based navigation targets; nothing in this class assigns it.
        /// </summary>
        public DtmAxisProxy CurrentDtmAxis { get; set; }
        public List<DtmAxisProxy> DtmAxisItems
        {
            get
            {
                return _dtmAxisItems;
            }
            set
            {
                _dtmAxisItems = value;
                OnPropertyChanged("DtmAxisItems");
            }
        }
        public int SelectedDashboardIndex
        {
            get
            {
                return _selectedDashboardIndex;
            }
            set
            {
                _selectedDashboardIndex = value;
                OnPropertyChanged("SelectedDashboardIndex");
            }
        }

        /// <summary>
        /// Null unless Parent is a ControllerViewModel. The members that dereference it without a
        /// check assume that kind of parent.
        /// </summary>
        public ControllerViewFunctions ActiveViewFunctions
        {
            get
            {
                ControllerViewFunctions activeViewFunctions = null;
                ControllerViewModel controllerViewModel = Parent as ControllerViewModel;
                if (controllerViewModel != null)
                {
                    activeViewFunctions = controllerViewModel.ActiveViewFunctions;
                }
                return activeViewFunctions;
            }
        }

        protected virtual void OnNavigationCompleted()
        {
            EventHandler eventHandler = NavigationCompleted;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnAxisDashboardInitialized(GenericEventArgs<DashboardViewModelBase> e)
        {
            EventHandler eventHandler = AxisDashboardUiInitialized;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// The wizard, tuning and diagnostics view models are subscribed here too, but only
        /// AxisDashboardViewModel senders are forwarded.
        /// </summary>
        private void OnDashboardUiInitialized(object sender, EventArgs eventArgs)
        {
            if (sender is AxisDashboardViewModel)
            {
                OnAxisDashboardInitialized(new GenericEventArgs<DashboardViewModelBase>(sender as AxisDashboardViewModel));
            }
        }

        /// <summary>
        /// Each of the three dashboard choices builds a fresh functions object with the active
        /// FunctionId and navigates with validation. Store, Restore, Download and Upload act
        /// directly on CurrentDtmAxis, and any other value is ignored.
        /// </summary>
        private void OnDashboardFunctionSelected(object sender, GenericEventArgs<DashboardFunctions> genericEventArgs)
        {
            switch (genericEventArgs.Parameter)
            {
                case DashboardFunctions.StartupWizard:
                    var startupWizardFunctions = new ControllerViewFunctions(ActiveViewFunctions.FunctionId)
                    {
                        AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Startup
                    };
                    NavigateTo(startupWizardFunctions, true);
                    break;
                case DashboardFunctions.RegulationTuning:
                    var regulationTuningFunctions = new ControllerViewFunctions(ActiveViewFunctions.FunctionId)
                    {
                        AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Regulation
                    };
                    NavigateTo(regulationTuningFunctions, true);
                    break;
                case DashboardFunctions.Diagnostics:
                    var diagnosticsFunctions = new ControllerViewFunctions(ActiveViewFunctions.FunctionId)
                    {
                        AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Diagnostics
                    };
                    NavigateTo(diagnosticsFunctions, true);
                    break;
                case DashboardFunctions.Store:
                    Store();
                    break;
                case DashboardFunctions.Restore:
                    Restore();
                    break;
                case DashboardFunctions.Download:
                    Download();
                    break;
                case DashboardFunctions.Upload:
                    Upload();
                    break;
            }
        }

        /// <summary>
        /// Cascades to every child except this instance before minimizing the container itself.
        /// </summary>
        public override bool Minimize(FrameworkElement source)
        {
            if (ChildElements != null)
            {
                foreach (UiElementViewModel uiElementViewModel in ChildElements)
                {
                    if (!uiElementViewModel.Equals(this))
                    {
                        uiElementViewModel.Minimize(source);
                    }
                }
            }
            return base.Minimize(source);
        }

        public override bool Maximize(FrameworkElement source)
        {
            if (ChildElements != null)
            {
                foreach (UiElementViewModel uiElementViewModel in ChildElements)
                {
                    if (!uiElementViewModel.Equals(this))
                    {
                        uiElementViewModel.Maximize(source);
                    }
                }
            }
            return base.Maximize(source);
        }

        /// <summary>
        /// Clears the controller dashboard function so that the axis area owns the view. An axis
        /// function of None becomes Panels, so a maximize from an empty selection lands on the
        /// panels.
        /// </summary>
        public override bool Maximize(UiElementViewModel source)
        {
            ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.None;
            if (ActiveViewFunctions.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.None)
            {
                ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Panels;
            }
            return base.Maximize(source);
        }

        /// <summary>
        /// DtmAxisItems and DtmController must be set first. Each axis gets four view models, so
        /// two axes produce eight. The three function dashboards receive the axis dashboard's
        /// AxisDashboardPanelManager, so all four dashboards of one axis share its panels.
        /// </summary>
        public void CreateViewModels()
        {
            foreach (var item in DtmAxisItems)
            {
                var dashboardViewModel = new AxisDashboardViewModel(this) { DtmAxis = item };
                dashboardViewModel.DashboardFunctionSelected += OnDashboardFunctionSelected;
                dashboardViewModel.DashboardUiInitialized += OnDashboardUiInitialized;

                var startupWizardViewModel = new StartupWizardViewModel(this, dashboardViewModel.AxisDashboardPanelManager) { DtmController = DtmController, DtmAxis = item };
                startupWizardViewModel.DashboardUiInitialized += OnDashboardUiInitialized;

                var regulationTuningViewModel = new RegulationTuningViewModel(this, dashboardViewModel.AxisDashboardPanelManager) { DtmController = DtmController, DtmAxis = item };
                regulationTuningViewModel.DashboardUiInitialized += OnDashboardUiInitialized;

                var diagnosticsDashboardViewModel = new DiagnosticsDashboardViewModel(this, dashboardViewModel.AxisDashboardPanelManager) { DtmController = DtmController, DtmAxis = item };
                diagnosticsDashboardViewModel.DashboardUiInitialized += OnDashboardUiInitialized;
            }
        }

        /// <summary>
        /// Always resets the axis dashboards to their default view first. A None function hides the
        /// container, reports completion and returns false. Any other function returns true only
        /// when validation (if requested) passes and a matching dashboard is found.
        /// </summary>
        public bool NavigateTo(ControllerViewFunctions functions, bool validate)
        {
            var result = false;

            RestoreDefaultAxisDashboardView();

            if (functions.AxisDashboard != ControllerViewFunctions.AxisDashboardFunction.None)
            {
                if (!validate || ValidateNavigateToFunction(functions, true))
                {
                    if (NavigateToFunction(functions))
                    {
                        // The container itself is shown, as the None branch hides it; its
                        // dashboards were arranged by the navigation.
                        base.Show();
                        result = true;
                    }
                }
            }
            else
            {
                Hide();
                OnNavigationCompleted();
            }

            return result;
        }

        /// <summary>
        /// Unlike the other overload, this one neither restores the default views nor shows the
        /// container. It returns false when there is no ActiveViewFunctions.
        /// </summary>
        public bool NavigateTo(ControllerViewFunctions.AxisDashboardFunction axisDashboardFunction, bool validate)
        {
            var result = false;

            if (ActiveViewFunctions != null)
            {
                var functions = new ControllerViewFunctions(ActiveViewFunctions.FunctionId)
                {
                    AxisDashboard = axisDashboardFunction
                };

                if (!validate || ValidateNavigateToFunction(functions, true))
                {
                    result = NavigateToFunction(functions);
                }
            }

            return result;
        }

        /// <summary>
        /// Switches only when a different axis is already selected, and it opens that axis's main
        /// dashboard; CurrentDtmAxis is left unchanged.
        /// </summary>
        public void NavigateToAxis(DtmAxisProxy selectedDashboardAxis)
        {
            if (_selectedDashboardAxis != null && !_selectedDashboardAxis.Equals(selectedDashboardAxis))
            {
                NavigateToDashboard(selectedDashboardAxis, typeof(AxisDashboardViewModel));
            }
        }

        /// <summary>
        /// Navigation is allowed when the parent offers no validation; otherwise the parent decides
        /// and may show a message.
        /// </summary>
        private bool ValidateNavigateToFunction(ControllerViewFunctions functions, bool showMsg)
        {
            bool result = true;
            IDashboardNavigationValidation dashboardNavigationValidation = Parent as IDashboardNavigationValidation;
            if (dashboardNavigationValidation != null)
            {
                result = dashboardNavigationValidation.ValidateNavigateToFunction(functions, showMsg);
            }
            return result;
        }

        /// <summary>
        /// Startup, Regulation and Diagnostics open their dedicated dashboards. Every other value,
        /// such as Panels, opens the AxisDashboardViewModel and passes the functions on so it can
        /// navigate internally. ActiveViewFunctions is updated only on success.
        /// </summary>
        private bool NavigateToFunction(ControllerViewFunctions functions)
        {
            bool result;

            switch (functions.AxisDashboard)
            {
                case ControllerViewFunctions.AxisDashboardFunction.Startup:
                    result = NavigateToDashboard(CurrentDtmAxis, typeof(StartupWizardViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Regulation:
                    result = NavigateToDashboard(CurrentDtmAxis, typeof(RegulationTuningViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Diagnostics:
                    result = NavigateToDashboard(CurrentDtmAxis, typeof(DiagnosticsDashboardViewModel));
                    break;
                default:
                    result = NavigateToDashboardFunction(CurrentDtmAxis, typeof(AxisDashboardViewModel), functions);
                    break;
            }

            // This runs after NavigateToDashboard has already stored the old active function as
            // the previous one. Going from Panels to Startup leaves the previous function at
            // Panels and the active one at Startup.
            if (result && ActiveViewFunctions != null)
            {
                ActiveViewFunctions.AxisDashboard = functions.AxisDashboard;
            }

            return result;
        }

        /// <summary>
        /// Of the axis dashboards, only the one for CurrentDtmAxis is shown; the others keep their
        /// current visibility.
        /// </summary>
        public override bool Show()
        {
            foreach (var element in ChildElements)
            {
                var axisDashboardViewModel = element as AxisDashboardViewModel;
                if (axisDashboardViewModel != null)
                {
                    if (axisDashboardViewModel.DtmAxis.Equals(CurrentDtmAxis))
                    {
                        axisDashboardViewModel.Show();
                    }
                }
            }

            return base.Show();
        }

        /// <summary>
        /// Returns false without hiding anything when no child matches the axis and type.
        /// </summary>
        private bool NavigateToDashboard(DtmAxisProxy axis, Type dashboardViewModelType)
        {
            bool result = false;
            int index = 0;

            if (FindDashboardIndex(axis, dashboardViewModelType, ref index))
            {
                result = NavigateToDashboard(axis, index);
            }

            return result;
        }

        /// <summary>
        /// The previous dashboard is hidden before the lookup result is checked, so a null view
        /// model leaves none of them shown.
        /// </summary>
        private bool NavigateToDashboard(DtmAxisProxy axis, int dashboardIndex)
        {
            bool result = false;

            var viewModel = GetDashboardViewModel(dashboardIndex);
            if (_activeDashboard != null)
            {
                _activeDashboard.Hide();
            }

            if (viewModel != null)
            {
                MaximizeDashboardOnNavigation(viewModel);
                viewModel.Show();

                // This reads ActiveViewFunctions before NavigateToFunction overwrites it, so it
                // captures the function that was active before this navigation.
                _previousDashboardFunction.AxisDashboard = ActiveViewFunctions.AxisDashboard;
                _activeDashboard = viewModel;
                _selectedDashboardAxis = axis;
                SelectedDashboardIndex = dashboardIndex;

                OnNavigationCompleted();

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Variant for the main axis dashboard: completion is reported by that dashboard's own
        /// NavigationCompleted rather than raised here. The result is true once the view model is
        /// shown, even if its inner NavigateTo fails.
        /// </summary>
        private bool NavigateToDashboardFunction(DtmAxisProxy axis, Type dashboardViewModelType, ControllerViewFunctions functions)
        {
            bool result = false;
            int index = 0;

            if (FindDashboardIndex(axis, dashboardViewModelType, ref index))
            {
                var viewModel = GetDashboardViewModel(index);
                if (_activeDashboard != null)
                {
                    _activeDashboard.Hide();
                }

                if (viewModel != null)
                {
                    MaximizeDashboardOnNavigation(viewModel);
                    viewModel.Show();
                    // Removing before adding keeps at most one subscription from this container,
                    // however often the same dashboard is revisited.
                    viewModel.NavigationCompleted -= OnAxisDashboardNavigationCompleted;
                    viewModel.NavigationCompleted += OnAxisDashboardNavigationCompleted;
                    // The requested function is recorded as the return target only when the axis
                    // dashboard accepts it.
                    if (viewModel.NavigateTo(functions))
                    {
                        _previousDashboardFunction.AxisDashboard = functions.AxisDashboard;
                    }
                    _activeDashboard = viewModel;
                    _selectedDashboardAxis = axis;
                    SelectedDashboardIndex = index;

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Used when a wizard finishes or is cancelled. A stored Regulation or Startup is replaced
        /// by Panels so the wizard is not reopened, and any other stored value is kept. The live
        /// ActiveViewFunctions object is passed on, without validation or default-view restoration.
        /// </summary>
        public void NavigateToAxisDashboard()
        {
            if (_previousDashboardFunction.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.Regulation ||
                _previousDashboardFunction.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.Startup)
            {
                _previousDashboardFunction.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Panels;
            }

            ActiveViewFunctions.AxisDashboard = _previousDashboardFunction.AxisDashboard;
            NavigateToDashboardFunction(CurrentDtmAxis, typeof(AxisDashboardViewModel), ActiveViewFunctions);
        }

        /// <summary>
        /// The counter advances for every child, dashboard or not, so the index matches the
        /// positions that GetDashboardViewModel walks. The type must match exactly, so subclasses
        /// do not count. The first match wins, and index is left untouched when none is found.
        /// </summary>
        private bool FindDashboardIndex(DtmAxisProxy axis, Type dashboardViewModelType, ref int index)
        {
            bool result = false;
            int v = 0;

            foreach (var element in ChildElements)
            {
                var viewModel = element as AxisDashboardViewModelBase;
                if (viewModel != null && viewModel.DtmAxis.Equals(axis) && viewModel.GetType() == dashboardViewModelType)
                {
                    result = true;
                    index = v;
                    break;
                }

                v++;
            }

            return result;
        }

        /// <summary>
        /// Returns null when the index is past the last child or when the child at that position is
        /// not an axis dashboard.
        /// </summary>
        private AxisDashboardViewModelBase GetDashboardViewModel(int index)
        {
            AxisDashboardViewModelBase retVal = null;
            int v = 0;

            foreach (var element in ChildElements)
            {
                if (index == v)
                {
                    retVal = element as AxisDashboardViewModelBase;
                    break;
                }

                v++;
            }

            return retVal;
        }

        private void RestoreDefaultAxisDashboardView()
        {
            foreach (var element in ChildElements)
            {
                var viewModel = element as AxisDashboardViewModel;
                if (viewModel != null)
                {
                    viewModel.RestoreDefaultView();
                }
            }

            // When a controller dashboard function is also active, a maximized container is
            // minimized so that both can share the view.
            if (IsMaximized && ActiveViewFunctions.ControllerDashboard != ControllerViewFunctions.ControllerDashboardFunction.None)
            {
                Minimize((FrameworkElement)null);
            }
        }

        private void OnAxisDashboardNavigationCompleted(object sender, EventArgs eventArgs)
        {
            OnNavigationCompleted();
        }

        /// <summary>
        /// Maximizes the dashboard only when no controller dashboard function is active; otherwise
        /// it makes sure the dashboard is minimized. A null ActiveViewFunctions takes the minimize
        /// branch.
        /// </summary>
        private void MaximizeDashboardOnNavigation(UiElementViewModel viewModel)
        {
            if (viewModel != null)
            {
                if (ActiveViewFunctions != null && ActiveViewFunctions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.None)
                {
                    viewModel.Maximize((FrameworkElement)null);
                }
                else
                {
                    if (viewModel.IsMaximized)
                    {
                        viewModel.Minimize((FrameworkElement)null);
                    }
                }
            }
        }

        /// <summary>
        /// Like Restore, Download and Upload below, this is a no-op when no current axis is set.
        /// </summary>
        private void Store()
        {
            if (CurrentDtmAxis != null)
            {
                CurrentDtmAxis.Store();
            }
        }

        private void Restore()
        {
            if (CurrentDtmAxis != null)
            {
                CurrentDtmAxis.Restore();
            }
        }

        private void Download()
        {
            if (CurrentDtmAxis != null)
            {
                CurrentDtmAxis.Download();
            }
        }

        private void Upload()
        {
            if (CurrentDtmAxis != null)
            {
                CurrentDtmAxis.Upload();
            }
        }

        /// <summary>
        /// Only a startup wizard that is currently active is affected; it resumes communication,
        /// and other dashboards are left as they are.
        /// </summary>
        public void CancelWizards()
        {
            if (_activeDashboard != null)
            {
                var startupWizardViewModel = _activeDashboard as StartupWizardViewModel;
                if (startupWizardViewModel != null)
                {
                    startupWizardViewModel.ResumeCommunication();
                }
            }
        }

        /// <summary>
        /// Finish and cancel lead to the same place; the source is not used.
        /// </summary>
        public void OnItemFinish(DashboardViewModelBase source)
        {
            NavigateToAxisDashboard();
        }

        public void OnItemCancel(DashboardViewModelBase source)
        {
            NavigateToAxisDashboard();
        }

        /// <summary>
        /// Forwarded to every dashboard child, whether or not it is the active one.
        /// </summary>
        public void ShowPanelElement(UiElementViewModel element)
        {
            foreach (var siblingElement in ChildElements)
            {
                if (siblingElement is DashboardViewModelBase)
                {
                    (siblingElement as DashboardViewModelBase).ShowPanelElement(element);
                }
            }
        }

        /// <summary>
        /// Each other dashboard is minimized with the given dashboard's ParentControl as the source
        /// element.
        /// </summary>
        public void MinimizeSiblings(DashboardViewModelBase viewModel)
        {
            foreach (var siblingElement in ChildElements)
            {
                if (siblingElement is DashboardViewModelBase)
                {
                    if (!siblingElement.Equals(viewModel))
                    {
                        (siblingElement as DashboardViewModelBase).Minimize(viewModel.ParentControl);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors MinimizeSiblings: every dashboard except the given one is maximized relative to
        /// its ParentControl.
        /// </summary>
        public void MaximizeSiblings(DashboardViewModelBase viewModel)
        {
            foreach (var siblingElement in ChildElements)
            {
                if (siblingElement is DashboardViewModelBase)
                {
                    if (!siblingElement.Equals(viewModel))
                    {
                        (siblingElement as DashboardViewModelBase).Maximize(viewModel.ParentControl);
                    }
                }
            }
        }      
    }
}
