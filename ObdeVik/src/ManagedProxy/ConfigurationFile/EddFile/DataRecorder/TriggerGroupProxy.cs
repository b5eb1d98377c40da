using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder {
  /// <summary>
  /// Wraps a native trigger group callback: its identity and the trigger and mode selected in it.
  /// Without a callback the strings are empty and the selection calls return false.
  /// </summary>
  public class TriggerGroupProxy : IInteropCallbackInit{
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

    /// <summary>
    /// The trigger and its mode come back together, so they describe one selection.
    /// </summary>
    public bool GetSelectedTrigger(ref TriggerBaseProxy triggerBaseProxy, ref TriggerModeProxy triggerModeProxy) {
      bool retval = false;

      if ( _proxyCallback != null ){
        retval = _proxyCallback.GetSelectedTrigger(ref triggerBaseProxy, ref triggerModeProxy);
      }

      return retval;
    }

    public bool SetSelectedTrigger(TriggerBaseProxy triggerBaseProxy, TriggerModeProxy triggerModeProxy) {
      bool retval = false;

      if ( _proxyCallback != null ){
        retval = _proxyCallback.SetSelectedTrigger(triggerBaseProxy, triggerModeProxy);
      }

      return retval;
    }

    #endregion
    //************************************************************
    // Interface Methods: IInteropCallbackInit

    public virtual bool InitCallbackInterface(IInteropCallback callback) {
      bool retval = false;

      ITriggerGroupProxyCallback typedInterface = callback as ITriggerGroupProxyCallback;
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
    private ITriggerGroupProxyCallback _proxyCallback;
  }
}
