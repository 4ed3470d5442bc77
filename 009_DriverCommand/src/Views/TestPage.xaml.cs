using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace DriverCommand.Views
{
    /// <summary>
    /// An empty page that can be used on its own or navigated to within a Frame.
    /// </summary>
    public sealed partial class TestPage : Page
    {
        /// <summary>
        /// Loads the XAML layout and does nothing else.
        /// </summary>
        public TestPage()
        {
            this.InitializeComponent();
        }
    }
}
