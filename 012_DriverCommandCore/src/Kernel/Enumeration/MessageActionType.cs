namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum MessageActionType
    {
        /// <summary>
        /// The values are explicit, so new actions go at the end.
        /// </summary>
        VisualizeApp = 0,
        PopUpManualUpdateDlg = 1,
        PopUpResumeConfirmDlg = 2,
        AutoUpdate = 3,
        WindowFlashing = 4,
        IsFirstAppOpen = 5,
        AutoDealingUnfinished = 6,
        RequestReboot = 7,
        SetFocus = 8
    }
}
