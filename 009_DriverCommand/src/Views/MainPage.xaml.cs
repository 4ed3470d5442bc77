/*
 * Drives the main screen: a navigation view that switches a frame between the driver-update and
 * KB-update pages, an Update All toggle, and dialogs that the dialog service opens by token. Input
 * comes from clicks, messenger messages, toast activations and view-model property changes, and is
 * turned into view-model calls or dialogs. Message and toast work is sent through the dispatcher
 * before it touches UI or view-model state. The static _handlerPage and _viewModelLocator are
 * shared by all instances. RetryUpdateMessageAction is handled only between OnNavigatedTo and
 * OnNavigatedFrom, and its result either resumes downloads or pauses them, schedules a resume task
 * and may ask for a reboot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using DriverCommand.views;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Core;
using Windows.Graphics;
using Windows.UI;
using DalneLia.UI.Interface;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.UI.LocalizationStrings;
using Microsoft.Toolkit.Uwp.Notifications;

namespace DriverCommand.Views
{
    public sealed partial class MainPage : Page
    {
        /// <summary>
        /// Maps each NavigationViewItem tag to the page type shown in AvailableUpdatesFrame.
        /// Navigate looks entries up by tag and On_Navigated looks them up by type, so each tag
        /// here must also be the Tag of a menu item.
        /// </summary>
        private readonly List<(string Tag, Type Page)> _pages = new List<(string Tag, Type Page)>
        {
            ("AvailableDriversUpdates", typeof(AvailableDriversUpdatesPage)),
            ("WindowsKBUpdates", typeof(WindowsKBUpdatesPage))
        };

        /// <summary>
        /// These instance initializers run before the constructor body, so they read the locator
        /// that the static initializer created, not the one the constructor assigns later.
        /// </summary>
        private readonly IConnection _serviceConnector = _viewModelLocator.ServiceConnector;
        private readonly IDispatcherService _dispatcherController = _viewModelLocator.Dispatcher;
        private readonly UpdatingStatusViewModel _updatingStatusVM = _viewModelLocator.UpdatingStatusPresentation;
        private readonly StatusViewModel _statusVM = _viewModelLocator.StatusPresentation;

        private static bool _isPause;
        /// <summary>
        /// The page that currently owns the toast, IsDownloading and MessageAction subscriptions;
        /// the constructor uses it to remove the previous owner's handlers before adding its own.
        /// </summary>
        private static MainPage _handlerPage;

        public MainPage()
        {
            _logger.Debug("Initialize MainPage.");
            this.InitializeComponent();
            // Reassigns the shared static locator, so every instance reads whatever the most
            // recently built page fetched.
            _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
            _messenger = _viewModelLocator.Messsenger;
            // InvokeMessageAction moves the work onto the dispatcher, so the sender's thread does
            // not matter here.
            _messenger.Register<MessageAction>(this, (_, x) => InvokeMessageAction(x));
            _logger.Debug("MainPage register messenger action.");
            _toastNotificationFactory = _viewModelLocator.ToastFactory;
            _toastManager = _viewModelLocator.ToastManager;
            // Each new page takes the toast, status and message handlers over from the page built
            // before it, so only one page handles them, whichever page is on screen.
            if (_handlerPage != null)
            {
                // The old page is unhooked before this one subscribes; without this, a toast or
                // property change would be handled once per page ever created.
                _toastManager.OnActivated -= _handlerPage.OnToastActivated;
                _viewModelLocator.UpdatableDataPresentaion.PropertyChanged -= _handlerPage.HandleIsDownloadingPropertyChange;
                _messenger.Unregister<MessageAction>(_handlerPage);
            }
            _handlerPage = this;
            _toastManager.OnActivated += OnToastActivated;
            _dialogService = _viewModelLocator.DialogService;

            // Adding BackgroundGrid as a receiver and lifting the three panels by 8 on the Z axis
            // makes the shared shadow fall from those panels onto the background. Translation is
            // added to, not replaced.
            this.SharedShadow.Receivers.Add(this.BackgroundGrid);
            this.CtaPanel.Translation += new System.Numerics.Vector3(0, 0, 8);
            this.BriefPanel.Translation += new System.Numerics.Vector3(0, 0, 8);
            this.UpdatesGrid.Translation += new System.Numerics.Vector3(0, 0, 8);
            _logger.Debug("MainPage is initialized.");
            // This subscribes after _handlerPage is set to this page, so the next page built will
            // remove exactly this handler.
            _viewModelLocator.UpdatableDataPresentaion.PropertyChanged += HandleIsDownloadingPropertyChange;
            FixDriversFrame.Navigate(typeof(FixDriversPage));
        }

        #region Navigation
        private void AvailableUpdatesNavigationView_ItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
        {
            // The invoked item's Tag is passed as a string; a tag with no match in _pages makes
            // Navigate do nothing.
            var navItemTag = args.InvokedItemContainer.Tag.ToString();
            AvailableUpdatesNavigationView_Navigate(navItemTag, args.RecommendedNavigationTransitionInfo);
        }

        private void AvailableUpdatesNavigationView_Loaded(object sender, RoutedEventArgs e)
        {
            // On_Navigated keeps the selected menu item in step with the frame, including
            // navigations the menu did not start.
            AvailableUpdatesFrame.Navigated += On_Navigated;
            // Selects the first menu item and opens the driver-updates page with an entrance
            // transition, so the frame is never empty after load.
            AvailableUpdatesNavigationView.SelectedItem = AvailableUpdatesNavigationView.MenuItems[0];
            AvailableUpdatesNavigationView_Navigate("AvailableDriversUpdates", new EntranceNavigationTransitionInfo());
        }

        private void AvailableUpdatesNavigationView_Navigate(string navItemTag, NavigationTransitionInfo transitionInfo)
        {
            // If the tag is unknown, FirstOrDefault returns the default tuple, whose Page is null,
            // and the null check below skips navigation.
            Type page = _pages.FirstOrDefault(p => p.Tag.Equals(navItemTag)).Page;
            Type preNavPageType = AvailableUpdatesFrame.CurrentSourcePageType;
            // Invoking the item whose page is already shown does not navigate again, so the page
            // is not rebuilt and no second transition plays.
            if (page != null && !object.Equals(preNavPageType, page))
            {
                AvailableUpdatesFrame.Navigate(page, null, transitionInfo);
            }
        }

        /// <summary>
        /// Clears the header, then selects the menu item whose tag belongs to the page now shown.
        /// First throws if the page type is missing from _pages or its tag is on no menu item.
        /// </summary>
        private void On_Navigated(object sender, NavigationEventArgs e)
        {
            AvailableUpdatesNavigationView.Header = null;
            if (AvailableUpdatesFrame.SourcePageType != null)
            {
                var item = _pages.FirstOrDefault(p => p.Page == e.SourcePageType);
                AvailableUpdatesNavigationView.SelectedItem = AvailableUpdatesNavigationView.MenuItems
                    .OfType<NavigationViewItem>()
                    .First(n => n.Tag.Equals(item.Tag));
            }
        }
        #endregion

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Retry results are handled only while this page is the one navigated to, unlike
            // MessageAction, which stays registered until a newer page takes over.
            this._messenger.Unregister<RetryUpdateMessageAction>(this);
            base.OnNavigatedFrom(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            this._messenger.Register<RetryUpdateMessageAction>(this,
                (_, retryUpdateMessageAction) => OnPromptUserRetryUpdateDialogResult(retryUpdateMessageAction)
            );
            base.OnNavigatedTo(e);
        }

        #region UI Related Method
        private void About_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(MoreInfoPage), null, new SlideNavigationTransitionInfo()
            {
                Effect = SlideNavigationTransitionEffect.FromRight
            });
        }
        #endregion

        #region Property Section
        private void PopupAvailableUpdatesDialog()
        {
            try
            {
                // The Token tells the dialog service which dialog to show; the strings passed to
                // the constructor are left empty.
                var dialogMessage = new DialogMessage("", "", "")
                {
                    Token = "AvailableUpdatesDialog"
                };
                // UpdateAllButton_Click left the button disabled and showing Update All. If the
                // dialog closes with no follow-up action, this handler turns it back into an
                // enabled, checked Cancel button. Each call builds a new message, so handlers do
                // not pile up.
                dialogMessage.PostActionNone += ResetUpdateAllButtonToCancel;
                _dialogService.ShowMessage(dialogMessage);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Cannot popup AvailableUpdatesDialog correctly.");
            }
        }

        /// <summary>
        /// This is only for user press the exit button in dialog but had not selected the item and would not open InstallConfirmDialog.
        /// </summary>
        private void ResetUpdateAllButtonToCancel()
        {
            this.UpdateAllButton.IsChecked = true;
            this.UpdateAllButton.Content = DriverCommand.UI.LocalizationStrings.Resources.Cancel;
            this.UpdateAllButton.IsEnabled = true;
        }
        #endregion

        private void InvokeMessageAction(MessageAction action)
        {
            _logger.Trace($"Receive message action: {action.Type}");
            // The switch runs through the dispatcher, and message types not listed are ignored.
            _dispatcherController.Dispatch(() =>
            {
                switch (action.Type)
                {
                    case MessageActionType.PopUpManualUpdateDlg:
                        PopUpManualUpdateOrCancelDlg();
                        break;
                    case MessageActionType.Resume:
                        // The PauseResume command runs only while the status says paused; a Resume
                        // message in the running state just logs.
                        if (_statusVM.IsPause)
                        {
                            _logger.Info("App is in PAUSE state, try notifying user to resume update.");
                            _updatingStatusVM.PauseResume.Execute(null);
                        }
                        else
                            _logger.Info("App is already in RESUME state, no furtuer action will be taken.");
                        break;
                    case MessageActionType.PopUpTutorialDialog:
                        PopUpTutorialDlg();
                        break;
                }
            });
        }

        private void PopUpManualUpdateOrCancelDlg()
        {
            DialogMessage dialogMessage = new DialogMessage("", "", "")
            {
                Token = "ManualUpdateOrCancel"
            };
            _dialogService.ShowMessage(dialogMessage);
        }
        private void PopUpTutorialDlg()
        {
            // Opened at High priority, while the feedback and fix-drivers dialogs use Normal.
            DialogMessage dialogMessage = new DialogMessage("", "", "")
            {
                Token = "TutorialDialog",
                Priority = DialogPriority.High
            };
            _dialogService.ShowMessage(dialogMessage);
        }

        private void FeedbackButton_Click(object sender, RoutedEventArgs e)
        {
            _logger.Trace("[MainPage] Feedback button is Clicked.");
            var dialogMessage = new DialogMessage("", "", "")
            {
                Priority = DialogPriority.Normal,
                Token = "FeedbackDialog"
            };
            _dialogService.ShowMessage(dialogMessage);
        }

        private void OnToastActivated(ToastAction toastAction, ToastArguments argument)
        {
            // WARNING: this event is executed in a background thread.
            if (toastAction == ToastAction.Feedback)
            {
                //Associate to app event when app is foreground mode.
                _logger.Trace("[MainPage] On toastActivated  when toastAction is Feedback and App is foreground mode.");
                _dispatcherController.Dispatch(() =>
                {
                    // FeedbackButton_Click reads neither sender nor args, so nulls are fine here.
                    this.FeedbackButton_Click(null, null);
                });
            }
            else if (toastAction == ToastAction.Resume)
            {
                _dispatcherController.Dispatch(() =>
                {
                    this.ResumeAllTasks();
                });
            }
            else if (toastAction == ToastAction.ManuallyResume)
            {
                _dispatcherController.Dispatch(() =>
                {
                    // This branch only sets the status to paused; nothing is resumed here.
                    _statusVM.IsPause = true;
                });
            }
        }

        #region Check For Updates

        private void OnPromptUserRetryUpdateDialogResult(RetryUpdateMessageAction action)
        {
            // A string that does not parse leaves result at ContentDialogResult.None. For example,
            // "Primary" takes the pause branch, while "Secondary" or an unreadable string falls
            // through to ResumeAllTasks.
            _ = Enum.TryParse(action.DialogResultStr, out ContentDialogResult result);

            HandlePromptUserRetryUpdateDialogResult(result, action.DeviceStat, action.SelectedTime, action.NeedReboot);
        }

        /// <summary>
        /// A Primary result means pause: the status is set to paused, a resume task is scheduled
        /// for selectedTime, and if needReboot is true the user also picks reboot now or later. Any
        /// other result resumes everything.
        /// </summary>
        private async void HandlePromptUserRetryUpdateDialogResult(ContentDialogResult dialogResult, DeviceStatus deviceStatus, int selectedTime, bool needReboot = false)
        {
            if (dialogResult == ContentDialogResult.Primary)
            {
                // IsPause is set before selectedTime is checked, so with selectedTime 0 the page
                // stays paused and only an error is logged.
                _statusVM.IsPause = true;
                if (selectedTime > 0)
                {
                    if (needReboot)
                    {
                        var commonDialogMessage = _dialogService.CreateDialogMessage(DialogMessageType.RebootAfterDriverInstalled);
                        commonDialogMessage.Priority = DialogPriority.Critical;
                        // Shown directly rather than through the dialog service so its result can
                        // be awaited. A WinUI ContentDialog needs its XamlRoot set before
                        // ShowAsync.
                        var rebootDialog = new GeneralDialog(commonDialogMessage)
                        {
                            XamlRoot = this.Content.XamlRoot // this msg box will be show in the same page
                        };
                        if (await rebootDialog.ShowAsync() == ContentDialogResult.Primary)
                        {
                            try
                            {
                                _logger.Info("Found updated driver. The system should be rebooted.");
                                SetResumeUpdateScheduledTask(selectedTime);
                                _logger.Info("Cancel downloading before rebooting.");

                                // Cancels the download of every driver not in the Unavailable
                                // state before the reboot request is sent.
                                _viewModelLocator.DriverSelectionPresentation.UpdatableDrivers.FindAll(
                                    x => x.State != UpdateState.Unavailable
                                    ).ForEach(x =>
                                    {
                                        x.CancelDownload();
                                    });
                            }
                            catch (Exception ex)
                            {
                                _logger.Warn(ex, "Cannot prepare for pause and reboot correctly.");
                            }
                            finally
                            {
                                // This runs in finally, so RequestReboot is always sent
                                // after the user accepts the reboot, even if scheduling the resume
                                // task or cancelling downloads threw.
                                _logger.Info("Ready to reboot system.");
                                var action = new MessageAction(MessageActionType.RequestReboot);
                                _messenger.Send(action);
                            }
                        }
                        else
                        {
                            try
                            {
                                _logger.Info("User choose to reboot later when found updated driver. The system should be rebooted.");
                                SetResumeUpdateScheduledTask(selectedTime);
                                // Marks a restart as needed, then raises the IsPause and
                                // IsUpdating change events so bound UI updates even if the values
                                // did not change.
                                _viewModelLocator.StatusPresentation.SetNeedToRestart();
                                _viewModelLocator.StatusPresentation.RaiseIsPausePropertyChanged();
                                _viewModelLocator.UpdatableDataPresentaion.RaiseIsUpdatingPropertyChanged();
                            }
                            catch (Exception ex)
                            {
                                _logger.Warn(ex, "Cannot prepare for pause correctly.");
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            SetResumeUpdateScheduledTask(selectedTime);
                        }
                        catch (Exception ex)
                        {
                            _logger.Warn(ex, "Cannot prepare for pause correctly.");
                        }
                    }
                }
                else
                {
                    _logger.Error($"[OnPromptUserRetryUpdateDialogResult] Invalid selected time: {selectedTime}");
                }
            }
            else
            {
                // Cancel, close or an unparsed result all end here.
                this.ResumeAllTasks();
            }
        }

        /// <summary>
        /// Steps run in order: clear pause, resume downloads, remove the scheduled resume task. If
        /// an earlier step throws, the later ones are skipped and the error is only logged.
        /// </summary>
        private void ResumeAllTasks()
        {
            try
            {
                _statusVM.IsPause = false;
                _viewModelLocator.UpdatableDataPresentaion.ResumeAllDownload();
                _logger.Info("Resume driver updating.");
                this._serviceConnector.RemoveResumeUpdateScheduledTask();
                _logger.Info("Remove resume task.");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Cannot resume all task correctly");
            }
        }

        private void SetResumeUpdateScheduledTask(int selectedTime)
        {
            _logger.Info($"Add resume task in {selectedTime} later");
            // The service connector owns the scheduled task; ResumeAllTasks removes it through the
            // same connector.
            this._serviceConnector.SetResumeUpdateScheduledTask(selectedTime);
            _logger.Debug("The resume scheduled task has been added.");
        }
        #endregion

        private void BtnGoToFaq_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(FaqPage), null, new SlideNavigationTransitionInfo()
            {
                Effect = SlideNavigationTransitionEffect.FromRight
            });
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // this code handle when user click the feedback btn of checkForUpdates notification when app is closed. 
            if (FeedbackToastActivatedHelper.WasFeedbackToastActivated)
            {
                // The flag is cleared before the dialog opens, so a later Loaded event does not
                // open the feedback dialog again.
                FeedbackToastActivatedHelper.WasFeedbackToastActivated = false;
                FeedbackButton_Click(null, null);
            }
        }

        private void CancelToast(Windows.UI.Notifications.ToastNotification toastNotification)
        {
            _viewModelLocator.ToastManager.RemoveAll();
            _viewModelLocator.ToastManager.RemoveFromSchedule(toastNotification.Tag);
        }

        private void HandleIsDownloadingPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // Only IsDownloading changes are acted on, but the button state is read from
            // IsUpdating. This is what re-enables the button after UpdateAllButton_Click disabled
            // it.
            if (e.PropertyName == nameof(UpdatableTargetManagerViewModel.IsDownloading))
            {
                this.UpdateAllButton.IsChecked = _viewModelLocator.UpdatableDataPresentaion.IsUpdating;
                this.UpdateAllButton.Content = _viewModelLocator.UpdatableDataPresentaion.IsUpdating ?
                    DriverCommand.UI.LocalizationStrings.Resources.Cancel : DriverCommand.UI.LocalizationStrings.Resources.UpdateAll;
                this.UpdateAllButton.IsEnabled = true;

                // If any single driver is paused while the overall status is not, the overall
                // status is switched to paused to match.
                if (!_statusVM.IsPause && _viewModelLocator.UpdatableDataPresentaion.UpdatableDrivers.Any(x => x.IsPause))
                {
                    _statusVM.IsPause = true;
                }
            }
        }

        private void UpdateAllButton_Click(object sender, RoutedEventArgs e)
        {
            var toggleButton = sender as ToggleButton;
            // The toggle has already flipped IsChecked before Click runs, so with no drivers this
            // flips it back and returns, leaving the button enabled.
            if (_viewModelLocator.UpdatableDataPresentaion.UpdatableDrivers.Count == 0)
            {
                toggleButton.IsChecked = !toggleButton.IsChecked;
                return;
            }

            // For example, with three drivers, clicking the unchecked button sets IsChecked true,
            // starts every update and shows Cancel. Clicking it again opens the available-updates
            // dialog instead of cancelling directly.
            if (toggleButton.IsChecked == true)
            {
                _viewModelLocator.UpdatableDataPresentaion.UpdateAllTargets();
                toggleButton.Content = DriverCommand.UI.LocalizationStrings.Resources.Cancel;
            }
            else
            {
                PopupAvailableUpdatesDialog();
                toggleButton.Content = DriverCommand.UI.LocalizationStrings.Resources.UpdateAll;
            }
            // The button stays disabled until an IsDownloading change or the dialog's
            // PostActionNone handler enables it again.
            this.UpdateAllButton.IsEnabled = false;
        }

        #region Keyboard shortcut handling
        private void SystemInfo_LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Runs only when both the updates and fix-drivers grids are hidden, which is when this
            // element is the last stop for forward Tab.
            if (UpdatesGrid.Visibility == Visibility.Collapsed && FixDriversGrid.Visibility == Visibility.Collapsed)
            {
                // The key state is a flags enum whose string form is, for example, "Down" or
                // "Down, Locked", so Contains matches a held Shift key whether or not it is
                // locked.
                bool isShiftKeyCurrentlyDown = Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Shift)
                                        .ToString().Contains("Down");
                // Only a forward Tab (no Shift) sends the carousel message; Shift+Tab moves back
                // as usual.
                if (e.Key == Windows.System.VirtualKey.Tab && isShiftKeyCurrentlyDown == false)
                {
                    var action = new MessageAction(MessageActionType.DriverUpdateCarouselAppear);
                    _messenger.Send(action);
                }
            }
        }

        private void CtaBtn_LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Same as SystemInfo_LastSection_PreviewKeyDown, but this element is last only when
            // the system info button is hidden as well.
            if (UpdatesGrid.Visibility == Visibility.Collapsed && FixDriversGrid.Visibility == Visibility.Collapsed && SystemInfoButton.Visibility == Visibility.Collapsed)
            {
                bool isShiftKeyCurrentlyDown = Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(Windows.System.VirtualKey.Shift)
                                        .ToString().Contains("Down");
                if (e.Key == Windows.System.VirtualKey.Tab && isShiftKeyCurrentlyDown == false)
                {
                    var action = new MessageAction(MessageActionType.DriverUpdateCarouselAppear);
                    _messenger.Send(action);
                }
            }
        }
        #endregion
        private void FixDriversButton_Click(object sender, RoutedEventArgs e)
        {
            _logger.Trace("[MainPage] FixDriversButton button is Clicked.");
            var dialogMessage = new DialogMessage("", "", "")
            {
                Priority = DialogPriority.Normal,
                Token = "FixDriversTypeDialog"
            };
            _dialogService.ShowMessage(dialogMessage);
        }
        #region Private Property

        private readonly IToastManager _toastManager;
        private readonly IToastNotificationFactory _toastNotificationFactory;
        private readonly IMessenger _messenger;
        private readonly IDialogMessageService<DialogMessageType> _dialogService;

        private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static so that it is set at type initialization, before the instance field initializers
        /// that read it run.
        /// </summary>
        private static ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
        #endregion
    }
}
