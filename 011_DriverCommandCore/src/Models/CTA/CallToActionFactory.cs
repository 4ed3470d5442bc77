/*
 * Picks the IAction to run for a status view model's current state. GenerateAction checks the
 * warning first, and a matching warning yields a CheckUpdateAction bound to a StatusViewModel
 * method. Only when no warning matched does it look at UpdateCTA: in foreground mode through a
 * switch, and in background mode only for ChecklistDone. GenerateToastAction maps UpdateCTA alone
 * to the action for a toast. Both methods return null when nothing matches, so callers must handle
 * a null action.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using NLog;

namespace DriverCommand.Core.Models.CTA
{
    public static class CallToActionFactory
    {
        private static ILogger _logger = LogManager.GetCurrentClassLogger();

        public static IAction GenerateAction(StatusViewModel statusVM, IMessenger messenger)
        {
            IAction action = null;

            switch (statusVM.Status.Warning)
            {
                case WarningCTA.Warning_CheckInternetState:
                case WarningCTA.Warning_CheckServerState:
                case WarningCTA.Warning_RetryDownload:
                case WarningCTA.Warning_CheckWindowsBITSService:
                    action = new CheckUpdateAction(() => statusVM.UpdateStatus(false));
                    break;
                case WarningCTA.Warning_RetryMount:
                case WarningCTA.Warning_RetryInstall:
                    action = new CheckUpdateAction(() => statusVM.CleanErrorsAndUpdateStatus());
                    break;
                case WarningCTA.Warning_InvalidSeverConnection:
                    action = new CheckUpdateAction(() => statusVM.CallRestartAction());
                    break;
            }

            // Warnings win. The device CTA is read only when no warning matched and the app is not
            // in background mode.
            if (action is null && !statusVM.IsBackgroundMode)
            {
                switch (statusVM.Status.UpdateCTA)
                {
                    case DeviceCTA.ManualUpdate:
                    case DeviceCTA.PopUpManualUpdateDlg:
                        _logger.Info($"statusVM.IsOfflineProcess is {statusVM.IsOfflineProcess}. If true will trigger DeviceCTA.AutoUpdate action.");
                        action = statusVM.IsOfflineProcess ? new AutoUpdate(messenger) : new PopUpManualUpdateDlg(messenger);
                        // The offline flag is used once and then cleared. If IsOfflineProcess is
                        // true, the first ManualUpdate call gives AutoUpdate and sets the flag to
                        // false, so a second call gives PopUpManualUpdateDlg unless the flag is
                        // set again.
                        statusVM.IsOfflineProcess = false;
                        break;
                    case DeviceCTA.RetryUpdate:
                        // RetryUpdate passes true to UpdateStatus, while the connection and
                        // download warnings above pass false.
                        action = new CheckUpdateAction(() => statusVM.UpdateStatus(true));
                        break;
                    case DeviceCTA.AutoUpdate:
                        action = new AutoUpdate(messenger);
                        break;
                }
            }

            // In background mode only ChecklistDone leads to an action. Every other state there
            // returns null.
            if (action is null && statusVM.IsBackgroundMode && statusVM.Status.UpdateCTA == DeviceCTA.ChecklistDone)
            {
                action = new AutoUpdate(messenger);
            }

            return action;
        }

        public static IAction GenerateToastAction(StatusViewModel statusVM, IMessenger messenger)
        {
            _logger.Trace($"Generate a action for {statusVM.Status.UpdateCTA}");
            IAction action = null;

            // For toasts, PopUpManualUpdateDlg maps to VisualizeApp rather than to the dialog
            // action that GenerateAction returns. ManualUpdate and every other CTA return null.
            switch (statusVM.Status.UpdateCTA)
            {
                case DeviceCTA.AutoUpdate:
                    action = new AutoUpdate(messenger);
                    break;
                case DeviceCTA.PopUpManualUpdateDlg:
                    action = new VisualizeApp(messenger);
                    break;
            }

            return action;
        }
    }
}
