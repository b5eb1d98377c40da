/*
 * An internal check that a dashboard answers before it navigates to a ControllerViewFunctions
 * value. The bool result decides whether navigation goes ahead, and showMsg is passed through to
 * the implementer.
 */
using ObdeVik.Controls.ControllerView;
using ObdeVik.Controls.ControllerView.Classes;

namespace ObdeVik.Controls.Dashboards.Interfaces
{
    internal interface IDashboardNavigationValidation
    {
        bool ValidateNavigateToFunction(ControllerViewFunctions functions, bool showMsg);
    }
}
