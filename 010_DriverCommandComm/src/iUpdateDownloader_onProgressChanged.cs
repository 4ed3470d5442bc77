/*
 * Progress callback that WUA calls during a download. It converts byte counts to megabytes and
 * keeps the latest downloaded size, average speed, estimated remaining time and percent complete.
 * The watchdog in DownloadWindowsKBCommand and GetRemainingTimeCommand read these values.
 */
using NLog;
using System;
using WUApiLib;

namespace DriverCommand.Comm
{
    public class iUpdateDownloader_onProgressChanged : IDownloadProgressChangedCallback
    {
        private DateTime? _downloadStartingTime;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public double DownloadAverageSpeed { get; private set; }
        public double EstimatedDownloadTimeRemaining { get; private set; }
        public int Progress { get; private set; }
        public double DownloadedSize { get; private set; }
        public void Invoke(WUApiLib.IDownloadJob downloadJob, WUApiLib.IDownloadProgressChangedCallbackArgs e)
        {
            var downloadMBSize = (e.Progress.TotalBytesDownloaded / 1024) / 1024;
            var totalMBSize = ((e.Progress.TotalBytesToDownload) / 1024) / 1024;
            downloadMBSize = decimal.Round(downloadMBSize, 2);
            totalMBSize = decimal.Round(totalMBSize, 2);
            // The value is rounded to two decimals. The download watchdog compares it between
            // ticks.
            DownloadedSize = (double)downloadMBSize;
            _logger.Trace($"{downloadJob.Updates[0].Title} Download Completed {e.Progress.CurrentUpdatePercentComplete} %");
            _logger.Trace("Download Index: " + e.Progress.CurrentUpdateIndex +
                " ,downloaded: " + downloadMBSize + "Mb " +
                ",total: " + totalMBSize + "Mb");
            var dateTimeNow = DateTime.Now;
            // The first call records its own time as the start, so deltaTime is 0 on that call.
            var startTime = _downloadStartingTime ?? (_downloadStartingTime = dateTimeNow).Value;
            var deltaTime = dateTimeNow.Subtract(startTime).TotalSeconds;
            // The MB value is truncated to whole megabytes before dividing, giving MB per second.
            // For example, 45.5 MB after 10 s gives 45 / 10 = 4.5.
            DownloadAverageSpeed = (long)downloadMBSize / deltaTime;
            // Remaining seconds are total MB divided by average speed, minus elapsed time. For
            // example, 120 / 4.5 - 10 ≈ 16.67.
            EstimatedDownloadTimeRemaining = (long)totalMBSize / DownloadAverageSpeed - deltaTime;
            Progress = e.Progress.CurrentUpdatePercentComplete;
        }
    }
}
