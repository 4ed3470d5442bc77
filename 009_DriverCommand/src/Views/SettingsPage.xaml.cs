using DriverCommand.Core;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading.Tasks;
using Windows.Storage.Pickers;
using Windows.System;
using WinRT.Interop;

namespace DriverCommand.Views
{
    public sealed partial class SettingsPage : Page
    {
        #region Members

        /// <summary>
        /// Taken from the shared locator so the Tab message from the last section reaches the view
        /// models listening on the same messenger.
        /// </summary>
        private readonly IMessenger _messenger;
        private static readonly ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();
        /// <summary>
        /// Resolved once, when the page is built, from the program folder rather than the working
        /// directory.
        /// </summary>
        private readonly string _licenseFile = Path.Combine(PathParameter.AppProgramFolderPath, "LICENSE.txt");
        private ILogger _logger = LogManager.GetCurrentClassLogger();

        #endregion Members

        #region Constructors

        public SettingsPage()
        {
            InitializeComponent();
            // BackgroundGrid receives the shadow that ContentGrid casts.
            SharedShadow.Receivers.Add(BackgroundGrid);
            // A ThemeShadow is only drawn for an element raised on the Z axis, so the content card
            // is lifted 8 units above the background.
            ContentGrid.Translation += new System.Numerics.Vector3(0, 0, 8);
            _messenger = _viewModelLocator.Messsenger;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Open folderPicker for user to pick new download root folder path.
        /// </summary>
        /// <returns></returns>
        private async Task ChangeDownaloadRootPath()
        {
            // A FolderPicker in a desktop WinUI app has no window of its own. It must be tied to
            // the main window handle before it is shown, or picking fails.
            var hWnd = WindowNative.GetWindowHandle(MainWindow.Handle);
            var pathPicker = new FolderPicker();
            // The picker needs at least one file type filter, even when only folders are picked.
            pathPicker.FileTypeFilter.Add("*");
            InitializeWithWindow.Initialize(pathPicker, hWnd);

            // Open folderPicker and allow user to choose target folder.
            var pickedFolders = await pathPicker.PickSingleFolderAsync();
            // Null means the user cancelled, and the current download path stays as it is.
            if (pickedFolders != null)
            {
                try
                {
                    // Create the temp folder in the picked folder and check the folder's access control.
                    Directory.CreateDirectory(Path.Combine(pickedFolders.Path, AppParameter.DownloadDriverTempFolder));
                    _ = HasWriteAccessToFolder(pickedFolders.Path);
                    // The path is handed to the view model only when the calls above complete
                    // without throwing, so a folder the user cannot write to is not taken. Any
                    // exception skips the change and is only logged.
                    _viewModelLocator.SettingsPresentaion.ChangeDownloadRootPath.Execute(pickedFolders.Path);
                }
                catch (Exception ex)
                {
                    _logger.Error("Failed to create folder at designated location: " + pickedFolders.Path +
                        ", Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Check if an user account has write access to a given folder
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        private bool HasWriteAccessToFolder(string folderPath)
        {
            try
            {
                // Test access control for the directory.
                FileSecurity testAccessControl = new FileInfo(folderPath).GetAccessControl();
                // This is true when the folder's access rules still inherit from the parent. The
                // rights granted to the current user are not evaluated.
                return !testAccessControl.AreAccessRulesProtected;
            }
            catch (UnauthorizedAccessException)
            {
                // Being refused even a read of the access rules is treated as no write access.
                return false;
            }
        }

        /// <summary>
        /// Open license file with an associated application. For example, if license file is .txt and
        /// WordPad is its default launcher, open LICENSE.txt with WordPad.
        /// </summary>
        private void OpenLicenseFileWithDefaultApplication()
        {
            try
            {
                // A missing licence file is logged, and nothing is shown to the user.
                if (File.Exists(_licenseFile))
                {
                    // UseShellExecute lets the shell open the file with the application associated
                    // with its extension. Without it, a .txt path would be treated as an
                    // executable and fail to start.
                    var launcher = new Process
                    {
                        StartInfo = new ProcessStartInfo(_licenseFile)
                        {
                            UseShellExecute = true
                        }
                    };
                    // Start returns false when no new process is created, for example when an
                    // already running instance takes the file.
                    if (launcher.Start())
                    {
                        _logger.Debug("[DefaultLaunch] Open file: " + _licenseFile +
                            " with associated application succeeded.");
                    }
                    else
                    {
                        _logger.Error("[DefaultLaunch] Failed to open file: " + _licenseFile +
                            " with associated application.");
                    }
                }
                else
                {
                    _logger.Error("[DefaultLaunch] File: " + _licenseFile + " does not exist!");
                }
            }
            catch (Exception ex)
            {
                _logger.Error("[DefaultLaunch] Exception occurred with message: " + ex.Message);
            }
        }

        #endregion Methods

        #region Handlers

        private async void Button_Click_ChangeDownaloadRootPath(object sender, RoutedEventArgs e)
        {
            // Detach the handler while the picker is running to prevent nested executions.
            Button button = sender as Button;
            // While the picker is awaited the button has no Click handler, so repeated clicks
            // cannot open a second picker. The handler is added back once the call returns.
            button.Click -= new RoutedEventHandler(Button_Click_ChangeDownaloadRootPath);
            await ChangeDownaloadRootPath();
            button.Click += new RoutedEventHandler(Button_Click_ChangeDownaloadRootPath);
        }

        private void Button_Click_ImportITSettingsPath(object sender, RoutedEventArgs e)
        {
            Frame.Navigate(typeof(DriverCommand.Views.CustomizedSettingsPage), null,
                new SlideNavigationTransitionInfo()
                {
                    Effect = SlideNavigationTransitionEffect.FromRight,
                });
        }

        private void Button_Click_LicenseHyperlinkText(object sender, RoutedEventArgs e)
        {
            OpenLicenseFileWithDefaultApplication();
        }

        private void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Tab)
            {
                // The key state is a flag set, so a Shift key that is both Down and Locked still
                // contains "Down". Only a forward Tab off the last section sends the message;
                // Shift+Tab keeps its normal backward movement.
                if (!Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down"))
                {
                    _messenger.Send(new MessageAction(MessageActionType.DownloadTab_ConfigVisibility));
                }
            }
        }
        #endregion Handlers
    }
}
