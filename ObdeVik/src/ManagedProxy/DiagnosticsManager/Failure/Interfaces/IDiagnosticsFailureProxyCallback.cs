/*
 * Returns a diagnostics failure's reason and reaction texts and whether it is selected.
 */
namespace ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces
{
    public interface IDiagnosticsFailureProxyCallback
    {
        string GetReasonText();
        string GetReactionCommonText();
        string GetReactionText();
        bool IsSelected();
    }
}
