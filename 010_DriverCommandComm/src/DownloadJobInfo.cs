/*
 * Pairs a Windows Update download job with the progress callback object that tracks its size,
 * speed and remaining time.
 */
using WUApiLib;

namespace DriverCommand.Comm
{
    public class DownloadJobInfo
    {
        public IDownloadJob Job { get; set; }
        public iUpdateDownloader_onProgressChanged ProgressProvider { get; set; }
    }
}
