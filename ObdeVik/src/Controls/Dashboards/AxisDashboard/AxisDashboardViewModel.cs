#region Using directives

using System;
using System.Collections.Generic;
using System.Windows;
using CommonNetLib.Common;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.Dashboards.AxisDashboard.BaseClasses;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Panels.CommanderPanel;
using ObdeVik.Controls.Panels.InputsOutputsPanel;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.Controls.Panels.RecorderPanel;
using ObdeVik.Controls.Panels.StatusPanel;

#endregion

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
  /// <summary>
  /// The default dashboard of an axis: its panels are laid out by the <see cref="AxisDashboardPanelManager"/>,
  /// which the startup wizard, regulation tuning and diagnostics dashboards of the same axis share.
  /// </summary>
  public class AxisDashboardViewModel : AxisDashboardViewModelBase
  {
    #region public properties

    /// <summary>
    /// The panel manager of this axis dashboard.
    /// </summary>
    public AxisDashboardPanelManager AxisDashboardPanelManager { get; private set; }

    /// <summary>
    /// The functions of the controller view, read through the dashboard container.
    /// </summary>
    public ControllerViewFunctions ActiveViewFunctions
    {
      get
      {
        var axisDashboardContainerViewModel = Parent as AxisDashboardContainerViewModel;
        return axisDashboardContainerViewModel != null ? axisDashboardContainerViewModel.ActiveViewFunctions : null;
      }
    }

    #endregion

    #region constructor

    public AxisDashboardViewModel(UiElementViewModel parent) : base(parent, "AxisDashboard")
    {
      DashboardType = DashboardType.Axis;

      // Create instance of Panel manager and make connection to event handler.
      AxisDashboardPanelManager = new AxisDashboardPanelManager(this);
      DashboardPanelManager = AxisDashboardPanelManager;
      AxisDashboardPanelManager.DashboardFunctionSelected += OnDashboardFunctionSelected;
      AxisDashboardPanelManager.NavigationCompleted += OnNavigationCompleted;
      AxisDashboardPanelManager.PanelSelected += OnPanelSelected;
    }

    #endregion constructor

    #region event handling

    private void OnDashboardFunctionSelected(object sender, GenericEventArgs<DashboardFunctions> args)
    {
      OnDashboardFunctionSelected(args);
    }

    private void OnNavigationCompleted(object sender, EventArgs eventArgs)
    {
      OnNavigationCompleted();
    }

    /// <summary>
    /// Records the selected panel in the axis part of the active view functions; no panel means all panels.
    /// </summary>
    private void OnPanelSelected(object sender, GenericEventArgs<UiElementViewModel> args)
    {
      if (args != null && ActiveViewFunctions != null)
      {
        var parameter = args.Parameter;
        if (parameter == null)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Panels;
        }
        else if (parameter is ParameterPanelViewModel)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Parameters;
        }
        else if (parameter is StatusPanelViewModel)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Status;
        }
        else if (parameter is SingleTargetPanelViewModel)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.SingleTarget;
        }
        else if (parameter is HomingPanelViewModel)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Homing;
        }
        else if (parameter is RecorderPanelViewModel)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.Recorder;
        }
        else if (parameter is InputsOutputsPanelViewModel)
        {
          ActiveViewFunctions.AxisDashboard = ControllerViewFunctions.AxisDashboardFunction.InputsOutputs;
        }
      }
    }

    #endregion event handling

    #region public methods

    /// <summary>
    /// Called to initialize the dashboard view after construction; the panel manager lays out the
    /// view's header, content and footer for this axis.
    /// </summary>
    /// <param name="parent">The dashboard view</param>
    /// <returns>True if successful</returns>
    public override bool InitView(FrameworkElement parent)
    {
      var result = base.InitView(parent);

      AxisDashboardPanelManager.DtmAxis = DtmAxis;
      AxisDashboardPanelManager.InitView(parent);

      OnDashboardUiInitialized(new GenericEventArgs<List<UiElementViewModel>>(GetSortedElementList()));
      return result;
    }

    /// <summary>
    /// Called to navigate to a specific panel within this dashboard; NavigationCompleted follows.
    /// </summary>
    /// <param name="functions">The function for the navigation</param>
    /// <returns>True if the navigation started</returns>
    public override bool NavigateTo(ControllerViewFunctions functions)
    {
      return AxisDashboardPanelManager.NavigateTo(functions);
    }

    /// <summary>
    /// Restores the default layout of the panels.
    /// </summary>
    public bool RestoreDefaultView()
    {
      return AxisDashboardPanelManager.RestoreDefaultView();
    }

    /// <summary>
    /// When no controller dashboard function is set, Panels is chosen for it.
    /// </summary>
    public override void CheckSiblingDeashboardFunctionId()
    {
      if (ActiveViewFunctions != null && ActiveViewFunctions.ControllerDashboard == ControllerViewFunctions.ControllerDashboardFunction.None)
      {
        ActiveViewFunctions.ControllerDashboard = ControllerViewFunctions.ControllerDashboardFunction.Panels;
      }
    }

    #endregion public methods
  }
}
