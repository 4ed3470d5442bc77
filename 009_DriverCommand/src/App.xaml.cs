using Microsoft.UI.Xaml;

namespace DriverCommand
{
    /// <summary>
    /// The app's start: App.xaml holds the WinUI control resources and the "Locator" resource
    /// (ViewModelLocator, which builds every service and view model); the launch opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        protected override void OnLaunched(LaunchActivatedEventArgs args)
        {
            new MainWindow().Activate();
        }
    }
}
