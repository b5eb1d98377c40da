/*
 * Extends the dashboard view model base with a settable controller proxy; its three constructors
 * pass the parent, unique id and priority unchanged to the matching base constructors.
 */
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.DtmController;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.BaseClasses
{
    public class ControllerDashboardViewModelBase : DashboardViewModelBase
    {
        public ControllerDashboardViewModelBase(UiElementViewModel parent, string uniqueId) : base(parent, uniqueId) { }

        public ControllerDashboardViewModelBase(string uniqueId, int priority) : base(uniqueId, priority) { }

        public ControllerDashboardViewModelBase(UiElementViewModel parent, string uniqueId, int priority) : base(parent, uniqueId, priority) { }

        /// <summary>
        /// None of the constructors assign this, so callers set it after construction.
        /// </summary>
        public DtmControllerProxy DtmController { get; set; }
    }
}
