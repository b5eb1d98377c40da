using System;

namespace ObdeVik.ManagedProxy.DtmPrivateParameterManager.Events {
  public class PrivateParameterChangedEventArgs : EventArgs {
    /// <summary>
    /// Carries the unique id of the private parameter that changed and its new value as text.
    /// </summary>
    public PrivateParameterChangedEventArgs(string uniqueId, string data) {
      UniqueId = uniqueId;
      Data = data;
    }

    public string UniqueId { get; private set; }

    public string Data { get; private set; }
  }
}
