namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    ///     Driver CTA
    /// </summary>
    public enum DeviceCTA
    {
        /// <summary>
        /// The trailing comments say which user or app action sets each value.
        /// </summary>
        Empty                  = 0, //Default
        AutoUpdate             = 1, //Auto update or show "pop up" window for user when check completed.
        AutoUpdateUnfinished   = 2, //Auto update or show "pop up" window for user when ready to resume update.
        ManualUpdate           = 3, //When click the "Check" or "Update" button in the app homepage or "Message Center" window.
        ManualCheck            = 4, //When click the "Check" button in the system tray menu.
        NotifyOnly             = 5, //when click the "Only Notify" button is "Message Center" window.
        AllNew                 = 6, //when new app is added into db
        AUTO_PAUSE             = 7,
        AUTO_MANUAL            = 8,
        Updating               = 9,
        PAUSING                = 10,
        Downloading            = 11,
        Install                = 12,
        Update                 = 13,
        Reinstall              = 14,
        ErrorUpdate            = 15,
        FailedUpdate           = 16,
        Cancel                 = 17,
        NeedRestart            = 18,
        UpToDate               = 19,
        UpdateAvailable        = 20,
        RecoverCheck           = 21,
        PleaseWait             = 22,
        PopUpManualUpdateDlg   = 23,
        RetryUpdate            = 24,
        ChecklistDone          = 25
    }
}
