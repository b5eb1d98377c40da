/*
 * Tightens the base container's navigation rule for the axis commander container. Navigation stays
 * allowed only while every single-target and homing child was initialized minimized, and while the
 * selected one of them, if any, can be left. Children of other types never affect the flag.
 */
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Panels.CommanderPanel;
using ObdeVik.Controls.Classes.UiElement;

namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    public class CommanderPanelContainerViewModel : AxisPanelContainerViewModel
    {
        public CommanderPanelContainerViewModel(AxisDashboardPanelManager panelManager, UiElementViewModel parent) : 
            base(panelManager, parent, "AxisCommanderPanelContainerViewModel")
        {            
        }

        /// <summary>
        /// Returns the base result rather than the navigation flag. The child scan runs only when
        /// the base returned true and left IsNavigationAllowed set, and it can only clear that
        /// flag.
        /// </summary>
        protected override bool UpdateNavigationAllowedFlag(bool maximized)
        {
            var result = false;

            if (base.UpdateNavigationAllowedFlag(maximized))
            {
                result = true;

                if (IsNavigationAllowed)
                {
                    foreach (var uiElementViewModel in ChildElements)
                    {
                        var singleTargetPanelViewModel = uiElementViewModel as SingleTargetPanelViewModel;
                        if (singleTargetPanelViewModel != null)
                        {
                            // For example, a minimized-initialized panel that is not selected
                            // passes without calling CanLeave. If it is selected and CanLeave
                            // returns false, it blocks navigation.
                            if (singleTargetPanelViewModel.IsInitializedMinimized &&
                                (SelectedPanelViewModel != singleTargetPanelViewModel || singleTargetPanelViewModel.CanLeave()))
                            {
                                continue;
                            }
                            IsNavigationAllowed = false;
                            // The scan stops at the first blocking child, so CanLeave is not
                            // called on any later panel.
                            break;
                        }

                        var homingPanelViewModel = uiElementViewModel as HomingPanelViewModel;
                        if (homingPanelViewModel != null)
                        {
                            // This is the same condition as the single-target check, written as
                            // its negation.
                            if (!homingPanelViewModel.IsInitializedMinimized || (SelectedPanelViewModel == homingPanelViewModel && !homingPanelViewModel.CanLeave()))
                            {
                                IsNavigationAllowed = false;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
