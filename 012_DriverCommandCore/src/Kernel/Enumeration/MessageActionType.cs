/*
 * Names the actions passed in app messages, such as showing the window, opening update or resume
 * dialogs, rebooting, moving focus and toggling download tab parts. VisualizeApp is zero, so an
 * unset action means showing the app.
 */
namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum MessageActionType
    {
        VisualizeApp = 0,
        PopUpManualUpdateDlg = 1,
        PopUpResumeConfirmDlg = 2,
        AutoUpdate = 3,
        WindowFlashing = 4,
        IsFirstAppOpen = 5,
        AutoDealingUnfinished = 6,
        RequestReboot = 7,
        SetFocus = 8,
        StopCountdown = 9,
        Resume = 10,
        PopUpTutorialDialog = 11,
        ListViewFocusAcquired = 12,
        FocusToResetScaleButton = 13,
        APP_REDIRECT_TO_NEW_WINDOW_ONLY_FES = 14,
        RemoveAdd = 15,
        DownloadTab_ConfigVisibility = 16,
        SendFocusToHeading = 17,
        DriverUpdateCarouselAppear = 18
    }
}
