/*
 * Main application window. Its constructor builds the title bar and window size, registers
 * messenger handlers, subscribes to the dialog queue and watches update properties. Start-up runs
 * once through NavView_Loaded, either when the visible window loads or from StartInBackground.
 * Closing is intercepted: while dialogs are queued, updates are running, a restart is pending or
 * drivers are being fixed, a dialog is queued and the window stays open, possibly hiding behind a
 * tray icon; otherwise the app disposes its workers and kills its own process. Shutdown blocking
 * follows the updating and pause properties, and key handlers manage Tab focus around the pane,
 * the back button and the overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Windows.System;

using DalneLia.Environment;
using DalneLia.UI.Interface;
using DalneLia.UI.Interface.Dialog;
using DalneLia.Win32;
using DalneLia.Win32.WindowMessage;

using DriverCommand.Core.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.ViewModels;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.ViewModels;
using DriverCommand.Views;
using DriverCommand.UI.LocalizationStrings;
using DriverCommand.UI.Utilities;

using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;

using NLog;

using WindowsAppUILibrary.Dialog;

using WinUIEx;

using WinRT.Interop;

namespace DriverCommand
{
    public sealed partial class MainWindow : WindowEx
    {
        /// <summary>
        /// Static reference set in the constructor; if more than one window is ever built, the last
        /// one constructed wins.
        /// </summary>
        public static MainWindow Handle { get; private set; }

        private readonly ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IMessenger _messenger;
        private readonly DalneLia.TrayIcon.IWindowsTrayIcon _trayIcon;
        private readonly IToastManager _toastManager;
        private readonly IToastNotificationFactory _toastNotificationFactory;
        /// <summary>
        /// The dialog last reported as shown through the messenger; HandleShowingDialog hides it
        /// before showing the next one.
        /// </summary>
        private ContentDialogBase _currentDlg;
        /// <summary>
        /// False while the no-button overlay is shown; root_PreviewKeyDown then swallows Tab.
        /// </summary>
        private bool _isTabStop = true;
        /// <summary>
        /// Set on the first NavView_Loaded run so that start-up work never repeats when the window
        /// is later shown.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Maps navigation tags to page types. NavView_Navigate looks a page up by its tag, and
        /// On_Navigated looks a tag up by its page, so each menu item's Tag must match an entry
        /// here.
        /// </summary>
        private readonly List<(string Tag, Type Page)> _pages = new()
        {
            ("home", typeof(MainPage)),
            ("updateHistory", typeof(UpdateHistoryPage)),
            ("settings", typeof(SettingsPage)),
            ("faq", typeof(FaqPage))
        };

        public MainWindow()
        {
            InitializeComponent();
            Handle = this;

            ExtendsContentIntoTitleBar = true;
            SetTitleBar(AppTitleBar);

            this.SetIcon("./UI/Assets/AppIcon.ico");

            // Get screen resolution to set window size on proper rate.
            uint pxPerDpi = this.GetDpiForWindow();
            // In uint arithmetic that truncates: at 96 DPI this gives 1920*64/96 = 1280 by
            // 1020*64/96 = 680, and at 192 DPI it gives 640 by 340.
            this.SetWindowSize(1920 * 64 / pxPerDpi, 1020 * 64 / pxPerDpi);

            _messenger = _viewModelLocator.Messsenger;
            // Every MessageAction sent without a token goes to InvokeMessageAction.
            _messenger.Register<MessageAction>(this, (_, x) => InvokeMessageAction(x));
            _messenger.Register<MainWindow, DialogMessage, string>(this, MessengerDialogService<DialogMessageType>.ShowMessageToken,
                (_, dialogMessage) => ShowMessageDialog(dialogMessage));
            _messenger.Register<MainWindow, ContentDialog, string>(this, MessengerDialogService<DialogMessageType>.DialogShownToken,
                (_, contentDlg) => OnDialogShown(contentDlg));
            // Any string[] sent without a token lands here and is read only as its first two
            // elements, status then content.
            _messenger.Register<string[]>(this, (_, x) => ControlNoButtonDialog(x[0], x[1]));
            _trayIcon = _viewModelLocator.WindowsTrayIcon;
            _toastManager = _viewModelLocator.ToastManager;
            _toastNotificationFactory = _viewModelLocator.ToastFactory;

            // Subscribing here is how queued dialog messages reach HandleShowingDialog.
            PrioritizedDialogMessage.DequeueDlgQueue += HandleShowingDialog;

            // Hook the WndProc to receive from system shutdown/reboot.
            var windowHandle = GetWindowHandleForCurrentWindow(this);
            WindowMessageHelper.RegisterWndProc(windowHandle);
            // Only the reason text is registered here; whether shutdown is actually blocked is
            // switched later by SetBlockingWindowsShutdown.
            SystemHelper.SetShutdownBlockReason(windowHandle, "Please do not shut down or restart Windows when DriverCommand is still downloading/installing drivers.");

            // To make sure the logic for blocking shutdown works fine, we register to observe the change of status.
            UpdatableTargetManagerViewModel updatableData = _viewModelLocator.UpdatableDataPresentaion;
            UpdatingStatusViewModel updatingData = _viewModelLocator.UpdatingStatusPresentation;
            // Both view models share one handler, which filters on the property name.
            updatableData.PropertyChanged += new PropertyChangedEventHandler(OnUpdatingStatusChanged);
            updatingData.PropertyChanged += new PropertyChangedEventHandler(OnUpdatingStatusChanged);
        }

        private void ContentFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            _logger.Error("Failed to load Page " + e.SourcePageType.FullName);

            // Throwing after logging means a failed navigation is not silently swallowed.
            throw new Exception("Failed to load Page " + e.SourcePageType.FullName);
        }

        /// <summary>
        /// A start in background mode (by a scheduled task): the window is hidden at once, as
        /// the closing path hides it, and the start-up checks and the first status check run.
        /// </summary>
        public void StartInBackground()
        {
            HideToBackground();
            NavView_Loaded(this, null);
        }

        private async void NavView_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once: a start in background mode has already run it when the window is shown.
            if (_isStarted)
            {
                return;
            }
            _isStarted = true;

            // The start-up checks run while LoadingPage is shown; an unsupported device gets
            // UnSupportPage only.
            ContentFrame.Navigate(typeof(LoadingPage));
            var startup = _viewModelLocator.StartupPresentation;
            // Service initialisation and the product check run on a thread-pool thread so that the
            // UI thread can keep drawing LoadingPage; the code after the await goes on in the
            // window's UI context.
            var isSupported = await System.Threading.Tasks.Task.Run(() =>
            {
                startup.InitializeServiceStatus();
                return startup.CheckIsBRIVERIAProduct();
            });
            if (!isSupported)
            {
                // Hiding the pane leaves the user on UnSupportPage with no menu to navigate
                // elsewhere.
                NavView.IsPaneVisible = false;
                ContentFrame.Navigate(typeof(UnSupportPage));
                return;
            }

            // Attached only on the supported path, after LoadingPage, so the pane selection logic
            // in On_Navigated runs for the normal pages.
            ContentFrame.Navigated += On_Navigated;

            // Selecting the first menu item before navigating keeps the pane selection in line
            // with the home page.
            NavView.SelectedItem = NavView.MenuItems[0];
            NavView_Navigate("home", new EntranceNavigationTransitionInfo());

            // The first status check: settings read, the history database checked, then the
            // check that starts automatic updates.
            _viewModelLocator.SettingsPresentaion.InitializeSettings();
            var history = _viewModelLocator.UpdatableHistoryPresentation;
            history.InitializeHistoryList();
            // Copied before UpdateStatus so that the status check knows whether the history
            // database is valid.
            _viewModelLocator.StatusPresentation.IsValidDatabase = history.IsValidDatabase;
            _viewModelLocator.StatusPresentation.UpdateStatus(true);

            // MainPage, shown above, pops up the tutorial on a first open.
            startup.CheckIsAppOpened();
        }

        private void NavView_ItemInvoked(NavigationView sender, NavigationViewItemInvokedEventArgs args)
        {
            // The invoked item's Tag must be one of the _pages tags; with an unknown tag,
            // NavView_Navigate does nothing.
            var navItemTag = args.InvokedItemContainer.Tag.ToString();
            NavView_Navigate(navItemTag, args.RecommendedNavigationTransitionInfo);
        }

        private void NavView_Navigate(string navItemTag, NavigationTransitionInfo transitionInfo)
        {
            Type currentPageType = null;
            // FirstOrDefault on a tuple list returns a default tuple when no tag matches, so Page
            // is null and the navigation below is skipped.
            currentPageType = _pages.FirstOrDefault(p => p.Tag.Equals(navItemTag)).Page;

            var prePageType = ContentFrame.CurrentSourcePageType;

            // Navigating only when the page type changes avoids stacking a second copy of the
            // current page in the frame's back stack.
            if (currentPageType is not null && !Equals(prePageType, currentPageType))
            {
                ContentFrame.Navigate(currentPageType, null, transitionInfo);
            }
        }

        /// <summary>
        /// So far this method is only for sync navigation and routine navigation in MainWindow.xaml.
        /// Other pages can handle the navigation logic in their individual page xaml.cs.
        /// </summary>
        /// <param name="sender">Used to identify which Frame this event bubbling from.</param>
        /// <param name="e">Used to identify where the navigation should direct to.</param>
        private void On_Navigated(object sender, NavigationEventArgs e)
        {
            NavView.Header = null;
            #region SettingsPage (for setting) and FaqPage (for faq)
            // Settings and FAQ live in the footer menu, so their selected item is found among
            // FooterMenuItems by the tag from _pages.
            if ((ContentFrame.SourcePageType == typeof(SettingsPage)) || (ContentFrame.SourcePageType == typeof(FaqPage)))
            {
                SystemBackButton.Visibility = Visibility.Collapsed;
                var item = _pages.FirstOrDefault(p => p.Page == e.SourcePageType);
                NavView.SelectedItem = NavView.FooterMenuItems.OfType<NavigationViewItem>().First(n => n.Tag.Equals(item.Tag));
            }
            #endregion
            #region MoreInfoPage or CustomizedSettingsPage
            else if ((ContentFrame.SourcePageType == typeof(MoreInfoPage)) || (ContentFrame.SourcePageType == typeof(CustomizedSettingsPage)))
            {
                // These detail pages show the back button with its animation and leave the pane
                // selection as it is.
                SystemBackButton.Visibility = Visibility.Visible;
                ButtonShowStoryboard.Begin();
            }
            #endregion
            #region Other NavigationView-style pages
            else if (ContentFrame.SourcePageType != null)
            {
                SystemBackButton.Visibility = Visibility.Collapsed;
                var item = _pages.FirstOrDefault(p => p.Page == e.SourcePageType);
                NavView.SelectedItem = NavView.MenuItems.OfType<NavigationViewItem>().First(n => n.Tag.Equals(item.Tag));
            }
            #endregion
        }

        private void OnWindowClosed(object sender, WindowEventArgs args)
        {
            _logger.Info("Try to close the APP.");

            StackTrace stackTrace = new();
            _logger.Trace($"Call stack of closing: {stackTrace}");

            // The cast gives the concrete TaskConsumer, whose IsFinished flag is checked below.
            var tc = _viewModelLocator.TaskConsumer as TaskConsumer;

            try
            {
                // Checks run in order: pending dialogs first, then running updates or a needed
                // restart, then driver fixing. Only when all are clear does the app really exit.
                if (!PrioritizedDialogMessage.IsDialogQueueEmpty)
                {
                    _logger.Trace("Dialog queue is not empty while closing the APP.");
                    // Setting Handled to true cancels the close, so the window stays open while
                    // the hint is queued.
                    args.Handled = true;

                    // Highest priority, so this hint comes before whatever else is waiting in the
                    // queue.
                    DialogMessage dlgMsg = new(Resources.DialogCannotLeaveHint, "", Resources.Ok)
                    {
                        Priority = DialogPriority.Higest,
                        PostActionNone = () =>
                        {
                            _logger.Info("User is trying to close the app when there are still dialogues to be popped out.");
                        }
                    };

                    EnqueueDialogMessage(dlgMsg);
                }
                else if (!tc.IsFinished || _viewModelLocator.StatusPresentation.Status.IsNeedToRestart)
                {
                    _logger.Trace("Updating is still on going while closing the APP.");
                    args.Handled = true;

                    DialogMessage dlgMsg = new(Resources.DialogContinueUpdateInBackground, "", Resources.Ok)
                    {
                        Priority = DialogPriority.High,
                        PostActionNone = () =>
                        {
                            // If another more urgent dialog pops up, this action will be ignored.
                            if (PrioritizedDialogMessage.IsDialogQueueEmpty)
                            {
                                _logger.Info("User is trying to close the app when the installation is still going on. The app will run in background mode.");

                                // The flag is set before hiding, so that code watching the status
                                // view model can tell that this switch came from a close.
                                _viewModelLocator.StatusPresentation.TheMomentWhenUISwitchToBackground = true;
                                HideToBackground();
                            }
                        }
                    };

                    EnqueueDialogMessage(dlgMsg);
                }
                else if (_viewModelLocator.FixDriversPresentation.IsFixing)
                {
                    _logger.Trace("Drivers is fixing.");
                    args.Handled = true;

                    // A running fix always keeps the window open, with no option to continue in
                    // the background.
                    DialogMessage dlgMsg = new(Resources.ReinstallDriversDialogHint, "", Resources.Ok)
                    {
                        Priority = DialogPriority.Higest,
                        PostActionNone = () =>
                        {
                            _logger.Info("User is trying to close the app when drivers fixing");
                        }
                    };

                    EnqueueDialogMessage(dlgMsg);
                }
                else
                {
                    _logger.Trace("App can be closed completely.");
                    // Workers and the file watcher are disposed and the tray icon is removed
                    // first, because Kill ends the process at once with no further cleanup.
                    _viewModelLocator.TaskConsumer.Dispose();
                    _viewModelLocator.DeleteTaskConsumer.Dispose();
                    _viewModelLocator.FileWatcherPresentation.Dispose();
                    _trayIcon?.HideTrayIcon();
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Cannot check status in closing process correctly");
            }
        }

        private void HideToBackground()
        {
            // Setting the background flag makes the dialog helpers send toasts instead of showing
            // dialogs while the window is hidden.
            this.Hide();
            _viewModelLocator.StatusPresentation.IsBackgroundMode = true;

            #region Tray Icon
            _trayIcon.IconFile = Path.Combine(AppParameter.AppLocation, @"UI\Assets\AppIcon.ico");
            _trayIcon.ToolTip = $"BRIVERIA Driver Command\n{Resources.DownloadingInBackground}";
            // A left click asks over the named pipe to visualise the app and clears background
            // mode; the finally block hides the tray icon whether or not the pipe call succeeded.
            _trayIcon.LeftClick = () =>
            {
                try
                {
                    NamedPipeConnectionHelper.TryConnectNamedPipe(AppParameter.PipeNameForVisualizing);
                    _viewModelLocator.StatusPresentation.IsBackgroundMode = false;
                }
                catch (Exception ex)
                {
                    _logger.Warn("Visualize by tray icon failed: " + ex.Message);
                }
                finally
                {
                    _trayIcon.HideTrayIcon();
                }
            };
            _trayIcon.ShowTrayIcon();
            #endregion

            // Use named pipe to catch visualizing command from other processes.
            NamedPipeConnectionHelper.WaitForVisualize(VisualizeAppFromHiding);
        }

        /// <summary>
        /// Wrapping Enqueue keeps a failure out of the close handler's flow; it is only logged.
        /// </summary>
        private void EnqueueDialogMessage(DialogMessage dlgMsg)
        {
            try
            {
                PrioritizedDialogMessage.Enqueue(dlgMsg);
            }
            catch (Exception ex)
            {
                _logger.Error($"DialogMessage cannot be enqueued correctly. Exception:{ex.Message}");
            }
        }

        private void SystemBackButton_Click(object sender, RoutedEventArgs e)
        {
            // The hide animation starts together with the back navigation; On_Navigated then sets
            // the button's visibility for the page it arrives on.
            ButtonHideStoryboard.Begin();
            ContentFrame.GoBack();
        }

        private void WindowEx_SizeChanged(object sender, WindowSizeChangedEventArgs args)
        {
            if (NavView == null)
            {
                return;
            }

            // For example, a width of 1000 gives Left with a dark theme, 800 gives LeftCompact
            // with a dark theme, and 500 gives LeftMinimal with a light theme.
            if (Width >= 960)
            {
                NavView.PaneDisplayMode = NavigationViewPaneDisplayMode.Left;
                NavView.RequestedTheme = ElementTheme.Dark;
            }
            else if (Width >= 640 && Width < 960)
            {
                NavView.PaneDisplayMode = NavigationViewPaneDisplayMode.LeftCompact;
                NavView.RequestedTheme = ElementTheme.Dark;
            }
            else if (Width < 640)
            {
                NavView.PaneDisplayMode = NavigationViewPaneDisplayMode.LeftMinimal;
                NavView.RequestedTheme = ElementTheme.Light;
            }
        }

        private void NavView_PaneOpening(NavigationView sender, object args)
        {
            // Opening the pane always switches to dark; PaneClosing goes back to light only below
            // 640.
            NavView.RequestedTheme = ElementTheme.Dark;
        }

        private void NavView_PaneClosing(NavigationView sender, NavigationViewPaneClosingEventArgs args)
        {
            NavView.RequestedTheme = Width < 640 ? ElementTheme.Light : ElementTheme.Dark;
        }

        private void InvokeMessageAction(MessageAction action)
        {
            _logger.Trace($"Receive message action: {action.Type}");
            switch (action.Type)
            {
                case MessageActionType.StopCountdown:
                    // HandleShowingDialog sends StopCountdown before each dialog, so every dialog
                    // also flashes the taskbar button.
                    WindowFlashing();
                    break;
                case MessageActionType.RequestReboot:
                    Reboot();
                    break;
                case MessageActionType.SetFocus:
                    SetFocus();
                    break;
                case MessageActionType.VisualizeApp:
                    VisualizeAppFromHiding();
                    break;
                default:
                    break;
            }
        }

        private void WindowFlashing()
        {
            var windowPtr = WindowNative.GetWindowHandle(this);
            var windowsHelper = new WindowsHelper();
            // The flags are the Win32 FlashWindowEx ones: flash the taskbar button, and keep
            // flashing until the window comes to the foreground.
            windowsHelper.FlashSpecifiedWindow(windowPtr, (uint)(FlashStatus.FLASHWTRAY | FlashStatus.FLASHWTIMERNOFG), 1, default);
        }

        private void RepositionThemeAnimation_Completed(object sender, object e)
        {
            // Reapplies the custom title bar once the reposition animation has finished.
            SetTitleBar(AppTitleBar);
        }

        private void VisualizeAppFromHiding()
        {
            _logger.Trace("Visualize the APP from hiding.");
            this.Show();
            _trayIcon?.HideTrayIcon();
            // Clearing the flag makes the dialog helpers show dialogs again instead of toasts.
            _viewModelLocator.StatusPresentation.IsBackgroundMode = false;
        }

        private IntPtr GetWindowHandleForCurrentWindow(object target)
        {
            return WindowNative.GetWindowHandle(target);
        }

        private void SetBlockingWindowsShutdown(bool isBlocking)
        {
            if (isBlocking)
            {
                _logger.Debug("BLOCKING Windows shutdown/reboot.");
                WindowMessageHelper.SetListeningWindowMessage(CommonWindowMessageAction.GetBlockingWindowsShutdownWMA());
            }
            else
            {
                _logger.Debug("UNBLOCKING Windows shutdown/reboot.");
                // Unblocking removes the window message of each blocking action, so the same
                // action list drives both blocking and unblocking.
                foreach (var windowMessage in CommonWindowMessageAction.GetBlockingWindowsShutdownWMA().Select(wndMsgAction => wndMsgAction.WndMsg).ToList())
                {
                    WindowMessageHelper.RemoveListeningWindowMessageFromList(windowMessage);
                }
            }
        }

        private void OnUpdatingStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsUpdating":
                case "IsPause":
                    UpdatableTargetManagerViewModel updatableData = _viewModelLocator.UpdatableDataPresentaion;
                    StatusViewModel statusData = _viewModelLocator.StatusPresentation;
                    // Shutdown is blocked only while updating and not paused; for example,
                    // IsUpdating true with IsPause true gives false, so shutdown is unblocked.
                    bool blockShutdown = updatableData.IsUpdating & !statusData.IsPause;
                    SetBlockingWindowsShutdown(blockShutdown);
                    break;
            }
        }

        private void Reboot()
        {
            // Unblocking comes first so that the window's own shutdown block does not stand in the
            // way of the reboot it requests.
            SetBlockingWindowsShutdown(false);
            new WindowsOperator().Reboot();
        }

        private void SetFocus()
        {
            root.Focus(FocusState.Programmatic);
        }

        private void NavView_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Only the pane toggle button is handled: Shift+Tab from it wraps focus to the last
            // focusable element in root when the back button is hidden.
            if ((e.OriginalSource is Button temp) && (temp.Name == "TogglePaneButton"))
            {
                // Shift counts as pressed when the key state's text contains Down, which matches
                // both Down alone and Down combined with Locked.
                bool IsPressShiftKey = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down");

                if (e.Key == VirtualKey.Tab)
                {
                    if (IsPressShiftKey && SystemBackButton.Visibility == Visibility.Collapsed)
                    {
                        FocusManager.TryFocusAsync(FocusManager.FindLastFocusableElement(root), FocusState.Programmatic);
                    }
                }
            }
        }

        private void SystemBackButton_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            bool IsPressShiftKey = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down");

            if (e.Key == VirtualKey.Tab)
            {
                if (IsPressShiftKey)
                {
                    // Shift+Tab from the back button always wraps focus to the last focusable
                    // element in root.
                    FocusManager.TryFocusAsync(FocusManager.FindLastFocusableElement(root), FocusState.Programmatic);
                }
            }
        }

        private void root_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Marking Tab as handled stops focus from moving while the no-button overlay is up.
            if ((e.Key == VirtualKey.Tab) && !_isTabStop)
            {
                e.Handled = true;
            }
        }
    }
}
