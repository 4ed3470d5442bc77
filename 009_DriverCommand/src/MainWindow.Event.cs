/*
 * Shows each dialog message that the prioritized queue hands out, choosing the dialog type by the
 * message's token string and acting on the button the user pressed. The queue's dequeue event
 * calls HandleShowingDialog. The messenger's dialog-shown token calls OnDialogShown, which records
 * the shown dialog in _currentDlg so that the next call can hide it first. Results go back to view
 * models from the shared locator, or to the combo box, loading and message helpers in
 * MainWindow.Methods.cs. Exceptions are logged and not rethrown.
 */
using System;

using DalneLia.UI.Interface.Dialog;

using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.ViewModels;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using WindowsAppUILibrary.Dialog;

namespace DriverCommand
{
    public sealed partial class MainWindow
    {
        /// <summary>
        /// Keeps the dialog the messenger reports as shown; a dialog that does not derive from
        /// ContentDialogBase is stored as null, so HandleShowingDialog then has nothing to hide.
        /// </summary>
        private void OnDialogShown(ContentDialog contentDlg)
        {
            _currentDlg = contentDlg as ContentDialogBase;
        }

        /// <summary>
        /// An async void handler returns to the queue at its first await, and no exception can
        /// reach the caller, so the whole body sits inside the try whose catch logs failures.
        /// </summary>
        private async void HandleShowingDialog(DialogMessage dlgMsg)
        {
            try
            {
                // If the queue is holding a higher priority dialog, the current dialog can be closed.
                if (_currentDlg is not null)
                {
                    // The recorded dialog is hidden before the new one opens so that two dialogs
                    // are never open at once; clearing the field stops a second hide on the next
                    // call.
                    _currentDlg.Hide();
                    _currentDlg = null;
                    _logger.Trace("[HandleShowingDialog] Current dialog is closed due to lower priority.");
                }

                // Some features should send messages to update data together with dialog content.
                _messenger.Send(new MessageAction(MessageActionType.StopCountdown));

                // Tokens are compared as exact strings; a token that matches none of the branches
                // falls through to the GeneralDialog branch at the end.
                if (dlgMsg.Token == "AvailableUpdatesDialog")
                {
                    _logger.Trace("[HandleShowingDialog] ************ AvailableUpdatesDialog (PauseResumeButton_Click) ************");
                    // The second constructor argument is false here and true in the
                    // ManualUpdateOrCancel branch, which is the only constructor difference
                    // between the two uses.
                    AvailableUpdatesDialog dlg = new(dlgMsg, false);
                    dlg.SetParent(Content.XamlRoot);

                    // The cancelling dialog pauses the targets; its primary button cancels the
                    // selected ones. Downloads resume whatever the result.
                    if (await dlg.ShowDialogAsync() == ContentDialogResult.Primary)
                    {
                        // Windows KB targets come first, then drivers, both gathered into one list
                        // of their common base type so the cancel command takes them in a single
                        // call.
                        System.Collections.Generic.List<UpdatableTargetViewModel> tempTargetsList = new();
                        tempTargetsList.AddRange(dlg.SelectedWindowsKBs.GetTargets<UpdatableWindowsKBViewModel>());
                        tempTargetsList.AddRange(dlg.SelectedDrivers.GetTargets<UpdatableDriverViewModel>());
                        _viewModelLocator.UpdatableDataPresentaion.CancelUpdateSelectedTargets.Execute(tempTargetsList);
                    }
                    _viewModelLocator.UpdatableDataPresentaion.ResumeAllDownload();
                }
                else if (dlgMsg.Token == "ManualUpdateOrCancel")
                {
                    _logger.Trace("[HandleShowingDialog] ************ AvailableUpdatesDialog (PopUpManualUpdateOrCancelDlg) ************");
                    // Unlike the other branches, this dialog gets its XamlRoot directly and opens
                    // with the plain ShowAsync instead of SetParent and ShowDialogAsync.
                    AvailableUpdatesDialog dlg = new(dlgMsg, true)
                    {
                        XamlRoot = Content.XamlRoot
                    };

                    if (await dlg.ShowAsync() == ContentDialogResult.Primary)
                    {
                        System.Collections.Generic.List<UpdatableTargetViewModel> tempTargetsList = new();
                        tempTargetsList.AddRange(dlg.SelectedWindowsKBs.GetTargets<UpdatableWindowsKBViewModel>());
                        tempTargetsList.AddRange(dlg.SelectedDrivers.GetTargets<UpdatableDriverViewModel>());
                        // Builds the list in the same way as the cancel path, but a Primary result
                        // here starts updating the selected targets rather than cancelling them.
                        _viewModelLocator.UpdatableDataPresentaion.UpdateSelectedTarget.Execute(tempTargetsList);
                    }
                }
                else if (dlgMsg.Token == "CancelUpdateAndReboot")
                {
                    _logger.Trace("[HandleShowingDialog] ************ ComboBoxDialog (CancelUpdateAndReboot) ************");
                    // The bool becomes the reboot flag of the retry message; only this token
                    // passes true.
                    ShowComboBoxDialog(dlgMsg, true);
                }
                else if (dlgMsg.Token == "CancelUpdateAndSelectWhenToContinue")
                {
                    _logger.Trace("[HandleShowingDialog] ************ ComboBoxDialog (CancelUpdateAndSelectWhenToContinue) ************");
                    ShowComboBoxDialog(dlgMsg, false);
                }
                else if (dlgMsg.Token == "ConfirmResumeUpdating")
                {
                    _logger.Trace("[HandleShowingDialog] ************ ComboBoxDialog (ConfirmResumeUpdating) ************");
                    // The third argument reverses the result, so closing with no button counts as
                    // Primary here and Primary counts as None.
                    ShowComboBoxDialog(dlgMsg, false, true);
                }
                else if (dlgMsg.Token == "ItWillTakeSomeTimeToDeleteInstallFiles")
                {
                    _logger.Trace("[HandleShowingDialog] ************ LoadingDialog ************");
                    ShowLoadingDialog(dlgMsg);
                }
                else if (dlgMsg.Token == "FeedbackDialog")
                {
                    _logger.Trace("[HandleShowingDialog] ************ Feedback ************");
                    FeedbackDialog dlg = new(dlgMsg);
                    dlg.SetParent(Content.XamlRoot);

                    // On a Primary close the feedback view model's flags are read to learn whether
                    // the send failed.
                    if (await dlg.ShowDialogAsync() == ContentDialogResult.Primary)
                    {
                        var fbk = _viewModelLocator.FeedbackPresentation;
                        if (!fbk.IsFeedbackSentSuccessfully)
                        {
                            // A too-many-requests failure gets its own message and any other
                            // failure gets the general send-failure one. It goes through
                            // ShowMessageDialog, so it is queued, or turned into a toast in
                            // background mode, instead of being shown at once.
                            var newDlgMsg = fbk.IsTooManyRequestsError ?
                                _viewModelLocator.DialogService.CreateDialogMessage(DialogMessageType.FeedbackTooManyRequestsError) :
                                _viewModelLocator.DialogService.CreateDialogMessage(DialogMessageType.FailedToSendUserFeedbackToServer);
                            ShowMessageDialog(newDlgMsg);
                            _viewModelLocator.StatusPresentation.UpdateStatus();
                        }
                    }
                }
                else if (dlgMsg.Token == "TutorialDialog")
                {
                    _logger.Trace("[HandleShowingDialog] ************ TutorialDialog ************");
                    TutorialDialog dlg = new(dlgMsg);
                    dlg.SetParent(Content.XamlRoot);

                    // Only a None result, which a close with no button gives, goes to the settings
                    // page; Primary or Secondary leave the page unchanged.
                    if (await dlg.ShowDialogAsync() == ContentDialogResult.None)
                    {
                        NavView_Navigate("settings", new EntranceNavigationTransitionInfo());
                    }
                }
                else if (dlgMsg.Token == "FixDriversTypeDialog")
                {
                    _logger.Trace("[HandleShowingDialog] ************ FixDriversTypeDialog ************");
                    FixDriversTypeDialog dlg = new(dlgMsg);
                    dlg.SetParent(Content.XamlRoot);

                    // The result is stored once so that both comparisons test the same showing of
                    // the dialog.
                    var result = await dlg.ShowDialogAsync();
                    if (result == ContentDialogResult.Primary) //Confirm
                    {
                        _viewModelLocator.FixDriversPresentation.FixDrivers.Execute(null);
                    }
                    else if (result == ContentDialogResult.Secondary) // Cancel
                    {
                        // Secondary clears the driver selection; a None close leaves the selection
                        // as it was.
                        _viewModelLocator.FixDriversPresentation.ResetSelectedStatus();
                    }
                }
                else
                {
                    _logger.Trace("[HandleShowingDialog] ************ GeneralDialog ************");
                    // The null-conditional operators apply only to this log line; the dialog below
                    // is built from dlgMsg as given.
                    _logger.Trace($"[HandleShowingDialog] Dialog title [{dlgMsg?.TitleText}] with content [{dlgMsg?.ContentText1}] [{dlgMsg?.ContentText2}] [{dlgMsg?.ContentText3}]");
                    GeneralDialog bDlg = new(dlgMsg);
                    bDlg.SetParent(Content.XamlRoot);

                    // Awaited so that a failure while showing lands in the catch below; the result
                    // itself is not used.
                    await bDlg.ShowDialogAsync();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Cannot popup dialog from dialog message queue correctly.");
            }
        }
    }
}
