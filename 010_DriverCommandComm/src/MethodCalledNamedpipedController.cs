using DalneLia.Infrastructure;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.CustomException;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.Utilities;
using IxmeNix.Kernel;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DriverCommand.Comm
{
    /// <summary>
    /// The app's connection to the service: every member is one signed call over the service's
    /// named pipe through CommunicationMethodCalledNamedpipedHelper. The members without a task
    /// wait for the service's answer.
    /// </summary>
    public class MethodCalledNamedpipedController : IConnection
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private List<DriverInformation> _localInfInfo;

        /// <summary>
        /// True when the service answers its check call; false when it cannot be reached or
        /// refuses.
        /// </summary>
        public async Task<bool> CheckConnectess()
        {
            try
            {
                return bool.TryParse(await ConnectServiceAsyncWithArgs(ServiceType.PackageUpdateCCDSeriveCheck), out var isConnected) && isConnected;
            }
            catch (Exception e)
            {
                _logger.Warn(e, "The service does not answer.");
                return false;
            }
        }

        public Task<string> ConnectServiceAsyncWithArgs(ServiceType serviceType, params string[] args)
        {
            return CommunicationMethodCalledNamedpipedHelper.ConnectServiceAsync(serviceType, args);
        }

        public Task ConnectServiceAsync(ServiceType serviceType)
        {
            return CommunicationMethodCalledNamedpipedHelper.ConnectServiceAsync(serviceType);
        }

        public void SetResumeUpdateScheduledTask(int resumeHour)
        {
            Call(ServiceType.SetResumeUpdateScheduledTask, resumeHour.ToString());
        }

        public void RemoveResumeUpdateScheduledTask()
        {
            Call(ServiceType.RemoveResumeUpdateScheduledTask);
        }

        public void SetReCheckUnfinishedScheduledTask()
        {
            Call(ServiceType.SetReCheckUnfinishedScheduledTask);
        }

        public void SetRedoScheduledTask()
        {
            Call(ServiceType.SetRedoScheduledTask);
        }

        public List<KBDetailResponse> GetWindowsKBDetail()
        {
            return JsonConvert.DeserializeObject<List<KBDetailResponse>>(Call(ServiceType.GetWindowsKBDetail));
        }

        /// <summary>
        /// Returns when the download has ended; a download the service aborted for stalling throws.
        /// </summary>
        public void DownloadWindowsKB(string windowsKBTitle)
        {
            if (Call(ServiceType.DownloadWindowsKB, windowsKBTitle) == "timeout")
            {
                throw new UpdateFailException(UpdateErrorCode.ConnectionTimeOut);
            }
        }

        public void InstallWindowsKB(string windowsKBTitle)
        {
            Call(ServiceType.InstallWindowsKB, windowsKBTitle);
        }

        /// <summary>
        /// Null when no download of that title is running.
        /// </summary>
        public DownloadRemainingInfos GetRemainingTime(string windowsKBTitle)
        {
            return JsonConvert.DeserializeObject<DownloadRemainingInfos>(Call(ServiceType.GetRemainingTime, windowsKBTitle));
        }

        public async Task GetLocalInfSoftware()
        {
            var response = await ConnectServiceAsyncWithArgs(ServiceType.INF_DriverList);
            _localInfInfo = System.Text.Json.JsonSerializer.Deserialize<List<DriverInformation>>(response);
        }

        /// <summary>
        /// Asks the service on every read; when it cannot answer, the last list read (null before
        /// the first) is returned.
        /// </summary>
        public List<DriverInformation> LocalInfInfo
        {
            get
            {
                try
                {
                    Task.Run(GetLocalInfSoftware).GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Cannot get the local INF drivers.");
                }
                return _localInfInfo;
            }
        }

        public void RunOnceRestart(string programName)
        {
            Call(ServiceType.RunOnceRestart, programName);
        }

        public void DeleteDriver(string driverName)
        {
            Call(ServiceType.DeleteDriver, driverName);
        }

        public Task UnzipOfflineDriver(string sourceDir, string desDir)
        {
            return ConnectServiceAsyncWithArgs(ServiceType.UnzipOfflineDriver, sourceDir, desDir);
        }

        /// <summary>
        /// Waits on a worker thread, so a caller on the UI thread cannot deadlock on the answer.
        /// </summary>
        private string Call(ServiceType serviceType, params string[] args)
        {
            return Task.Run(() => ConnectServiceAsyncWithArgs(serviceType, args)).GetAwaiter().GetResult();
        }
    }
}
