using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;

namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    /// <summary>
    /// Axis panel container holding the single target, homing and status panels; navigation is
    /// blocked as in the commander container while a commander panel cannot be left.
    /// </summary>
    public class CommanderStatusPanelContainerViewModel : CommanderPanelContainerViewModel
    {
        public CommanderStatusPanelContainerViewModel(AxisDashboardPanelManager panelManager, UiElementViewModel parent) :
            base(panelManager, parent)
        {
        }
    }
}
