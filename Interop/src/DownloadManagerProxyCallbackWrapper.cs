using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DownloadManager.Interfaces;

/// <summary>Callback Wrapper Class for IDownloadManagerProxyCallback</summary>
internal unsafe class DownloadManagerProxyCallbackWrapper : InteropCallbackWrapper, IDownloadManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DownloadManagerProxyCallbackWrapper(){
  }
}

/// <summary>
/// Callback table of the native object behind IDownloadManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDownloadManagerProxyCallback {
}
