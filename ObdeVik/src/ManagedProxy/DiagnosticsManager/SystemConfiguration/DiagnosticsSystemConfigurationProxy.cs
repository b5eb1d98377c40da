/*
 * Managed wrapper that fetches diagnostics system units through an interop callback. The motor
 * unit and the sensor unit list are requested anew on every property read. Without a callback, the
 * properties return a default-constructed unit and an empty list, never null.
 */
using CommonNetLib.InteropFramework.Interfaces;
using System.Collections.Generic;

using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration {
  public class DiagnosticsSystemConfigurationProxy : IInteropCallbackInit {
    public bool InitCallbackInterface(IInteropCallback callback) {
      bool retval = false;

      IDiagnosticsSystemConfigurationProxyCallback typedInterface = callback as IDiagnosticsSystemConfigurationProxyCallback;
      if (callback != null) {
        _proxyCallback = typedInterface;
        retval = true;
      }

      return retval;
    }

    public void ResetCallbackInterface() {
      _proxyCallback = null;
    }

    public IInteropCallback GetCallbackInterface() {
      return _proxyCallback as IInteropCallback;
    }

    private IDiagnosticsSystemConfigurationProxyCallback _proxyCallback;

    public DiagnosticsSystemUnitProxy MotorUnit {
      get {
        // Each read creates a new unit and passes it by ref, so the callback can fill it or
        // replace it.
        DiagnosticsSystemUnitProxy retval = new DiagnosticsSystemUnitProxy();

        if (_proxyCallback != null) {
          _proxyCallback.GetMotorUnit(ref retval);
        }

        return retval;
      }
    }

    public List<DiagnosticsSystemUnitProxy> SensorUnits {
      get {
        // A fresh list is made on every read and filled by the callback, so callers never share
        // one list.
        List<DiagnosticsSystemUnitProxy> retval = new List<DiagnosticsSystemUnitProxy>();

        if (_proxyCallback != null) {
          _proxyCallback.GetSensorUnits(retval);
        }

        return retval;
      }
    }
  }
}
