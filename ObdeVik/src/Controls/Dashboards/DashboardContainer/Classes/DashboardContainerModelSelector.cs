/*
 * Maps a dashboard view model to a new instance of its matching view for the dashboard container.
 * The types are tested in a fixed order, and any other model, including null, yields null.
 */
using ObdeVik.Controls.Dashboards.AxisDashboard;
using ObdeVik.Controls.Dashboards.Diagnostics;
using ObdeVik.Controls.Dashboards.RegulationTuning;
using ObdeVik.Controls.Dashboards.StartupWizard;

namespace ObdeVik.Controls.Dashboards.DashboardContainer.Classes
{
    public class DashboardContainerModelSelector
    {
        public static object Select(object model)
        {
            object view = null;
            if (model is AxisDashboardViewModel)
            {
                view = new AxisDashboardView();
            }
            else if (model is StartupWizardViewModel)
            {
                view = new StartupWizardView();
            }
            else if (model is RegulationTuningViewModel)
            {
                view = new RegulationTuningView();
            }
            else if (model is DiagnosticsDashboardViewModel)
            {
                view = new DiagnosticsDashboardView();
            }
            return view;
        }
    }
}
