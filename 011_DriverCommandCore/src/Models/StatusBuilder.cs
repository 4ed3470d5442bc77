/*
 * Assembles a DeviceStatus in Content through chained setters that each change it and return the
 * same builder. Order matters: the local service flag gates the server query, and the connection
 * result stored by SetServerStatus decides whether remote drivers are fetched and whether a redo
 * scheduled task is requested. SetUpdatableRemoteDrivers replaces the driver and KB lists, while
 * SetUnaccptedTargets and SetUnfinishedTargets append stored tasks from the repository service, so
 * the appending setters belong after it. Failures while fetching the driver list are recorded in
 * Content flags instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

using DalneLia.Repository;
using IxmeNix.Kernel;
using Newtonsoft.Json;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Utilities;

namespace DriverCommand.Core.Models
{
    public class StatusBuilder
    {
        private readonly IUpdateCheckable _updateChecker;

        private readonly IUpdateKBCheckable _updateKBChecker;

        private readonly IBehaviorConfig _behaviorConfig;

        private readonly IStatusRepositoryService _repoService;

        private readonly IConnection _connection;

        private ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// There is one status object per builder, and it is never replaced, so every setter writes
        /// into the same instance.
        /// </summary>
        public DeviceStatus Content { get; private set; } = new DeviceStatus();

        public StatusBuilder(IUpdateCheckable updateChecker, IUpdateKBCheckable updateKBCheckable, IBehaviorConfig behaviorConfig, IStatusRepositoryService repoService, IConnection connection)
        {
            _updateChecker = updateChecker;
            _updateKBChecker = updateKBCheckable;
            _behaviorConfig = behaviorConfig;
            _repoService = repoService;
            _connection = connection;
        }
        public StatusBuilder SetLocalServiceStatus(bool canServiceWork)
        {
            Content.IsLocalServiceWorkCorrectly = canServiceWork;
            return this;
        }

        public StatusBuilder SetServerStatus()
        {
            // Without a working local service, the server is not queried and Connectness keeps
            // whatever value it already had.
            if (Content.IsLocalServiceWorkCorrectly)
            {
                Content.Connectness = _updateChecker.GetServerStatus();
            }
            return this;
        }

        public StatusBuilder SetSettings()
        {
            Content.SettingsCTA = _behaviorConfig.GetCTA();
            Content.UpdateCheckFrequency = _behaviorConfig.GetCheckFrequency();
            Content.AppBehavior = _behaviorConfig.GetAppBehavior();
            Content.IsLocalTime = _behaviorConfig.GetIsLocalTime();
            return this;
        }

        public StatusBuilder SetUpdatableRemoteDrivers(ViewModels.SystemInfoViewModel systemInfo)
        {
            _logger.Info("Start to add remote drivers to updatable drivers");
            // This relies on SetServerStatus having stored Success; otherwise nothing here runs
            // and the lists stay as they were.
            if (IsConnected())
            {
                // This fetch can itself downgrade Connectness to Offline and leave an empty driver
                // list, and the update and KB checks below still run in that case.
                GetDriverDetailResponse();
                systemInfo.RefreshInformation(Content.DriverResponses);
                // This assigns new lists and discards any tasks appended earlier by the
                // repository-based setters.
                Content.UpdatableDrivers = _updateChecker.GetUpdateTask(Content.DriverResponses).ToList();
                Content.WindowsKBResponses = _updateKBChecker.GetWindowsKBDetailResponse();
                Content.UpdatableWindowsKBs = _updateKBChecker.GetUpdateTask(Content.WindowsKBResponses).ToList();
                _logger.Trace($@"Get {Content.UpdatableDrivers.Count} drivers and  KB {Content.UpdatableWindowsKBs.Count} to update.");
            }
            return this;
        }

        public StatusBuilder SetUnaccptedTargets()
        {
            _logger.Info("Start to add unaccepted local drivers to updatable drivers");
            var LocalUnacceptedUpdateTasks = _repoService
                .GetLocalUnacceptedUpdateTask<UpdatableDriver>();
            // Stored tasks the user had not accepted are appended to whatever the lists already
            // hold.
            Content.UpdatableDrivers.AddRange(LocalUnacceptedUpdateTasks);
            var LocalUnacceptedWindowsKBUpdateTasks = _repoService
                .GetLocalUnacceptedUpdateTask<UpdatableWindowsKB>();
            Content.UpdatableWindowsKBs.AddRange(LocalUnacceptedWindowsKBUpdateTasks);
            _logger.Trace($@"Get Update Drivers Success. drivers count is {Content.UpdatableDrivers.Count}");
            return this;
        }

        public StatusBuilder SetUnfinishedTargets(bool? dealWithUnfinishedOnly = null)
        {
            _logger.Info("Start to set unfinished targets.");
            if (_repoService.HasFatalErrorTask)
            {
                _logger.Trace("Found fatal error.");
                // Error codes are copied only when a fatal task exists; otherwise HappenedErrors
                // is left untouched.
                Content.HappenedErrors = _repoService.AllErrorCodes;
            }
            var LocalUnfinishedAndNotFailedUpdateTasks = _repoService
                .GetLocalUnfinishedAndNotFailedUpdateTask<UpdatableDriver>();
            var LocalErrorTargetNeedReDoUpdateTasks = _repoService
                .GetLocalErrorTargetNeedReDoUpdateTask<UpdatableDriver>();
            Content.UpdatableDrivers.AddRange(LocalUnfinishedAndNotFailedUpdateTasks);
            Content.UpdatableDrivers.AddRange(LocalErrorTargetNeedReDoUpdateTasks);
            var LocalUnfinishedAndNotFailedWindowsKBUpdateTasks = _repoService
                .GetLocalUnfinishedAndNotFailedUpdateTask<UpdatableWindowsKB>();
            var LocalErrorTargetNeedReDoWindowsKBUpdateTasks = _repoService
                .GetLocalErrorTargetNeedReDoUpdateTask<UpdatableWindowsKB>();
            Content.UpdatableWindowsKBs.AddRange(LocalUnfinishedAndNotFailedWindowsKBUpdateTasks);
            Content.UpdatableWindowsKBs.AddRange(LocalErrorTargetNeedReDoWindowsKBUpdateTasks);
            // Only unfinished-and-not-failed tasks count as unfinished. Tasks that need redoing
            // after an error are added to the lists but do not set this flag.
            bool hasUnfinished =
                LocalUnfinishedAndNotFailedUpdateTasks.Any()
                 || LocalUnfinishedAndNotFailedWindowsKBUpdateTasks.Any();
            // An explicit argument overrides the computed value: with dealWithUnfinishedOnly false
            // and two unfinished drivers, NeedCheckingUnfinishedUpdateStatus is false while
            // HasUnfinishedTasks is true.
            Content.NeedCheckingUnfinishedUpdateStatus =
                dealWithUnfinishedOnly is null ? hasUnfinished : (bool)dealWithUnfinishedOnly;
            Content.HasUnfinishedTasks = hasUnfinished;
            return this;
        }

        public StatusBuilder SetRedoScheduledTaskState(bool isBackgroundMode)
        {
            _logger.Trace($"Set Redo ScheduledTask state. IsConnected = {IsConnected()}, IsBackgroundMode = {isBackgroundMode}");
            // The redo task is requested only when the connection is not Success, the app runs in
            // background mode, and the feedback toast was not what activated it.
            if (!IsConnected() && isBackgroundMode
                && FeedbackToastActivatedHelper.WasFeedbackToastActivated is false)
            {
                _connection.SetRedoScheduledTask();
            }
            return this;
        }
        public StatusBuilder SetCheckModelSupported(ViewModels.SystemInfoViewModel systemInfo)
        {
            // The first refresh carries no driver responses. SetServerStatus is called here so
            // that Connectness is current for this check.
            systemInfo.RefreshInformation();
            SetServerStatus();
            // Unsupported models get a second refresh with the server's driver responses, and the
            // verdict is read only after that refresh. This fetch runs whatever the connection
            // status is.
            if (systemInfo.Information.IsSupported is false)
            {
                GetDriverDetailResponse();
                systemInfo.RefreshInformation(Content.DriverResponses);
            }
            Content.IsSupportedModel = systemInfo.Information.IsSupported;
            return this;
        }

        public StatusBuilder SetDownloadProgressData(DownloadProgressData downloadProgressData)
        {
            Content.DownloadProgressData = downloadProgressData;
            return this;
        }

        public StatusBuilder SetReadyToDoActionState(bool isReady)
        {
            _logger.Info("Ready To Do Action State");
            Content.IsReadyToDoUpdateAction = isReady;
            return this;
        }

        public StatusBuilder SetCheckingUnfinishedUpdateStatus(bool isNeeded)
        {
            Content.NeedCheckingUnfinishedUpdateStatus = isNeeded;
            return this;
        }

        public StatusBuilder SetIsValidDatadaseStatus(bool isValid)
        {
            Content.IsValidDatabase = isValid;
            return this;
        }

        private bool IsConnected()
        {
            // Any status other than Success, including one never set, counts as not connected.
            return Content.Connectness == ConnectionStatus.Success;
        }

        private void GetDriverDetailResponse()
        {
            try
            {
                Content.DriverResponses = _updateChecker.GetDriverDetailResponse();
            }
            catch (Exception e)
            {
                // A JSON parse failure marks a firmware parsing error and leaves DriverResponses
                // and Connectness unchanged.
                if (e is JsonException)
                {
                    Content.IsFirmwareParsingError = true;
                }
                else
                {
                    // Any other failure after a successful connection check means the server did
                    // not answer (Offline); a failure the check already found (no network, no
                    // server) is kept. The driver list is left empty, so later steps can enumerate it.
                    if (IsConnected())
                    {
                        Content.Connectness = ConnectionStatus.Offline;
                    }
                    Content.DriverResponses = new List<DriverDetailResponse>();
                    _logger.Trace($"Set connection status to {Content.Connectness}.");
                }
            }
        }
    }
}
