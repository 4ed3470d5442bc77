/*
 * Collects everything known about a device's pending updates, meaning driver and Windows KB lists,
 * the server responses behind them, a recorded error list and a set of health and connection
 * flags, so it can be shown to the user. From these it derives the combined target list, their
 * count and total size, a single warning and an update call-to-action. The derived members are
 * recomputed on every read and are never cached. The warning and the call-to-action each test
 * conditions in a fixed order and return the first that matches, so the order of their checks sets
 * which state wins.
 */
using DalneLia.CCSystem.Extensions;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.UpdateComponents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using static DalneLia.CCSystem.Validator.GenericArgumentValidator<DriverCommand.Core.Kernel.Enumeration.DeviceCTA>;

namespace DriverCommand.Core.Models
{
    /// <summary>
    /// to view
    /// </summary>
    public class DeviceStatus
    {
        public List<UpdatableDriver> UpdatableDrivers { get; set; } = new();

        public IList<DriverDetailResponse> DriverResponses { get; set; } = new List<DriverDetailResponse>();

        /// <summary>
        /// Builds a new list on every get, KB targets first and then driver targets. Adding to or
        /// removing from the returned list does not change the two source lists.
        /// </summary>
        public List<UpdatableTarget> AllUpdatableTargets
        {
            get
            {
                var targets = new List<UpdatableTarget>();
                targets.AddRange(UpdatableWindowsKBs.GetTargets());
                targets.AddRange(UpdatableDrivers.GetTargets());
                return targets;
            }
        }

        public List<UpdatableWindowsKB> UpdatableWindowsKBs { get; set; } = new List<UpdatableWindowsKB>();
        public IList<KBDetailResponse> WindowsKBResponses { get; set; } = new List<KBDetailResponse>();
        public List<UpdateErrorCode> HappenedErrors { get; set; } = new();

        /// <summary>
        /// Sums FileSize over every target, converts it with BytesToMegabytes and rounds to two
        /// decimals, so a converted total of 12.3456 is shown as 12.35. It calls
        /// AllUpdatableTargets, so each read rebuilds the list.
        /// </summary>
        public double UpdatableTargetsTotalSize
            => Math.Round(AllUpdatableTargets.Sum(x => x.FileSize).BytesToMegabytes(), 2);

        /// <summary>
        /// Rebuilds the combined list just to count it, so it includes KBs as well as drivers.
        /// </summary>
        public int UpdatableTargetCount => AllUpdatableTargets.Count;

        public AutomaticCheckFrequency UpdateCheckFrequency { get; set; }

        public bool IsReadyToDoUpdateAction { get; set; }

        public bool NeedCheckingUnfinishedUpdateStatus { get; set; }

        public bool HasUnfinishedTasks { get; set; }

        public bool IsSupportedModel { get; set; }

        public bool IsLocalServiceWorkCorrectly { get; set; }

        public ConnectionStatus Connectness { get; set; }

        public bool InsufficientHardDriveSpaceBeforeDownload { get; set; }

        public bool IsValidDatabase { get; set; }

        public bool IsLocalTime { get; set; }

        public bool IsNeedToRestart { get; set; }

        public bool IsFirmwareParsingError { get; set; }

        public bool IsUpdatingGraphicsDriver { get; set; }

        /// <summary>Set by the target manager while drivers or KBs download or install.</summary>
        public bool IsUpdating { get; set; }

        /// <summary>
        /// The first matching check wins. For example, an invalid database together with no network
        /// reports InvalidDatabase, and an offline unsupported model reports InvalidServer, because
        /// the model check comes after the server checks. AllRight is returned only when no check
        /// matches.
        /// </summary>
        public WarningCTA Warning
        {
            get
            {
                if (IsValidDatabase == false)
                    return WarningCTA.InvalidDatabase;
                if (IsLocalServiceWorkCorrectly == false)
                    return WarningCTA.InvalidLocalService;
                if (InsufficientHardDriveSpaceBeforeDownload == true)
                    return WarningCTA.InsufficientDriveSpaceBeforeDownload;
                if (IsFirmwareParsingError == true)
                    return WarningCTA.InvalidFirmwareFormat;
                if (HappenedErrors.Any())
                    return WarningCTA.UpdateError;
                if (Connectness == ConnectionStatus.CannotConnectNetwork)
                    return WarningCTA.NoInternet;
                if (Connectness == ConnectionStatus.CannotConnectServer || Connectness == ConnectionStatus.Offline)
                    return WarningCTA.InvalidServer;
                if (IsSupportedModel == false)
                    return WarningCTA.DeviceModelUnsupported;
                if (Connectness == ConnectionStatus.CannotResolveServerAddress)
                    return WarningCTA.ResolveServerAddressFail;
                if (Connectness == ConnectionStatus.ConnectSelfServerTimeout)
                    return WarningCTA.ConnectSelfServerTimeout;
                if (IsNeedToRestart == true)
                    return WarningCTA.NeedToRestart;
                return WarningCTA.AllRight;
            }
        }

        public UpdateBehavior SettingsCTA { get; set; }

        /// <summary>
        /// Updating outranks everything, then a pending recovery check; in automatic mode only
        /// drivers, not KBs, decide UpdateAvailable.
        /// </summary>
        public DeviceCTA UpdateCTA
        {
            get
            {
                if (IsUpdating)
                    return DeviceCTA.Updating;
                if (NeedCheckingUnfinishedUpdateStatus)
                    return DeviceCTA.RecoverCheck;
                // In automatic mode, PleaseWait is shown until IsReadyToDoUpdateAction is set.
                if (UpdateCheckFrequency == AutomaticCheckFrequency.Automatically)
                {
                    if (IsReadyToDoUpdateAction)
                        return UpdatableDrivers.Count > 0 ? DeviceCTA.UpdateAvailable : DeviceCTA.UpToDate;
                    return DeviceCTA.PleaseWait;
                }

                // Outside automatic mode, a device with drivers takes its call-to-action from
                // SettingsCTA. The name of that value is mapped onto the DeviceCTA member with the
                // same name, and default(DeviceCTA) is the fallback. With no drivers it is
                // UpToDate, even if KBs are pending.
                return UpdatableDrivers.Count > 0
                    ? CastToEnumWithDefault(SettingsCTA.ToString(), default(DeviceCTA), true)
                    : DeviceCTA.UpToDate;
            }
        }

        public DownloadProgressData DownloadProgressData { get; set; }

        public AppBehavior AppBehavior { get; set; }
    }
}
