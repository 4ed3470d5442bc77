/*
 * Builds Windows toast notifications from four kinds of app data: device update status, generic
 * toast messages, dialog messages and download progress. Each public CreateToast overload hands
 * off to a private static builder, which uses ToastContentBuilder to assemble text, buttons and an
 * hours selection box. The builder then wraps the resulting XML in a ToastNotification whose Tag
 * and Group come from PopupToastType. The resume and update builders first remove earlier toasts
 * of their own group, and the standard builder can clear the whole history, so a new toast
 * replaces older ones. Buttons carry an "action" argument and the toast body a "status" argument,
 * both with background activation.
 */
namespace DriverCommand.Models.Notification
{
    using global::System;

    using global::DriverCommand.UI.LocalizationStrings;

    using global::Microsoft.Toolkit.Uwp.Notifications;

    using global::NLog;

    using global::Windows.UI.Notifications;

    using global::DalneLia.UI.Interface.Dialog;

    using global::DriverCommand.Core.Kernel.Enumeration;
    using global::DriverCommand.Core.Models.Notification;
    using global::DriverCommand.Core.Models.Update;
    using global::DriverCommand.Core.Models.Utilities;

    public class ToastNotificationFactory : IToastNotificationFactory
    {
        /// <summary>
        /// Static, yet assigned by the instance constructor, so each new instance replaces the
        /// logger every instance uses; the static builders do not log.
        /// </summary>
        private static ILogger _logger;

        /// <summary>
        /// Key under which the activation's user input holds the chosen selection item id, one of
        /// "1", "2", "4" or "8".
        /// </summary>
        private static readonly string _toastSelectionBoxID = "snoozeTime";

        /// <summary>
        /// Argument key on the toast body naming which PopupToastType raised it.
        /// </summary>
        private static readonly string _toastStatus = "status";

        /// <summary>
        /// Argument key on each background button naming the ToastAction to run.
        /// </summary>
        private static readonly string _toastAction = "action";

