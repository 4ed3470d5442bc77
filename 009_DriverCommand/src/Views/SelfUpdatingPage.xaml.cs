/*
 * Sets up the self-update dialog page from the update type held by the shared locator's
 * SelfUpdatePresentation, then handles the cancel button and keyboard focus. The constructor picks
 * title and cancel text by whether the type is Critical, and the click handler reads the same Type
 * again to choose between closing only the dialog window or also opening the main window. On load
 * it focuses the first focusable element in RootGrid and sets text alignment from measured
 * heights. The two key handlers wrap Tab focus around RootGrid.
 */
#nullable enable

using System;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;
using DriverCommand.UI.Utilities;
using DriverCommand.ViewModels;
using DriverCommand.Core.Kernel.Enumeration;
#pragma warning disable CS0618

namespace DriverCommand.Views
{
    /// <summary>
    /// Application self update page.
    /// </summary>
    public sealed partial class SelfUpdatingPage : Page
    {
        private ViewModelLocator _viewModelLocator = ViewModelLocatorHelper.GetViewModelLocator();

        public SelfUpdatingPage()
        {
            this.InitializeComponent();

            // A forced update has its own title and cannot be postponed, so the cancel button offers
            // quitting instead of updating later.
            if (this._viewModelLocator.SelfUpdatePresentation.Type == SelfUpdateType.Critical)
            {
                this.Title.Text = UI.LocalizationStrings.Resources.DialogForceUpdateTitle;
                this.CancelButton.Content = UI.LocalizationStrings.Resources.Quit;
            }
            else
            {
                this.Title.Text = UI.LocalizationStrings.Resources.DialogNewVesionAvailable;
                this.CancelButton.Content = UI.LocalizationStrings.Resources.DialogUpdateLater;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (this._viewModelLocator.SelfUpdatePresentation.Type == SelfUpdateType.Critical)
            {
                // Critical (forced) updates close the dialog without opening the main window, which ends the
                // tool.
                DialogWindow.Handle.Close();
                return;
            }

            DialogWindow.Handle.CloseAndOpenMainWindow();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _ = FocusManager.TryFocusAsync(FocusManager.FindFirstFocusableElement(this.RootGrid), FocusState.Programmatic);
            // Text shorter than 32 pixels is centred, and taller text uses DetectFromContent.
            this.Content.TextAlignment = this.Content.ActualHeight < 32 ? TextAlignment.Center : TextAlignment.DetectFromContent;
            // The downloading text's height is read from DummyDownloadingContent rather than
            // DownloadingContent itself.
            this.DownloadingContent.TextAlignment = this.DummyDownloadingContent.ActualHeight < 32 ? TextAlignment.Center : TextAlignment.DetectFromContent;
            // The measuring copy is collapsed once its height has been read, so it no longer takes
            // up layout space.
            this.DummyDownloadingContent.Visibility = Visibility.Collapsed;
        }

        private void FirstSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Tab)
            {
                var state = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);
                // Shift is treated as pressed when the key state's text contains "Down". Shift+Tab
                // on the first section then moves focus to the last focusable element.
                if (state.ToString().Contains("Down"))
                {
                    _ = FocusManager.TryFocusAsync(FocusManager.FindLastFocusableElement(this.RootGrid), FocusState.Programmatic);
                }
            }
        }

        private void LastSection_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Tab)
            {
                var state = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift);
                // Tab without Shift on the last section sends focus back to the first element, so
                // forward tabbing cycles inside the page.
                if (!state.ToString().Contains("Down"))
                {
                    _ = FocusManager.TryFocusAsync(FocusManager.FindFirstFocusableElement(this.RootGrid), FocusState.Programmatic);
                }
            }
        }
    }
}
