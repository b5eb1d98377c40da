/*
 * Tells whether a dashboard belongs to a controller (0) or to an axis (1).
 */
namespace ObdeVik.Controls.Dashboards.Classes
{
    public enum DashboardType
    {
        Controller,
        Axis
    }
}
