/*
 * Base view model for axis dashboards, holding the axis proxy that derived dashboards work
 * against. A subclass overrides NavigateTo to handle a requested controller view function and
 * calls OnNavigationCompleted to notify subscribers.
 */
using System;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Dashboards.AxisDashboard.BaseClasses
{
  public class AxisDashboardViewModelBase : DashboardViewModelBase
  {
    #region Public events

    public event EventHandler NavigationCompleted;

    #endregion
    #region Protected methods

    protected virtual void OnNavigationCompleted()
    {
      // Copying the delegate to a local first means a subscriber removed between the null check
      // and the call cannot cause a null invocation.
      var handler = NavigationCompleted;
      if(handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    #endregion
    #region Public methods

    /// <summary>
    /// Returns false here, so a dashboard handles no navigation request unless a subclass overrides
    /// this.
    /// </summary>
    public virtual bool NavigateTo(ControllerViewFunctions functions)
    {
      return false;
    }

    #endregion
    #region Public properties

    public DtmAxisProxy DtmAxis { get; set; }

    #endregion
    #region Constructors & Destructors

    public AxisDashboardViewModelBase(UiElementViewModel parent, string uniqueId) : base(parent, uniqueId)
    {
    }

    public AxisDashboardViewModelBase(string uniqueId, int priority) : base(uniqueId, priority)
    {
    }

    public AxisDashboardViewModelBase(UiElementViewModel parent, string uniqueId, int priority) : base(parent, uniqueId, priority)
    {
    }

    #endregion
  }
}
