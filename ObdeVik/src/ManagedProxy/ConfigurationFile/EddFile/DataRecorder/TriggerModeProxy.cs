/*
 * Managed side of a trigger mode reached through an interop callback. The identity queries forward
 * to the callback stored by InitCallbackInterface. Until a callback is set, or after
 * ResetCallbackInterface, those queries return empty strings. The trigger configuration proxy is
 * held separately as a plain property.
 */
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder {
  public class TriggerModeProxy : IInteropCallbackInit{
    /// <summary>
    /// Only stored here; it is independent of the callback, so resetting the callback leaves it in
    /// place.
    /// </summary>
    public TriggerConfigurationProxy TriggerConfiguration
    {
      get
      {
        return _triggerConfigurationProxy;
      }
      set
      {
        _triggerConfigurationProxy = value;
      }
    }
    #region Callback Methods
    public string GetUniqueId() {
      string retval = string.Empty;

      if ( _proxyCallback != null ){
        retval = _proxyCallback.GetUniqueId();
      }

      return retval;
    }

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
      // Returns true for any non-null callback; a callback that is not an
      // ITriggerModeProxyCallback leaves the field null, so the queries return empty strings.
      bool retval = false;

      ITriggerModeProxyCallback typedInterface = callback as ITriggerModeProxyCallback;
      if ( callback != null ) {
        _proxyCallback = typedInterface;
        retval = true;
      }

      return retval;
    }

    //************************************************************
    // Interface Methods: IInteropCallbackInit

    public void ResetCallbackInterface() {
      _proxyCallback = null;
    }

    /// <summary>
    /// Returns null when no callback is set.
    /// </summary>
    public IInteropCallback GetCallbackInterface() {
      return _proxyCallback as IInteropCallback;
    }

    //************************************************************
    // private Members
    private ITriggerModeProxyCallback _proxyCallback;

    private TriggerConfigurationProxy _triggerConfigurationProxy;
  }
}
