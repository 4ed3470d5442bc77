using CommunityToolkit.Mvvm.Messaging;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.UI.LocalizationStrings;
using WindowsAppUILibrary.Dialog;

namespace DriverCommand.Models
{
    /// <summary>
    /// The app's preset dialogs, sent to MainWindow through the messenger. Each message carries its
    /// type name as Token: MainWindow picks the dialog class by it (ComboBoxDialog for the pause and
    /// resume prompts, LoadingDialog while install files are deleted, GeneralDialog otherwise) and
    /// the toast factory turns ConfirmResumeUpdating into the resume toast.
    /// </summary>
    public class DriverCommandMessengerDialogService<T> : MessengerDialogService<T>
    {
        public DriverCommandMessengerDialogService(IMessenger messenger) : base(messenger)
        {
        }

        public override DialogMessage CreateDialogMessage(T dlgMsgType)
        {
            var type = (DialogMessageType)(object)dlgMsgType;
            // Primary is the button that acts (restart, pause, update, resume); None declines.
            DialogMessage message = type switch
            {
                DialogMessageType.RebootAfterDriverInstalled => new DialogMessage(Resources.DialogRebootAfterDriverInstalledTitle, Resources.DialogRebootAfterDriverInstalledContent, Resources.DialogRestartNow, Resources.DialogRestartLater),
                DialogMessageType.CancelUpdateAndReboot => new DialogMessage(Resources.DialogAreYouSureToPauseUpdate, Resources.DialogPressOkToPause, Resources.DialogPauseUpdating, Resources.DialogContinueUpdating),
                DialogMessageType.CancelUpdateAndSelectWhenToContinue => new DialogMessage(Resources.DialogAreYouSureToPauseUpdate, Resources.DialogPressOkToPauseWhenNoUpdatedDriver, Resources.DialogPauseUpdating, Resources.DialogContinueUpdating),
                DialogMessageType.ConfirmResumeUpdating => new DialogMessage(Resources.DialogUpdatePausedTitle, Resources.DialogUpdatePausedContent, Resources.Resume, Resources.PostponeUpdate),
                DialogMessageType.ConfirmUpdateNewDriver => new DialogMessage(Resources.CtaYouHaveNewUpdates, Resources.DialogPressUpdateKeepToDate, Resources.UpdateNow, Resources.Cancel),
                DialogMessageType.ItWillTakeSomeTimeToDeleteInstallFiles => new DialogMessage(Resources.Rebooting, Resources.TakeSomeTimeToReboot, null),
                DialogMessageType.InsufficientDriveSpace => new DialogMessage(Resources.ErrorOccurred, Resources.SpaceIsNotEnough, Resources.Ok),
                DialogMessageType.LoadInvalidITSetting => new DialogMessage(Resources.ImportedInvalidITSettingTitle, Resources.ImportedInvalidITSettingContent, Resources.Ok),
                DialogMessageType.LoadITSettingSuccessfully => new DialogMessage(Resources.ImportedValidITSettingTitle, Resources.ImportedValidITSettingContent, Resources.Ok),
                DialogMessageType.FailedToSendUserFeedbackToServer => new DialogMessage(Resources.SendNPSFailedTitle, Resources.SendNPSFailedContent, Resources.Ok),
                DialogMessageType.FeedbackTooManyRequestsError => new DialogMessage(Resources.SendNPSFailedTooManyRequestsTitle, Resources.SendNPSFailedTooManyRequestsContent, Resources.Ok),
                _ => new DialogMessage(Resources.ErrorOccurred, Resources.UnexpectedError, Resources.Ok)
            };
            message.Token = type.ToString();
            return message;
        }
    }
}
