/*
 * Controls diagnostics through several groups of calls. Test sets are initialised, started and
 * stopped, and single tests are enabled or disabled by unit and test number. A failure reaction is
 * selected by index. The system configuration, the test set and the active failure set are fetched
 * through ref arguments.
 */
namespace ObdeVik.ManagedProxy.DiagnosticsManager.Interfaces
{
    public interface IDiagnosticsManagerProxyCallback
    {
        bool InitTestSet();
        /// <summary>
        /// StartTestSet and StopTestSet return void, so unlike the other calls they report no
        /// result.
        /// </summary>
        void StartTestSet();
        void StopTestSet();
        bool EnableTest(uint testUnit, int test);
        bool DisableTest(uint testUnit, int test);
        bool SelectFailureReaction(uint failureIndex);
        bool GetSystemConfiguration(ref ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.DiagnosticsSystemConfigurationProxy systemConfiguration);
        bool GetTestSet(ref ObdeVik.ManagedProxy.DiagnosticsManager.Set.DiagnosticsSetProxy testSet);
        bool GetActiveFailureSet(ref ObdeVik.ManagedProxy.DiagnosticsManager.Failure.DiagnosticsFailureSetProxy failureSet);
        bool IsDiagnosticsAvailable();
    }
}
