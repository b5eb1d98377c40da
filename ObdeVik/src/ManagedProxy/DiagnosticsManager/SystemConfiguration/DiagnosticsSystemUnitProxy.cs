using CommonNetLib.InteropFramework.Interfaces;

using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;

namespace ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration {
  /// <summary>
  /// One unit of the diagnostics system configuration (the motor or a sensor); its name and
  /// qualifier come from the native callback and read as empty strings without one.
  /// </summary>
  public class DiagnosticsSystemUnitProxy : IInteropCallbackInit {
    public bool InitCallbackInterface(IInteropCallback callback) {
      bool retval = false;

      IDiagnosticsSystemUnitProxyCallback typedInterface = callback as IDiagnosticsSystemUnitProxyCallback;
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

    private IDiagnosticsSystemUnitProxyCallback _proxyCallback;

    public string Name {
      get {
        string retval = string.Empty;

        if (_proxyCallback != null) {
          retval = _proxyCallback.GetName();
        }

        return retval;
      }
    }

  }
}
