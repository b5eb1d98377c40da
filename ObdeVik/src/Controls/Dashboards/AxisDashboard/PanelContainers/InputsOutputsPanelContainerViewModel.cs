/*
 * Input/output panel container for an axis dashboard. It adds no behaviour of its own and only
 * passes a fixed unique id to the axis container base.
 */
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;

namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    public class InputsOutputsPanelContainerViewModel : AxisPanelContainerViewModel
    {
        public InputsOutputsPanelContainerViewModel( AxisDashboardPanelManager panelManager, UiElementViewModel parent )
            : base( panelManager, parent, "AxisInputsOutputsPanelContainerViewModel" )
        {
        }
    }
}
