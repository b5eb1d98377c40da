/*
 * Requests that panels and dashboards send to the manager that arranges them. They cover moving
 * left or right, maximizing or minimizing a single panel or the whole dashboard, and reporting
 * selection. Every call passes the UiElementViewModel that asked, so the manager knows which
 * element is acting.
 */
using ObdeVik.Controls.Classes.UiElement;

namespace ObdeVik.Controls.Panels.PanelContainer.Interfaces
{
    public interface IDashboardPanelManager
    {
        void NavigateLeft(UiElementViewModel source);

        void NavigateRight(UiElementViewModel source);

        void MaximizePanel(UiElementViewModel source);

        void MinimizePanel(UiElementViewModel source);

        void MaximizeDashboard(UiElementViewModel source);

        void MinimizeDashboard(UiElementViewModel source);

        /// <summary>
        /// The selected argument carries the new state, so this one call reports both selection and
        /// deselection. UpdateSelectedDashboard below works the same way.
        /// </summary>
        void UpdateSelectedPanel(UiElementViewModel source, bool selected);

        void UpdateSelectedDashboard(UiElementViewModel source, bool selected);
    }
}
