/*
 * Shows a two-step tutorial dialog, a settings step and an import-config step, with the field
 * isSettingTutorial recording which step is shown. The two bar toggles switch steps directly,
 * changing the image, title and button captions together. On the settings step, the close button
 * moves the dialog to the import step instead of closing it. The key handler keeps Left and Right
 * from moving focus among the dialog's own buttons.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using Windows.System;
using Windows.UI.Core;
using WindowsAppUILibrary.Dialog;

namespace DriverCommand.Views
{
    /// <summary>
    /// Dialog that walks the user through the setup tutorial.
    /// </summary>
    public sealed partial class TutorialDialog : ContentDialogBase
    {
        /// <summary>
        /// Starts true, so the dialog opens on the settings step.
        /// </summary>
        private bool isSettingTutorial = true;

        public TutorialDialog(DalneLia.UI.Interface.Dialog.DialogMessage dlgMsg)
        {
            InitializeComponent();
            SetContent(dlgMsg);
        }

        protected override void SetContent(DalneLia.UI.Interface.Dialog.DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
        }

        protected override void SetMessenger()
        {
            // The messenger comes from the same view model locator the pages use.
            Messenger = DriverCommand.UI.Utilities.ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }

        private void ContentDialogBase_CloseButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            // On the import step this branch is skipped and the close button closes the dialog as
            // usual.
            if (isSettingTutorial)
            {
                SettingTutorialImage.Visibility = Visibility.Collapsed;
                TutorialImage.Visibility = Visibility.Visible;
                InputTutorialBar.IsChecked = true;
                PrimaryButtonText = DriverCommand.UI.LocalizationStrings.Resources.Close;
                CloseButtonText = DriverCommand.UI.LocalizationStrings.Resources.GoToSettings;
                TitleTextBlock.Text = DriverCommand.UI.LocalizationStrings.Resources.ImportYourConfigFile;
                isSettingTutorial = false;
                // Cancelling the close keeps the dialog open after it has switched to the import
                // step.
                args.Cancel = true;
            }
        }

        private void SettingTutorialBar_Checked(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            SettingTutorialImage.Visibility = Visibility.Visible;
            TutorialImage.Visibility = Visibility.Collapsed;
            // Sets its own bar as checked so the bar state matches the step shown even when this
            // runs from code.
            SettingTutorialBar.IsChecked = true;
            PrimaryButtonText = DriverCommand.UI.LocalizationStrings.Resources.Skip;
            CloseButtonText= DriverCommand.UI.LocalizationStrings.Resources.SetupNextButton;
            TitleTextBlock.Text = DriverCommand.UI.LocalizationStrings.Resources.GoToSettings;
            isSettingTutorial = true;
        }

        private void InputTutorialBar_Checked(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            SettingTutorialImage.Visibility = Visibility.Collapsed;
            TutorialImage.Visibility = Visibility.Visible;
            InputTutorialBar.IsChecked = true;
            PrimaryButtonText = DriverCommand.UI.LocalizationStrings.Resources.Close;
            CloseButtonText = DriverCommand.UI.LocalizationStrings.Resources.GoToSettings;
            TitleTextBlock.Text = DriverCommand.UI.LocalizationStrings.Resources.ImportYourConfigFile;
            isSettingTutorial = false;
        }

        private void FunctionButton_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // When one of the dialog's own buttons has focus, swallow Left and Right keys
            // so they don't move the focus between the buttons.
            var gotFocus = Microsoft.UI.Xaml.Input.FocusManager.GetFocusedElement(XamlRoot);
            // An exact type comparison, so a focused control whose type only derives from Button
            // does not match.
            if (gotFocus.GetType().Equals(typeof(Button)))
            {
                var dialogButton = gotFocus as Button;
                if (dialogButton != null)
                {
                    // These are the names of the dialog's own button parts; other buttons inside
                    // the content keep their arrow-key behaviour.
                    if (dialogButton.Name == "CloseButton" || dialogButton.Name == "PrimaryButton" || dialogButton.Name == "SecondaryButton")
                    {
                        switch (e.Key)
                        {
                            case VirtualKey.Left:
                                // Marking the key handled stops further handling of the key, so
                                // focus does not move to the next button.
                                e.Handled = true;
                                break;

                            case VirtualKey.Right:
                                e.Handled = true;
                                break;
                        }
                    }
                }
            }
        }
    }
}
