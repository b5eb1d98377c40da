namespace ObdeVik.ManagedProxy.DownloadManager.Interfaces
{
    /// <summary>
    /// Callback of the download manager. The native core reports the download through the
    /// DownloadManagerProxy On* methods; the proxy asks nothing of it yet.
    /// </summary>
    public interface IDownloadManagerProxyCallback
    {
    }
}
