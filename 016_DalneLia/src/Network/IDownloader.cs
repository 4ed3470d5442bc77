using System;

namespace DalneLia.Network
{
    /// <summary>
    /// Downloads one URL to a file at a time. Download blocks until the file is complete and
    /// reports progress in percent; 100 is reported once, after the file is closed.
    /// </summary>
    public interface IDownloader
    {
        event Action<int> DownloadProgressChanged;

        void Download(string url, string path);

        void CancelDownload();
    }
}
