/*
 * Shows a page whose cancel button ends the whole process with exit code 0 instead of navigating
 * anywhere.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

#nullable enable
namespace DriverCommand.Views
{
    public sealed partial class UnSupportPage : Page
    {
        public UnSupportPage()
        {
            this.InitializeComponent();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
