/*
 * Fills a caller-supplied list with the DiagnosticsFailureProxy entries of a failure set.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces
{
    public interface IDiagnosticsFailureSetProxyCallback
    {
        bool GetFailures(List<DiagnosticsFailureProxy> failures);
    }
}
