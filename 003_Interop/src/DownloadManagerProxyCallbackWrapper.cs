using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DownloadManager.Interfaces;

/// <summary>Callback Wrapper Class for IDownloadManagerProxyCallback</summary>
internal class DownloadManagerProxyCallbackWrapper : InteropCallbackWrapper, IDownloadManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DownloadManagerProxyCallbackWrapper(){
  }
}