        public ToastNotificationFactory(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Delegates to CreateUpdateToast and only adds a trace entry.
        /// </summary>
        public ToastNotification CreateToast(DeviceStatusToastMessage statusToastMessage)
        {
            var toast = CreateUpdateToast(statusToastMessage);
            _logger.Trace("Create Update Toast with DeviceStatusToastMessage");
            return toast;
        }

        public ToastNotification CreateToast(ToastMessage toastMsg, ToastScenario toastScenario = ToastScenario.Default, bool withToastBodyAction = false, bool canClearToastHistory = true)
        {
            var toast = CreateStandardMessageToast(toastMsg, toastScenario, withToastBodyAction, canClearToastHistory);
            _logger.Trace($"Create {toastMsg} Toast");
            return toast;
        }

        public ToastNotification CreateToast(DialogMessage dialogMsg, bool withToastBodyAction = false, bool expiresOnReboot = false, bool canClearToastHistory = true)
        {
            ToastNotification toast;
            // Only this exact token gets the resume layout with a postpone selection box. On that
            // path expiresOnReboot, withToastBodyAction and canClearToastHistory are ignored.
            if (dialogMsg.Token == "ConfirmResumeUpdating")
            {
                toast = CreateResumeToast(dialogMsg);
                _logger.Trace("Create Resume Toast by using DialogMessage");
            }
            else
            {
                // Every other dialog is first reshaped into a ToastMessage and always uses the
                // Default scenario.
                toast = CreateStandardMessageToast(ConvertDialogMessageToToastMessage(dialogMsg, expiresOnReboot), ToastScenario.Default, withToastBodyAction, canClearToastHistory);
                _logger.Trace("Create Standard Message Toast by using DialogMessage");
            }

            return toast;
        }

        public ToastNotification CreateToast(DownloadProgressData downloadProgressData, bool isDeterminate = false, bool isPause = false, ToastScenario toastScenario = ToastScenario.Default)
        {
            return CreateProgressBarToast(downloadProgressData, isDeterminate, isPause, toastScenario);
        }

        /// <summary>
        /// Counts the non-empty button texts, from 0 to 3, and picks the ToastMessage constructor
        /// by that count, so the result is never null. Example: primary "OK", secondary empty, none
        /// "Cancel" gives a count of 2, and the constructor gets the primary and none texts.
        /// </summary>
        private static ToastMessage ConvertDialogMessageToToastMessage(DialogMessage dialogMsg, bool expiresOnReboot)
        {
            ToastMessage toastMsg = null;
            var contentButtonCount = 0;

            if (!string.IsNullOrEmpty(dialogMsg.BtnPrimaryText))
            {
                contentButtonCount++;
            }

            if (!string.IsNullOrEmpty(dialogMsg.BtnSecondaryText))
            {
                contentButtonCount++;
            }

            if (!string.IsNullOrEmpty(dialogMsg.BtnNoneText))
            {
                contentButtonCount++;
            }

            if (contentButtonCount == 0)
            {
                toastMsg = new ToastMessage(dialogMsg.TitleText, dialogMsg.ContentText1, string.Empty, expiresOnReboot);
            }
            else if (contentButtonCount == 1)
            {
                // With a count of one, BtnNoneText is passed whichever of the three texts was set.
                toastMsg = new ToastMessage(dialogMsg.TitleText, dialogMsg.ContentText1, dialogMsg.BtnNoneText, true, string.Empty, expiresOnReboot);
            }
            else if (contentButtonCount == 2)
            {
                toastMsg = new ToastMessage(dialogMsg.TitleText, dialogMsg.ContentText1, dialogMsg.BtnPrimaryText, dialogMsg.BtnNoneText, true, string.Empty, expiresOnReboot);
            }
            else if (contentButtonCount == 3)
            {
                toastMsg = new ToastMessage(dialogMsg.TitleText, dialogMsg.ContentText1, dialogMsg.BtnPrimaryText, dialogMsg.BtnSecondaryText, dialogMsg.BtnNoneText, string.Empty, expiresOnReboot);
            }

            return toastMsg;
        }

        private static ToastNotification CreateResumeToast(DialogMessage dialogMsg)
        {
            // Removing the Resume group first keeps at most one resume toast in the action center,
            // because the new toast uses the same group.
            ToastNotificationManagerCompat.History.RemoveGroup(PopupToastType.Resume.ToString());

            var content = GetToastBuilderWithoutToastBodyAction();
            content.AddArgument(_toastStatus, PopupToastType.Resume);

            try
            {
                // The selection box comes before the buttons in the builder chain, so its chosen
                // hours arrive together with whichever button's action argument the user pressed.
                content.AddToastInput(GetToastSelectionBox(Resources.PostponeUpdate))
                       .AddText(dialogMsg.TitleText)
                       .AddText(dialogMsg.ContentText1)
                       .AddButton(
                           new ToastButton()
                               .SetContent(dialogMsg.BtnPrimaryText)
                               .AddArgument(_toastAction, ToastAction.Resume)
                               .SetBackgroundActivation())
                       .AddButton(
                           new ToastButton()
                               .SetContent(dialogMsg.BtnNoneText)
                               .AddArgument(_toastAction, ToastAction.RemindLater)
                               .SetBackgroundActivation());
            }
            catch
            {
                // Any failure while building is rethrown as a plain Exception carrying only this
                // message, with no inner exception.
                throw new Exception("CreateResumeToast error.");
            }

            // Tag and Group match the name passed to RemoveGroup above; that match is what lets
            // the next call clear this toast.
            return new ToastNotification(content.GetXml())
            {
                Tag = PopupToastType.Resume.ToString(),
                Group = PopupToastType.Resume.ToString()
            };
        }

        private static ToastNotification CreateUpdateToast(DeviceStatusToastMessage deviceStatusToastMessage)
        {
            // Same replace-by-group rule as the resume toast, for the Update group.
            ToastNotificationManagerCompat.History.RemoveGroup(PopupToastType.Update.ToString());

            var content = GetToastBuilderWithoutToastBodyAction();
            content.AddArgument(_toastStatus, PopupToastType.Update);

            // Any failure inside this block is reported with the current SettingsCTA value.
            try
            {
                // Only NotifyOnly and AutoUpdate add text or buttons; any other setting yields a
                // toast with only the status argument and protocol activation.
                if (deviceStatusToastMessage.SettingsCTA == UpdateBehavior.NotifyOnly)
                {
                    content.AddToastInput(GetToastSelectionBox(Resources.PostponeUpdate))
                           .AddText(Resources.BriveriaDriverCommandNotification)
                           .AddText(Resources.OpenAppToUpdate)
                           .AddButton(
                               new ToastButton()
                                   .SetContent(Resources.ToastUpdateNow)
                                   .AddArgument(_toastAction, ToastAction.Update)
                                   .SetBackgroundActivation())
                           .AddButton(
                               new ToastButton()
                                   .SetContent(Resources.ToastRemindMeInNHrs)
                                   .AddArgument(_toastAction, ToastAction.RemindLater)
                                   .SetBackgroundActivation());
                }
                else if (deviceStatusToastMessage.SettingsCTA == UpdateBehavior.AutoUpdate)
                {
                    // AutoUpdate uses a different selection-box title and a Download action rather
                    // than Update.
                    var snoozeSelectionBox = GetToastSelectionBox(Resources.ToastPostponeUpdateNHrs);
                    content.AddToastInput(snoozeSelectionBox);

                    var sizeInMB = deviceStatusToastMessage.DriverSize;
                    var count = deviceStatusToastMessage.DriverCount;
                    // DriverCount fills placeholder {0} and DriverSize fills {1} of the localized
                    // format. A newline then puts the reboot notice on its own line of the same
                    // text element.
                    var counterToastContentText = string.Format(Resources.ToastYouNAvailableItems, count, sizeInMB) + "\n" + Resources.ToastRebootWillBeRequired;
                    content.AddText(Resources.BriveriaDriverCommandNotification)
                           .AddText(counterToastContentText)
                           .AddButton(
                               new ToastButton()
                                   .SetContent(Resources.UpdateNow)
                                   .AddArgument(_toastAction, ToastAction.Download)
                                   .SetBackgroundActivation())
                           .AddButton(
                               new ToastButton()
                                   .SetContent(Resources.ToastRemindMeLater)
                                   .AddArgument(_toastAction, ToastAction.RemindLater)
                                   .SetBackgroundActivation());
                }
            }
            catch
            {
                throw new Exception($"Other CTA status : {deviceStatusToastMessage.SettingsCTA}");
            }

            return new ToastNotification(content.GetXml())
            {
                Tag = PopupToastType.Update.ToString(),
                Group = PopupToastType.Update.ToString()
            };
        }

        private static ToastSelectionBox GetToastSelectionBox(string title)
        {
            // The item ids equal their hour counts, and "1" is preselected, so an untouched box
            // reports one hour.
            return new ToastSelectionBox(_toastSelectionBoxID)
            {
                DefaultSelectionBoxItemId = "1",
                Title = title,
                Items =
                {
                    new ToastSelectionBoxItem("1", $"1 {Resources.Hour}"),
                    new ToastSelectionBoxItem("2", $"2 {Resources.Hours}"),
                    new ToastSelectionBoxItem("4", $"4 {Resources.Hours}"),
                    new ToastSelectionBoxItem("8", $"8 {Resources.Hours}")
                }
            };
        }

        /// <summary>
        /// Builds a download progress toast whose bar fields are bound by name to entries in
        /// toast.Data. Those entries can later change through a data update without rebuilding the
        /// XML.
        /// </summary>
        private static ToastNotification CreateProgressBarToast(DownloadProgressData downloadProgressData, bool isDeterminate = false, bool isPause = false, ToastScenario toastScenario = ToastScenario.Default)
        {
            var content = GetToastBuilderWithoutToastBodyAction();
            content.SetToastScenario(toastScenario)
                   .AddText(Resources.ToastDownloadingContent);

            var progressBar = new AdaptiveProgressBar();
            // These binding names must match the Data.Values keys set below, or the fields show
            // empty.
            progressBar.Title = new BindableString("progressTitle");
            progressBar.Status = new BindableString("progressStatus");
            progressBar.ValueStringOverride = new BindableString("progressValueString");

            // An indeterminate bar shows only the moving animation; progressValue is then never
            // set.
            if (!isDeterminate)
            {
                progressBar.Value = AdaptiveProgressBarValue.Indeterminate;
            }
            else
            {
                progressBar.Value = new BindableProgressBarValue("progressValue");
            }

            content.AddVisualChild(progressBar);

            var toast = new ToastNotification(content.GetXml());
            toast.Data = new NotificationData();

            // Only the title text differs between a running and a paused download.
            if (!isPause)
            {
                toast.Data.Values["progressTitle"] = Resources.ToastDownloadingTitle;
            }
            else
            {
                toast.Data.Values["progressTitle"] = Resources.DialogUpdatePausedTitle;
            }

            if (isDeterminate)
            {
                // Progress is 1 minus the remaining share of the total, and zero remaining is
                // taken as complete (1). Example: 0 remaining gives 1 without reading
                // TotalFileSize.
                var fileSizeProgress = (downloadProgressData.FileSizeRemaining == 0) ? 1d : (1d - downloadProgressData.FileSizeRemaining / downloadProgressData.TotalFileSize);
                // InvariantCulture keeps a dot as the decimal mark, as in "0.75", whatever the
                // user's locale.
                toast.Data.Values["progressValue"] = fileSizeProgress.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
            }

            // The single-letter units s, m and h in the readable time are then swapped for
            // localized words.
            var format = $"{ReadableStringFormatter.FormatReadableTimeString(downloadProgressData.RemainingDownloadingTime):0}";
            format = format.Replace("s", Resources.ToastSecond);
            format = format.Replace("m", Resources.ToastMinute);
            format = format.Replace("h", Resources.ToastHour);

            // ToastLeft is used as a format whose {0} gets the remaining time. The appended ",
            // {1}/" plus the per-second word then adds the readable speed, giving for example the
            // left-time text followed by ", 2 MB/" and the word for second.
            var status = string.Format(Resources.ToastLeft + ", {1}/" + Resources.ToastSecond, format, ReadableStringFormatter.FormatReadableFileSizeString(downloadProgressData.DownloadingSpeed));
            toast.Data.Values["progressStatus"] = status;
            toast.Data.Values["progressValueString"] = string.Format(Resources.ToastLeft, ReadableStringFormatter.FormatReadableFileSizeString(downloadProgressData.FileSizeRemaining));
            // Data updates apply only when their SequenceNumber is higher than the current one, so
            // later updates must start above 1.
            toast.Data.SequenceNumber = 1;
            // Tag and Group identify this toast for later data updates or removal.
            toast.Tag = PopupToastType.ShowPorgressBar.ToString();
            toast.Group = PopupToastType.ShowPorgressBar.ToString();

            return toast;
        }

        /// <summary>
        /// Builds a toast from a ToastMessage: title and content text, an optional status argument,
        /// up to two background buttons and an optional dismiss button.
        /// </summary>
        private static ToastNotification CreateStandardMessageToast(ToastMessage toastMsg, ToastScenario toastScenario = ToastScenario.Default, bool withToastBodyAction = false, bool canClearToastHistory = true)
        {
            if (canClearToastHistory)
            {
                // Clears every toast of the app, not only the StandardMessage group; pass false to
                // keep earlier toasts.
                ToastNotificationManagerCompat.History.Clear();
            }

            var status = toastMsg.ToastArgument;

            // With a body action the builder keeps its default activation. Without one it is
            // replaced by a builder set to protocol activation with an empty argument string.
            var content = new ToastContentBuilder();
            if (!withToastBodyAction)
            {
                content = GetToastBuilderWithoutToastBodyAction();
            }

            content.AddText(toastMsg.TitleText)
                   .AddText(toastMsg.ContentText)
                   .SetToastScenario(toastScenario);

            // The status argument is added only when ToastArgument is non-empty, so the body then
            // carries no status key.
            if (!string.IsNullOrEmpty(status))
            {
                content.AddArgument(_toastStatus, status);
            }

            if (!string.IsNullOrEmpty(toastMsg.BtnPrimaryText))
            {
                content.AddButton(
                    new ToastButton()
                        .SetContent(toastMsg.BtnPrimaryText)
                        .AddArgument(_toastAction, toastMsg.ToastActionPrimary)
                        .SetBackgroundActivation());
            }

            if (!string.IsNullOrEmpty(toastMsg.BtnSecondaryText))
            {
                content.AddButton(
                    new ToastButton()
                        .SetContent(toastMsg.BtnSecondaryText)
                        .AddArgument(_toastAction, toastMsg.ToastActionSecondary)
                        .SetBackgroundActivation());
            }

            if (!string.IsNullOrEmpty(toastMsg.BtnNoneText))
            {
                // A system dismiss button closes the toast without activating the app, so it has
                // no action argument.
                content.AddButton(new ToastButtonDismiss(toastMsg.BtnNoneText));
            }

            return new ToastNotification(content.GetXml())
            {
                Tag = PopupToastType.StandardMessage.ToString(),
                Group = PopupToastType.StandardMessage.ToString(),
                ExpiresOnReboot = toastMsg.ToastExpiresOnReboot,
            };
        }

        /// <summary>
        /// Used by every builder except a standard toast with a body action.
        /// </summary>
        private static ToastContentBuilder GetToastBuilderWithoutToastBodyAction()
        {
            var content = new ToastContentBuilder();
            // Must run before any AddArgument call: it sets Protocol activation with an empty
            // launch string, and the status argument is added afterwards.
            content.AddToastActivationInfo(string.Empty, ToastActivationType.Protocol);
            return content;
        }
    }
}
