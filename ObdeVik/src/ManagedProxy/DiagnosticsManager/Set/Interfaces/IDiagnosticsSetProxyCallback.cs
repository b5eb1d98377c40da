/*
 * Reads a diagnostics set's name and integer state and fills its units, as DiagnosticsTestProxy
 * objects, into a caller-supplied list.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.Set.Interfaces
{
    public interface IDiagnosticsSetProxyCallback
    {
        string GetName();
        int GetState();
        bool GetUnits(List<DiagnosticsTestProxy> units);
    }
}
