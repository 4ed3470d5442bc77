/*
 * Reports the progress of a running Windows update download as a JSON DownloadRemainingInfos
 * object. It looks up the job that DownloadWindowsKBCommand registered under the given title. It
 * combines the job's byte counts from WUA with the speed and time estimates kept by the progress
 * callback, then serializes them. If no job is registered the result is an empty string; if any
 * step throws, a default DownloadRemainingInfos is serialized instead.
 */
using NLog;
using Newtonsoft.Json;
using WUApiLib;
using IxmeNix.Interface;
using DriverCommand.Core.Models.UpdateComponents;
using System;

namespace DriverCommand.Comm
{
    public class GetRemainingTimeCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly string _windowsKBTitle;

        public GetRemainingTimeCommand(string windowsKBTitle)
        {
            _windowsKBTitle = windowsKBTitle;
        }

        public string Execute()
        {
            _logger.Info($"Gets remining infos of Windows KB {_windowsKBTitle} download job...");
            string result = "";

            try
            {
                DownloadJobInfo downloadJob = FilterDownloadJob();
                // When no job is registered, the result stays the empty string rather than JSON.
                if (downloadJob != null)
                {
                    _logger.Info($"Found download job of {_windowsKBTitle}");
                    result = CalculateRemainingInfos(downloadJob);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot calculate download info correctly.");
                // On failure, callers receive a serialized default object instead of an exception.
                result = JsonConvert.SerializeObject(new DownloadRemainingInfos());
            }

            return result;
        }

        private DownloadJobInfo FilterDownloadJob()
        {
            return WindowsKBGlobalParameter.GetDownloadJobWithTitle(_windowsKBTitle);
        }

        private string CalculateRemainingInfos(DownloadJobInfo downloadJobInfo)
        {
            IDownloadJob downloadJob = downloadJobInfo.Job;
            iUpdateDownloader_onProgressChanged progressProvider = downloadJobInfo.ProgressProvider;

            var jobProgress = downloadJob.GetProgress();
            // The byte counts are decimals, so the division is not truncated. For example,
            // 5,767,168 / 1024 / 1024 = 5.5 MB, which is then rounded to two places.
            decimal downloadMBSize = (jobProgress.TotalBytesDownloaded / 1024) / 1024;
            decimal totalMBSize = ((jobProgress.TotalBytesToDownload) / 1024) / 1024;
            downloadMBSize = decimal.Round(downloadMBSize, 2);
            totalMBSize = decimal.Round(totalMBSize, 2);
            return JsonConvert.SerializeObject(new DownloadRemainingInfos()
            {
                DownloadSizeRemaining = (double)(totalMBSize - downloadMBSize),
                EstimatedDownloadTimeRemaining = progressProvider.EstimatedDownloadTimeRemaining,
                Progress = jobProgress.CurrentUpdatePercentComplete,
                DownloadAverageSpeed = progressProvider.DownloadAverageSpeed
            });
        }
    }
}
