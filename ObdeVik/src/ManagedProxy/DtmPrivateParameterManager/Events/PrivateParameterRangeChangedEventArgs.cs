/*
 * Event data identifying, by unique id, the private parameter whose range changed.
 */
using System;

namespace ObdeVik.ManagedProxy.DtmPrivateParameterManager.Events {
  public class PrivateParameterRangeChangedEventArgs : EventArgs {
    public PrivateParameterRangeChangedEventArgs(string uniqueId) {
      UniqueId = uniqueId;
    }

    public string UniqueId { get; private set; }
  }
}
