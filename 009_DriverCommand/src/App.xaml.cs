using System;
using System.Linq;
using System.Threading.Tasks;

using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Notification;
using DriverCommand.UI.Utilities;

using Microsoft.UI.Xaml;

namespace DriverCommand
{
    /// <summary>
    /// The app's start: App.xaml holds the WinUI control resources and the "Locator" resource
    /// (ViewModelLocator, which builds every service and view model). The launch reads the
    /// background-mode arguments, hands over to a running app hidden in the tray, shows the
    /// feedback toasts, then opens DialogWindow when a self-update is found and MainWindow
    /// otherwise, hidden in background mode.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            var locator = ViewModelLocatorHelper.GetViewModelLocator();
            // The service's scheduled tasks start the app in background mode: -a for the automatic
            // check, -au for resuming paused or unfinished updates only.
            var arguments = Environment.GetCommandLineArgs();
            var status = locator.StatusPresentation;
            status.IsCheckUnfinishedTaskOnly = arguments.Contains(ArgumentParameter.ArgForBackgroundModeWithCheckingUpdateStatus);
            status.IsBackgroundMode = status.IsCheckUnfinishedTaskOnly || arguments.Contains(ArgumentParameter.ArgForBackgroundMode);
            var selfUpdate = locator.SelfUpdatePresentation;
            var query = Task.Run(() => selfUpdate.QuerySelfUpdateFromServer.Execute(null));

            // A running app hidden in the tray serves the visualizing pipe: connecting brings it
            // back, and this start ends.
            if (await Task.Run(() => NamedPipeConnectionHelper.TryConnectNamedPipe(AppParameter.PipeNameForVisualizing)))
            {
                Exit();
                return;
            }

            ToastHelper.ShowFeedbackToastWhenFirstOpen(locator.ToastManager, locator.ToastFactory, locator.ToastTitleAndContent);
            // The app is started once with this argument after the reboot that ends its first update.
            if (arguments.Contains(ArgumentParameter.ArgForFeedbackAfterReboot))
            {
                ToastHelper.ShowFeedbackToastWhenCompleteFirstUpdatePorcess(locator.ToastManager, locator.ToastFactory, locator.ToastTitleAndContent);
            }

            await query;
            if (selfUpdate.Type == SelfUpdateType.NoUpdate)
            {
                var window = new MainWindow();
                window.Activate();
                if (status.IsBackgroundMode)
                {
                    window.StartInBackground();
                }
            }
            else
            {
                new DialogWindow().Activate();
            }
        }
    }
}
