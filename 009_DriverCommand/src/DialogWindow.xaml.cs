using DriverCommand.Views;
using WinUIEx;

namespace DriverCommand
{
    /// <summary>
    /// The window that shows the application self-update (SelfUpdatingPage) ahead of MainWindow.
    /// </summary>
    public sealed partial class DialogWindow : WindowEx
    {
        /// <summary>
        /// Set in the constructor, like MainWindow.Handle, so the page can close the window holding it.
        /// </summary>
        public static DialogWindow Handle { get; private set; }

        public DialogWindow()
        {
            InitializeComponent();
            Handle = this;
            DialogFrame.Navigate(typeof(SelfUpdatingPage));
        }

        /// <summary>
        /// The self-update was put off: the main window opens before this one closes, so the app keeps running.
        /// </summary>
        public void CloseAndOpenMainWindow()
        {
            new MainWindow().Activate();
            Close();
        }
    }
}
