/*
 * Builds the ToastMessage objects the app shows as toasts, pairing localized titles, bodies and
 * button texts with the action names that button presses report. Each text comes from a private
 * property read from Resources on every call, so the result follows the resource culture in effect
 * when the method runs. Reboot and feedback messages set explicit primary or secondary actions,
 * and the error message lists the error codes and picks a description.
 */
namespace DriverCommand.Models.Notification
{
    using System.Collections.Generic;
    using System.Linq;

    using global::DriverCommand.UI.Converters;
    using global::DriverCommand.UI.LocalizationStrings;

    using global::DalneLia.CCSystem.Extensions;

    using global::DriverCommand.Core.Kernel.Enumeration;
    using global::DriverCommand.Core.Models.Notification;

    public class ToastTitleAndContent : IToastTitleAndContent
    {
        private string GetToastSelfUpdateTitle => Resources.ToastInstalling;

        private string GetToastSelfUpdateContent => Resources.ToastRestartAndInstall;

        private string GetToastFeedbackTitle => Resources.ToastFeedbackTitle;

        private string GetToastFeedbackContent => Resources.ToastFeedbackContent;

        private string GetToastFeedbackBtnPrimary => Resources.ToastGoToFeedback;

        private string GetToastRebootTitle => Resources.BriveriaDriverCommandNotification;

        /// <summary>
        /// The reboot body joins two resource texts with a newline.
        /// </summary>
        private string GetToasRebootContent => Resources.ToastIsNearlyUpToDateAndWillReboot + "\n" + Resources.ToastDoYouWantToDeleteInstallFiles;

        private string GetToastRebootBtnPrimary => Resources.DialogRestartNow;

        private string GetToastRebootBtnSecondary => Resources.DialogRestartLater;

        private string GetToastNoneText => Resources.Close;

        private string GetToastInstallingDriverTitle => Resources.ToastInstalling;

        private string GetToastInstallingDriverContent => Resources.ToastInstallingContent;

        private string GetToastUnfinishedContent => Resources.DialogResumeTitle;

        private string GetToastInstallingGraphicsDriverTitle => Resources.GraphicDriverUpdateWarningTitle;

        private string GetToastInstallingGraphicsDriverContent => Resources.GraphicDriverUpdateWarningContent;

        public ToastMessage GetToastFeedbackText()
        {
            // The primary button carries the Feedback action and the none button uses the shared
            // Close text.
            return new ToastMessage(GetToastFeedbackTitle, GetToastFeedbackContent, GetToastFeedbackBtnPrimary, GetToastNoneText, true, SubdividingToastType.Feedback.ToString(), false)
            {
                ToastActionPrimary = ToastAction.Feedback.ToString()
            };
        }

        public ToastMessage GetToastSelfUpdateText()
        {
            return new ToastMessage(GetToastSelfUpdateTitle, GetToastSelfUpdateContent, string.Empty, false);
        }

        public ToastMessage GetToastRebootText()
        {
            // Primary and secondary buttons both reboot; the primary action is RebootAfterClear
            // and the secondary is RebootDirectly.
            return new ToastMessage(GetToastRebootTitle, GetToasRebootContent, GetToastRebootBtnPrimary, GetToastRebootBtnSecondary, false, SubdividingToastType.Reboot.ToString(), true)
            {
                ToastActionPrimary = ToastAction.RebootAfterClear.ToString(),
                ToastActionSecondary = ToastAction.RebootDirectly.ToString()
            };
        }

        public ToastMessage GetToastInstallingText()
        {
            return new ToastMessage(GetToastInstallingDriverTitle, GetToastInstallingDriverContent, string.Empty, false);
        }

        public ToastMessage GetToastErrorText(List<UpdateErrorCode> happenedErrors)
        {
            // Each error code is written as hex with the argument 8 and joined with "、".
            var errorCodes = happenedErrors.Select(errorCode => errorCode.EnumToHexString(8)).ToList();

            string errorDescription;
            // More than one error gets the generic multiple-error text. Exactly one, or an empty
            // list, goes to the converter; an empty list passes the enum's default value from
            // FirstOrDefault.
            if (happenedErrors.Count > 1)
            {
                errorDescription = Resources.MultipleErrorTitle;
            }
            else
            {
                errorDescription = DeviceStatusToViewConverter.GetDisplayStringFromUpdateErrorCode(happenedErrors.FirstOrDefault());
            }

            // The single button is a literal "OK" mapped to the CloseApp action.
            return new ToastMessage(Resources.ErrorOccurred, Resources.ErrorCode + ": " + string.Join("、", errorCodes) + "\n" + Resources.ErrorDescription + ": " + errorDescription, "OK", false, string.Empty, false)
            {
                ToastActionPrimary = ToastAction.CloseApp.ToString()
            };
        }

        public ToastMessage GetToastUnfinishedHintText()
        {
            return new ToastMessage(Resources.BriveriaDriverCommandNotification, GetToastUnfinishedContent, string.Empty, false);
        }

        public ToastMessage GetToastInstallingGraphicsDriver()
        {
            return new ToastMessage(GetToastInstallingGraphicsDriverTitle, GetToastInstallingGraphicsDriverContent, string.Empty, true);
        }
    }
}
