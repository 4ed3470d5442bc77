/*
 * Exposes a single PauseResume command that toggles updating based on the device status. When the
 * status shows Downloading or Updating and the status view model is not paused, the command
 * switches the driver and KB lists to cancellable targets, pauses each item, and shows one of two
 * dialogs depending on whether any target has already finished updating. When the status is
 * paused, it only shows a resume confirmation on the dispatcher and never resumes targets itself.
 * Any other CTA value makes the command do nothing.
 */
using DalneLia.UI.Interface;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NLog;

namespace DriverCommand.Core.ViewModels
{
    public class UpdatingStatusViewModel : ObservableRecipient
    {
        private readonly IDialogMessageService<DialogMessageType> _dialogService;
        private readonly IDispatcherService _dispatcher;
        private readonly ILogger _logger;
        private readonly StatusViewModel _statusVM;
        private readonly UpdatableAndCancelDriverSelectionViewModel _driverSelectionVM;
        private readonly UpdatableAndCancelWindowsKBSelectionViewModel _kbSelectionVM;
        private readonly UpdatableTargetManagerViewModel _updatableDriverMgrVM;
        
        private bool _isPause;

        public UpdatingStatusViewModel(IDialogMessageService<DialogMessageType> dialogService, IDispatcherService dispatcher,
            ILogger logger, StatusViewModel statusViewModel, UpdatableAndCancelDriverSelectionViewModel driverSelectionViewModel,
            UpdatableAndCancelWindowsKBSelectionViewModel windowsKBSelectionViewModel, UpdatableTargetManagerViewModel updatableDriverManagerViewModel)
        {
            // A failure here is only logged, leaving the object constructed but with PauseResume
            // possibly unset.
            try
            {
                _dialogService = dialogService;
                _logger = logger;

                _statusVM = statusViewModel;
                _driverSelectionVM = driverSelectionViewModel;
                _kbSelectionVM = windowsKBSelectionViewModel;
                _updatableDriverMgrVM = updatableDriverManagerViewModel;
                _dispatcher = dispatcher;
                SetupCommand();
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex, "Error occurred in Constructor of UpdatingStatusViewModel.");
            }
        }

        public RelayCommand PauseResume { get; private set; }

        private void SetupCommand()
        {
            PauseResume = new RelayCommand(ExcutePauseResume);
        }

        private void ExcutePauseResume()
        {
            // The status is read fresh on each execution, so the branch follows the current CTA
            // and pause flag.
            DeviceStatus deviceStatus = _statusVM.Status;

            _logger.Trace("deviceStatus.UpdateCTA: " + deviceStatus.UpdateCTA.ToString());

            // Any other CTA value leaves the command with no effect.
            if (deviceStatus.UpdateCTA == DeviceCTA.Downloading || deviceStatus.UpdateCTA == DeviceCTA.Updating)
            {
                if (!_statusVM.IsPause)
                {
                    try
                    {
                        _logger.Debug("Entering PAUSE section");

                        // Pause driver and KB downloads, then popup a dialog
                        _driverSelectionVM.SwitchToCancellableTargets(needRegisterPropertyChangedEvent: true);
                        // Pause runs on whatever UpdatableDrivers holds after the switch above, so
                        // the switch must come first.
                        _driverSelectionVM.UpdatableDrivers.ForEach(x => x.Pause());

                        _kbSelectionVM.SwitchToCancellableTargets(needRegisterPropertyChangedEvent: true);
                        // KBs are paused only after every driver pause succeeds; an exception from
                        // a driver skips the KBs and the dialog.
                        _kbSelectionVM.UpdatableWindowsKBs.ForEach(x => x.Pause());

                        // A finished update leads to the reboot-or-cancel dialog, and otherwise
                        // the pause-or-cancel dialog appears; each carries its own token.
                        if (_updatableDriverMgrVM.HasAnyFinishedTargetUpdates)
                        {
                            _logger.Debug("Popup reboot/cancel dialog because there exists updated driver(s).");

                            var message = _dialogService.CreateDialogMessage(DialogMessageType.CancelUpdateAndReboot);
                            message.Token = "CancelUpdateAndReboot";
                            _dialogService.ShowMessage(message);
                        }
                        else
                        {
                            _logger.Debug("Popup pause/cancel dialog because there isn't any updated driver.");

                            var message = _dialogService.CreateDialogMessage(DialogMessageType.CancelUpdateAndSelectWhenToContinue);
                            message.Token = "CancelUpdateAndSelectWhenToContinue";
                            _dialogService.ShowMessage(message);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure in pausing or dialog creation is logged and swallowed, so
                        // targets may be left partly paused with no dialog shown.
                        _logger.Error(ex, "Cannot pause downloading correctly.");
                    }
                }
                else
                {
                    _logger.Debug("Entering RESUME section");
                    ConfirmResumeUpdating(deviceStatus);
                }
            }
        }

        private void ConfirmResumeUpdating(DeviceStatus deviceStatus)
        {
            // The dialog is created and shown inside the dispatched action, so errors there are
            // caught on the dispatcher thread, not by the caller.
            _dispatcher.Dispatch(() =>
            {
                try
                {
                    // Popup Resume dialog
                    var dialog = _dialogService.CreateDialogMessage(DialogMessageType.ConfirmResumeUpdating);
                    _dialogService.ShowMessage(dialog);
                }
                catch (System.Exception ex)
                {
                    _logger.Error(ex, "Cannot resume popup resume confirm dialog/toast correctly.");
                }
            });
        }
    }
}
