using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder {
  /// <summary>
  /// Wraps a native trigger callback; only its name is exposed, and it is empty while no callback
  /// is set.
  /// </summary>
  public class TriggerBaseProxy : IInteropCallbackInit{
    #region Callback Methods

    public string GetName() {
      string retval = string.Empty;

      if ( _proxyCallback != null ){
        retval = _proxyCallback.GetName();
      }

      return retval;
    }

    #endregion
    //************************************************************
    // Interface Methods: IInteropCallbackInit

    public virtual bool InitCallbackInterface(IInteropCallback callback) {
      bool retval = false;

      ITriggerBaseProxyCallback typedInterface = callback as ITriggerBaseProxyCallback;
      if ( callback != null ) {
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

    //************************************************************
    // private Members
    private ITriggerBaseProxyCallback _proxyCallback;
  }
}
