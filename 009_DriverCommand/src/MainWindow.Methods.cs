/*
 * Helpers that show or route dialogs for MainWindow. Each one checks the background-mode flag on
 * the status view model first: in background mode the message becomes a toast, otherwise a dialog
 * is queued or shown. ShowMessageDialog feeds the prioritized queue that HandleShowingDialog
 * drains, while HandleShowingDialog shows the combo box and loading dialogs directly.
 * ControlNoButtonDialog toggles an in-window overlay, not a real dialog, and sets the flag that
 * root_PreviewKeyDown reads to block Tab.
 */
using System;

using DalneLia.UI.Interface.Dialog;

using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Update;
using DriverCommand.Views;
using DriverCommand.UI.LocalizationStrings;
using DriverCommand.UI.Utilities;

using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using WindowsAppUILibrary.Dialog;

namespace DriverCommand
{
    public sealed partial class MainWindow
    {
        /// <summary>
        /// Reached from the string[] messenger registration, with element 0 as the status and
        /// element 1 as the content key. Any status other than the ShowNoButtonDialog enum name
        /// hides the overlay, and an unknown content key shows it with an empty title.
        /// </summary>
        private void ControlNoButtonDialog(string dialogStatus, string content)
        {
            if (dialogStatus == DialogMessageType.ShowNoButtonDialog.ToString())
            {
                switch (content)
                {
                    case "InstallingNetworkDriver":
                        fakeNoButtonDialogTitle.Text = Resources.InstallingNetworkDriver;
                        break;
                    case "OptimizingNetworkDriver":
                        fakeNoButtonDialogTitle.Text = Resources.OptimizingNetworkDriver;
                        break;
                    default:
                        fakeNoButtonDialogTitle.Text = "";
                        break;
                }
                fakeNoButtonDialog.Visibility = Visibility.Visible;
                // Tab navigation is blocked while the overlay is visible so that focus cannot move
                // to the controls beneath it.
                _isTabStop = false;
            }
            else
            {
                fakeNoButtonDialog.Visibility = Visibility.Collapsed;
                _isTabStop = true;
            }
        }

        private void ShowMessageDialog(DialogMessage dlgMsg)
        {
            _logger.Trace($"Show message title [{dlgMsg?.TitleText}] with content [{dlgMsg?.ContentText1}] [{dlgMsg?.ContentText2}] [{dlgMsg?.ContentText3}]");
            if (_viewModelLocator.StatusPresentation.IsBackgroundMode)
            {
                _logger.Trace("IsBackgroundMode == true. Show Toast instead.");
                _viewModelLocator.StatusPresentation.ShowToastFromDialog(dlgMsg);
            }
            else
            {
                _logger.Trace("IsBackgroundMode == false. Enqueue dialog message.");
                new GeneralDialog(dlgMsg)
                {
                    XamlRoot = Content.XamlRoot
                };

                // The message is queued instead of shown so that the queue can order messages by
                // priority; its dequeue event later calls HandleShowingDialog, which shows a
                // GeneralDialog unless the token matches another branch.
                PrioritizedDialogMessage.Enqueue(dlgMsg);
            }
        }

        // Time selection dialog
        private async void ShowComboBoxDialog(DialogMessage dlgMsg, bool needReboot, bool needReverseContentDialogResult = false)
        {
            if (_viewModelLocator.StatusPresentation.IsBackgroundMode)
            {
                _logger.Trace("IsBackgroundMode == true. Show Toast instead.");
                _viewModelLocator.StatusPresentation.ShowToastFromDialog(dlgMsg);
            }
            else
            {
                _logger.Trace("IsBackgroundMode == false. Show ComboBoxDialog.");
                // Status is read before the dialog opens, so the retry message carries the status
                // from when the dialog was shown, not from when the user answered.
                var deviceStatus = _viewModelLocator.StatusPresentation.Status;

                ComboBoxDialog comboBoxDlg = new(dlgMsg);
                comboBoxDlg.SetParent(Content.XamlRoot);

                var dlgResult = await comboBoxDlg.ShowDialogAsync();
                if (needReverseContentDialogResult)
                {
                    // For example, a None close becomes Primary, while Primary or Secondary both
                    // become None.
                    dlgResult = dlgResult == ContentDialogResult.None ? ContentDialogResult.Primary : ContentDialogResult.None;
                }

                // The result is sent as its enum name string, together with the chosen time and
                // the reboot flag, to whichever handler receives RetryUpdateMessageAction.
                _messenger.Send(new RetryUpdateMessageAction(dlgResult.ToString(), deviceStatus, comboBoxDlg.SelectedTime, needReboot));
            }
        }

        private async void ShowLoadingDialog(DialogMessage dlgMsg)
        {
            if (_viewModelLocator.StatusPresentation.IsBackgroundMode)
            {
                _logger.Trace("IsBackgroundMode == true. Show Toast instead.");
                _viewModelLocator.StatusPresentation.ShowToastFromDialog(dlgMsg);
            }
            else
            {
                _logger.Trace("IsBackgroundMode == false. Show LoadingDialog.");
                LoadingDialog loadingDlg = new(dlgMsg)
                {
                    XamlRoot = Content.XamlRoot
                };

                // No result is read; the await only returns once the loading dialog has closed.
                await loadingDlg.ShowAsync();
            }
        }
    }
}
