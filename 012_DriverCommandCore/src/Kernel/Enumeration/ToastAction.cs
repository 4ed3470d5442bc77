namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    /// Pass the enum value to SystemRepository's DoneOnToastMessage method
    /// User's action done on Toast messsage
    /// </summary>
    public enum ToastAction
    {
        /// <summary>
        /// The values are explicit. RemindLater and RemindLaterKeepProcess are separate actions.
        /// </summary>
        AutoUpdate = 0,
        NotifyOnly = 1,
        RemindLater = 2,
        RebootDirectly = 3,
        RebootAfterClear = 4,
        Feedback = 5,
        Cancel = 6,
        VisualizeAutoBackgroundModeWhenErrorOccured = 7,
        Resume = 8,
        RemindLaterKeepProcess = 9,
        Unknow = 10,
        VisualizeApp = 11,
        PAUSE = 12,
        Update = 13,
        RETRY = 14,
        Download = 15,
        ManuallyResume = 16,
        CloseApp = 17
    }
}
