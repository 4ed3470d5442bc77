/*
 * Names the dialogs the app can show, from reboot and cancel prompts to space, service and
 * feedback errors.
 */
namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum DialogMessageType
    {
        RebootAfterDriverInstalled                    = 0,
        CancelUpdateAndReboot                         = 1,
        CancelUpdateAndSelectWhenToContinue           = 2,
        CloseDueToServiceNotWorking                   = 3,
        InsufficientDriveSpace                        = 4,
        Unexpected                                    = 5,
        /// <summary>
        /// Default is 6 rather than 0, so an unset field holds RebootAfterDriverInstalled, not
        /// Default.
        /// </summary>
        Default 				                      = 6,
        LoadInvalidITSetting                          = 7,
        LoadITSettingSuccessfully                     = 8,
        FailedToSendUserFeedbackToServer              = 9,
        FeedbackTooManyRequestsError                  = 10,
        ConfirmUpdateNewDriver                        = 11,
        ManualUpdateOrCancel                          = 12,
        ConfirmResumeUpdating                         = 13,
        ItWillTakeSomeTimeToDeleteInstallFiles        = 14,
        /// <summary>
        /// CloseNoButtonDialog and ShowNoButtonDialog are a pair: the close value dismisses what
        /// the show value opened.
        /// </summary>
        CloseNoButtonDialog                           = 15,
        ShowNoButtonDialog                            = 16
    }
}
