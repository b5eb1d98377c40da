/*
 * Functions a dashboard can offer. The values have no explicit numbers, so StartupWizard is 0 and
 * Wiring is 7.
 */
namespace ObdeVik.Common
{
    public enum DashboardFunctions
    {
        StartupWizard,
        RegulationTuning,
        Diagnostics,
        Upload,
        Download,
        Store,
        Restore,
        Wiring
    }
}
