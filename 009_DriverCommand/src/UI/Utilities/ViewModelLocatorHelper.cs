using DriverCommand.ViewModels;
using Microsoft.UI.Xaml;

namespace DriverCommand.UI.Utilities
{
    /// <summary>
    /// Provides access to the application's view models.
    /// </summary>
    public static class ViewModelLocatorHelper
    {
        public static ViewModelLocator GetViewModelLocator()
        {
            // The "as" cast yields null when the "Locator" resource is not a ViewModelLocator, so
            // callers must handle null.
            var viewModels = Application.Current.Resources["Locator"] as ViewModelLocator;

            return viewModels;
        }
    }
}
