/*
 * View model for the axis dashboard's status panel that adds nothing to its base. It passes the
 * panel manager, the parent element and a fixed identifier string to the base constructor.
 */
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;


namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    /// <summary>
    /// 機械ステータスパネル用のビューモデルクラス
    /// </summary>
    internal class StatusPanelContainerViewModel : AxisPanelContainerViewModel
    {
        #region Constructors

        public StatusPanelContainerViewModel(
            AxisDashboardPanelManager panelManager, UiElementViewModel parent) :
            base(panelManager, parent, "AxisStatusPanelContainerViewModel")
        {
        }

        #endregion Constructors
    }
}
