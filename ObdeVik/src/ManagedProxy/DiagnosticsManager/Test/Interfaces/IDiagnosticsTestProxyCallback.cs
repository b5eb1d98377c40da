/*
 * Reads a diagnostics test's name and state, and its child tests as the same DiagnosticsTestProxy
 * type.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Test.Interfaces
{
    public interface IDiagnosticsTestProxyCallback
    {
        string GetName();
        int GetState();
        bool GetTests(List<DiagnosticsTestProxy> tests);
    }
}
