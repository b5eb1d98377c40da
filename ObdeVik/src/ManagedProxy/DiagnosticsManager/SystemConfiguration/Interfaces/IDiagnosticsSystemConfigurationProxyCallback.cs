/*
 * Reads a diagnostics system configuration: one motor unit through a ref argument and the sensor
 * units into a caller-supplied list.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces
{
    public interface IDiagnosticsSystemConfigurationProxyCallback
    {
        bool GetMotorUnit(ref DiagnosticsSystemUnitProxy motorUnit);
        bool GetSensorUnits(List<DiagnosticsSystemUnitProxy> sensorUnits);
    }
}
