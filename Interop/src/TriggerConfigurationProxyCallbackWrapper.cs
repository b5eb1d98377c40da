using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

/// <summary>Callback Wrapper Class for ITriggerConfigurationProxyCallback</summary>
internal unsafe class TriggerConfigurationProxyCallbackWrapper : InteropCallbackWrapper, ITriggerConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public TriggerConfigurationProxyCallbackWrapper(){
  }
}

/// <summary>
/// Callback table of the native object behind ITriggerConfigurationProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CITriggerConfigurationProxyCallback {
}
