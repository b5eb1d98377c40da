/*
 * Managed wrapper for a controller's user-level manager, reached through an interop callback.
 * Access-level queries and parameter filter creation forward to the callback set by
 * InitCallbackInterface. Each uses a fallback when no callback is set or the call reports failure.
 * OnUserAccessLevelChanged raises UserAccessLevelChanged with the old and new levels.
 */
using System;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.UserLevelManager.Events;
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;
using ObdeVik.ManagedProxy.UserLevelManager.Interfaces;

using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.UserLevelManager {
  public class ControllerUserLevelManagerProxy : IInteropCallbackInit {
    public bool InitCallbackInterface(IInteropCallback callback) {
      bool retval = false;

      IControllerUserLevelManagerProxyCallback typedInterface = callback as IControllerUserLevelManagerProxyCallback;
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

    private IControllerUserLevelManagerProxyCallback _proxyCallback;

    public event EventHandler<UserAccessLevelChangedEventArgs> UserAccessLevelChanged;

    /// <summary>
    /// Falls back to Enabled both when no callback is set and when the callback reports failure, so
    /// callers always get a usable level.
    /// </summary>
    public UserAccessLevel GetUserAccessLevel(int functionId, string functionData) {
      UserAccessLevel retval = UserAccessLevel.Enabled;

      if (_proxyCallback != null) {
        // The local starts at Enabled so the ref argument is initialized; its value is used only
        // when the callback returns true.
        UserAccessLevel userAccessLevel = UserAccessLevel.Enabled;
        if (_proxyCallback.GetUserAccessLevel(functionId, functionData, ref userAccessLevel)) {
          retval = userAccessLevel;
        }
      }

      return retval;
    }

    /// <summary>
    /// Returns null when no callback is set or the callback returns false, so callers must handle a
    /// missing filter.
    /// </summary>
    public ParameterFilterProxy CreateParameterFilter(int functionId, string functionData){
      ParameterFilterProxy parameterFilter = null;

      if (_proxyCallback != null) {
        ParameterFilterProxy createdFilter = null;
        if ( _proxyCallback.CreateParameterFilter(functionId, functionData, ref createdFilter) ) {
          parameterFilter = createdFilter;
        }
      }

      return parameterFilter;
    }

    public virtual void OnUserAccessLevelChanged(UserAccessLevel oldLevel, UserAccessLevel newLevel) {
      // The handler is copied to a local before the null check, so an unsubscribe in between
      // cannot cause a call on null.
      EventHandler<UserAccessLevelChangedEventArgs> handler = UserAccessLevelChanged;
      if (handler != null) {
        handler(this, new UserAccessLevelChangedEventArgs(oldLevel, newLevel));
      }
    }
  }
}
