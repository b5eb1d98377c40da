/*
 * Drives the controller dashboard. The constructor creates a ControllerDashboardPanelManager and
 * subscribes to its function-selected, panel-selected and navigation-completed events, and the
 * chosen function is recorded in the parent ControllerViewModel's ActiveViewFunctions. NavigateTo
 * first restores the panels and the dashboard size to their defaults. It then either shows the
 * dashboard and hands navigation to the panel manager, or hides it and raises NavigationCompleted
 * at once. When the manager reports completion, the handler moves to the UI dispatcher, sizes the
 * dashboard by whether an axis dashboard is requested, and re-raises NavigationCompleted.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using CommonNetLib.Common;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.ControllerDashboard.BaseClasses;
using ObdeVik.Controls.Dashboards.ControllerDashboard.PanelContainers;
using ObdeVik.Controls.Dashboards.ControllerDashboard.PanelManager;
using ObdeVik.Controls.Panels.OverviewPanel;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.Controls.Panels.StatusPanel;
using ObdeVik.ManagedProxy.DtmController;

#endregion

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
  /// <summary>
  /// This class represents the default dashboard of the controller element.
  /// </summary>
  public class ControllerDashboardViewModel : ControllerDashboardViewModelBase
  {
    #region public events

    /// <summary>
    /// Raised after a navigation finishes: on the dispatcher thread once the panel manager
    /// completes, or directly from NavigateTo on the caller's thread when the dashboard is hidden.
    /// </summary>
    public event EventHandler NavigationCompleted;

    #endregion public events

    #region public properties

    /// <summary>
    /// Hides the base DtmController with new. The setter goes through NavigateToController, so
    /// assigning the proxy that is already stored changes nothing and raises no event.
    /// </summary>
    public new DtmControllerProxy DtmController
    {
      get
      {
        return _dtmControllerProxy;
      }

      set
      {
        NavigateToController(value);
      }
    }

    /// <summary>
    /// Fetched from the parent on every access and never cached, so it is null whenever Parent is
    /// not a ControllerViewModel.
    /// </summary>
    public ControllerViewFunctions ActiveViewFunctions
    {
      get
      {
        ControllerViewFunctions functions = null;

        // get view functions for navigation from parent controller view model
        var controllerViewModel = Parent as ControllerViewModel;
        if (controllerViewModel != null)
        {
          functions = controllerViewModel.ActiveViewFunctions;
        }
        return functions;
      }
    }

    #endregion

    #region constructor

    /// <summary>
    /// Passes "Overview" to the base constructor, sets the dashboard type, and wires the three
    /// panel manager events; the manager gets this view model as its owner.
    /// </summary>
    public ControllerDashboardViewModel(UiElementViewModel parent) : base(parent, "Overview")
    {
      DashboardType = DashboardType.Controller;

      // Create instance of Panel manager and make connection to event handler.
      DashboardPanelManager = new ControllerDashboardPanelManager(this);
      DashboardPanelManager.DashboardFunctionSelected += OnDashboardFunctionSelected;
      DashboardPanelManager.NavigationCompleted += OnNavigationCompleted;
      DashboardPanelManager.PanelSelected += OnPanelSelected;
    }

    #endregion constructor

    #region event handling

    /// <summary>
    /// Forwards the manager's function selection to the base overload that takes only the event
    /// arguments.
    /// </summary>
    private void OnDashboardFunctionSelected(object sender, GenericEventArgs<DashboardFunctions> args)
    {
      OnDashboardFunctionSelected(args);
    }

    /// <summary>
    /// The manager may report completion off the UI thread. CheckAccess chooses between running
    /// directly and a synchronous Invoke, so maximizing and raising the public event happen on the
    /// dispatcher thread. If ParentControl or its Dispatcher is null, the completion is dropped and
    /// NavigationCompleted is not raised.
    /// </summary>
    private void OnNavigationCompleted(object sender, EventArgs eventArgs)
    {
      if (ParentControl != null && ParentControl.Dispatcher != null)
      {
        // CheckAccess returns true if you're on the dispatcher thread
        if (ParentControl.Dispatcher.CheckAccess())
        {
          MaximizeDashboardOnNavigation(this);
          OnNavigationCompleted();
        }
        else
        {
          ParentControl.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
          {
            MaximizeDashboardOnNavigation(this);
            OnNavigationCompleted();
          }));
        }
      }
    }

    /// <summary>
    /// Copies the delegate to a local before the null check, so a handler removed on another thread
    /// between the check and the call cannot cause a null invocation.
    /// </summary>
    protected virtual void OnNavigationCompleted()
    {
      EventHandler handler = NavigationCompleted;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// When an active function set exists and requests no axis dashboard, it is switched to the
    /// axis Panels function; any other axis function is kept.
    /// </summary>
    public override void CheckSiblingDeashboardFunctionId()
    {
      if (ActiveViewFunctions != null && ActiveViewFunctions.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.None)
      {
        ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Panels;
      }
    }

    /// <summary>
    /// Maps the selected panel's view model type to a controller dashboard function: a null
    /// parameter means Panels, and parameter, status and overview panel view models map to their
    /// own functions. Any other panel type leaves ControllerDashboard unchanged.
    /// </summary>
    private void OnPanelSelected(object sender, GenericEventArgs<UiElementViewModel> args)
    {
      if (args != null && ActiveViewFunctions != null)
      {
        var parameter = args.Parameter;
        if (parameter == null)
        {
          ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Panels;
        }
        else if (parameter is ParameterPanelViewModel)
        {
          ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Parameters;
        }
        else if (parameter is StatusPanelViewModel)
        {
          ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Status;
        }
        else if (parameter is OverviewPanelViewModel)
        {
          ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Overview;
        }
      }
    }

    #endregion event handling

    #region public methods

    /// <summary>
    /// Called to initialize the dashboard view after construction.
    /// In addition the view will be assigned to the dashboard controler after 
    /// the initialisation of the view in this method.
    /// </summary>
    /// <param name="parent">Optional parameter to initialize view</param>
    /// <returns>True if successful</returns>
    public override bool InitView(FrameworkElement parent)
    {
      // Base initialization runs first, and its result is returned whatever the panel manager
      // does.
      var result = base.InitView(parent);

      var dashboardPanelManager = DashboardPanelManager as ControllerDashboardPanelManager;
      if (dashboardPanelManager != null)
      {
        // The manager gets the current controller proxy before its own InitView, and the sorted
        // element list is published only after that.
        dashboardPanelManager.DtmController = DtmController;
        dashboardPanelManager.InitView(parent);

        OnDashboardUiInitialized(new GenericEventArgs<List<UiElementViewModel>>(GetSortedElementList()));
      }
      return result;
    }

    /// <summary>
    /// Called to navigate to a specific view within this dashboard.
    /// </summary>
    /// <param name="functions">The function for the navigation</param>
    /// <returns>True if the navigation succeeded</returns>
    public bool NavigateTo(ControllerViewFunctions functions)
    {
      // Example: with ControllerDashboard set to None, the dashboard is hidden,
      // NavigationCompleted fires at once and false is returned. Otherwise the result is the panel
      // manager's NavigateTo result, or false if the manager is not a
      // ControllerDashboardPanelManager.
      var result = false;

      // Defaults are restored before every navigation, so panel changes and a maximized size from
      // an earlier navigation do not carry over.
      RestoreDefaultDashboardView();

      if (functions.ControllerDashboard != ControllerViewFunctions.ControllerDashboardFunction.None)
      {
        // The Show override also shows the first panel container child before the base Show.
        Show();

        var dashboardPanelManager = DashboardPanelManager as ControllerDashboardPanelManager;
        if (dashboardPanelManager != null)
        {
          result = dashboardPanelManager.NavigateTo(functions);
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
    /// Minimize runs only when the dashboard is maximized; through the override below it also
    /// minimizes the header and the panel manager's dashboard.
    /// </summary>
    private void RestoreDefaultDashboardView()
    {
      // Restore default view of all panels which can be modified per navigation
      var dashboardPanelManager = DashboardPanelManager as ControllerDashboardPanelManager;
      if (dashboardPanelManager != null)
      {
        dashboardPanelManager.RestoreDefaultView();
      }

      // Restore default size of controller dashboard
      if (IsMaximized)
      {
        Minimize((FrameworkElement)null);
      }
    }

    /// <summary>
    /// Maximizes the view model only when active functions exist and request no axis dashboard.
    /// Otherwise a maximized view model is minimized, which includes the case where
    /// ActiveViewFunctions is null.
    /// </summary>
    private void MaximizeDashboardOnNavigation(UiElementViewModel viewModel)
    {
      if (viewModel != null)
      {
        // If no axis dashboard is requested make sure that the current dashboard is maximized
        if (ActiveViewFunctions != null && ActiveViewFunctions.AxisDashboard == ControllerViewFunctions.AxisDashboardFunction.None)
        {
          viewModel.Maximize((FrameworkElement)null);
        }
        else if (viewModel.IsMaximized)
        {
          viewModel.Minimize((FrameworkElement)null);
        }
      }
    }

    /// <summary>
    /// Acts only when the proxy differs from the stored one. It stores the proxy, passes it to the
    /// manager and raises the UI-initialized event with a freshly sorted element list.
    /// </summary>
    private void NavigateToController(DtmControllerProxy dtmControllerProxy)
    {
      var dashboardPanelManager = DashboardPanelManager as ControllerDashboardPanelManager;
      if (dashboardPanelManager != null && _dtmControllerProxy != dtmControllerProxy)
      {
        _dtmControllerProxy = dtmControllerProxy;
        dashboardPanelManager.DtmController = dtmControllerProxy;
        OnDashboardUiInitialized(new GenericEventArgs<List<UiElementViewModel>>(GetSortedElementList()));
      }
    }

    #endregion public methods

    #region UiElementViewModel override methods

    /// <summary>
    /// Only the first ControllerDashboardHeaderViewModel child is minimized. The panel manager then
    /// minimizes its dashboard, and the base result is returned.
    /// </summary>
    public override bool Minimize(FrameworkElement source)
    {
      if (ChildElements != null)
      {
        foreach (var uiElementViewModel in ChildElements)
        {
          var header = uiElementViewModel as ControllerDashboardHeaderViewModel;
          if (header != null) { header.Minimize(); break; }
        }
      }

      if (DashboardPanelManager != null)
      {
        DashboardPanelManager.MinimizeDashboard();
      }

      return base.Minimize(source);
    }

    /// <summary>
    /// Mirrors Minimize: the first header child and the panel manager are maximized before the base
    /// call.
    /// </summary>
    public override bool Maximize(FrameworkElement source)
    {
      if (ChildElements != null)
      {
        foreach (var uiElementViewModel in ChildElements)
        {
          var header = uiElementViewModel as ControllerDashboardHeaderViewModel;
          if (header != null) { header.Maximize(); break; }
        }
      }

      if (DashboardPanelManager != null)
      {
        DashboardPanelManager.MaximizeDashboard();
      }

      return base.Maximize(source);
    }

    /// <summary>
    /// Maximizing for a child element clears any axis dashboard request and, if no controller
    /// function is set, selects Panels before delegating to the base class.
    /// </summary>
    public override bool Maximize(UiElementViewModel source)
    {
      ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.None;
      if (ActiveViewFunctions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.None)
      {
        ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Panels;
      }
      return base.Maximize(source);
    }

    /// <summary>
    /// Shows only the first ControllerPanelContainerViewModel child, then the base Show.
    /// </summary>
    public override bool Show()
    {
      if (ChildElements != null)
      {
        foreach (var uiElementViewModel in ChildElements)
        {
          var container = uiElementViewModel as ControllerPanelContainerViewModel;
          if (container != null) { container.Show(); break; }
        }
      }

      return base.Show();
    }

    #endregion UiElementViewModel override methods

    #region private fields

    /// <summary>
    /// Backing field for DtmController, written only in NavigateToController.
    /// </summary>
    private DtmControllerProxy _dtmControllerProxy;

    #endregion
  }
}
