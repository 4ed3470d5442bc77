namespace IxmeNix.Kernel
{
    /// <summary>
    /// The work the app asks of the service through IServiceInvoker. Numbering starts at 1, so 0
    /// (what EnumToServiceTypeHelper gives for a frequency without a scheduled check) names none
    /// of them.
    /// </summary>
    public enum ServiceType
    {
        BIOSLauncher = 1,
        OTAProcessLauncher,
        SelfUpdate,
        KeyDelete,
        PackageUpdateCCDSeriveCheck,
        RunRssVersionCheckEveryTwoHours,
        RunRssVersionCheckEveryDay,
        RunRssVersionCheckEveryWeek,
        INF_DeviceList,
        INF_DeviceProblem,
        UPDATE_REPOADB,

        /// <summary>
        /// The app's other service calls (IConnection); each names the service command that does
        /// the work.
        /// </summary>
        INF_DriverList,
        GetWindowsKBDetail,
        DownloadWindowsKB,
        InstallWindowsKB,
        GetRemainingTime,
        DeleteDriver,
        RunOnceRestart,
        UnzipOfflineDriver,
        SetResumeUpdateScheduledTask,
        RemoveResumeUpdateScheduledTask,
        SetReCheckUnfinishedScheduledTask,
        SetRedoScheduledTask
    }
}
