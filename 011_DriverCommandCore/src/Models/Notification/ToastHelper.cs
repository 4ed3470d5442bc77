/*
 * Shows the feedback toast either once per user, gated by a registry flag, or on every call after
 * the first update process. Both paths take the text from IToastTitleAndContent, build a
 * notification through the factory with the default scenario, and hand it to the toast manager.
 * The first-launch path then writes the flag back so later launches skip the toast.
 */
namespace DriverCommand.Core.Models.Notification
{
    using System;
    using System.Net.Http;
    using DalneLia.Registry;
    using DalneLia.TrayIcon;
    using IxmeNix.Kernel;
    using DriverCommand.Core.Kernel.Enumeration;
    using DriverCommand.Core.Kernel.Parameter;
    using DriverCommand.Core.Kernel.Registry;
    using DriverCommand.Core.Models.Update;
    using DriverCommand.Core.Models.Utilities;
    using Microsoft.Toolkit.Uwp.Notifications;
    using Newtonsoft.Json;
    using NLog;

    public static class ToastHelper
    {
        private static ILogger _logger = LogManager.GetCurrentClassLogger();

        public static void ShowFeedbackToastWhenFirstOpen(
            IToastManager toastManager,
            IToastNotificationFactory toastNotificationFactory,
            IToastTitleAndContent toastTitleAndContent)
        {
            var regKey = PathParameter.RegKeyWithFirstTimeOpen;
            var currReg = new CurrentUserRegistry();
            // The flag is read from the current-user registry, and the toast is shown whenever the
            // stored value converts to false.
            var currValue = Convert.ToBoolean(DriverCommandRegistry.GetValue(currReg, regKey, ""));

            if(currValue == false)
            {
                _logger.Trace($"APP is first launch, so it will popup the feedback toast.");

                var message = CreateFeedbackToast(toastTitleAndContent);
                var toastNotification = toastNotificationFactory.CreateToast(message, ToastScenario.Default, false, true);
                // The flag is written only after Show returns, so if building or showing the toast
                // throws, the flag stays unset and the toast is tried again on the next launch.
                toastManager.Show(toastNotification, false);

                //update reg
                DriverCommandRegistry.SetValue(currReg, regKey, true, "");
            }
            else
            {
                _logger.Trace($"APP launch > 1 times, so it will not popup the feedback toast.");
            }
        }

        /// <summary>
        /// There is no registry check here: each call shows the toast, so the caller decides when
        /// the first update process has completed.
        /// </summary>
        public static void ShowFeedbackToastWhenCompleteFirstUpdatePorcess(
            IToastManager toastManager,
            IToastNotificationFactory toastNotificationFactory,
            IToastTitleAndContent toastTitleAndContent)
        {
            _logger.Trace("Notify the user to give feedback.");
            var message = CreateFeedbackToast(toastTitleAndContent);
            var toastNotification = toastNotificationFactory.CreateToast(message, ToastScenario.Default, false, true);
            toastManager.Show(toastNotification, false);
        }

        private static ToastMessage CreateFeedbackToast(IToastTitleAndContent toastTitleAndContent)
        {
            return toastTitleAndContent.GetToastFeedbackText();
        }
    }
}
