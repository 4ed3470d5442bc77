/*
 * Runs a feedback dialog whose score toggle buttons act as a single-choice group and write the
 * chosen number into the shared feedback presentation's Rating. Key handlers reroute Tab and
 * arrow-key focus among the score buttons and block Left/Right on the dialog's footer buttons.
 */
using System;
using System.Linq;

using DalneLia.UI;
using DalneLia.UI.Interface.Dialog;

using DriverCommand.UI.Utilities;

using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;

using Windows.System;

using WindowsAppUILibrary.Dialog;

namespace DriverCommand.Views
{
    public sealed partial class FeedbackDialog : ContentDialogBase
    {
        public FeedbackDialog(DialogMessage dlgMsg)
        {
            InitializeComponent();
            // SetContent only stores the message in DlgMsg.
            this.SetContent(dlgMsg);
        }

        protected override void SetContent(DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
        }

        protected override void SetMessenger()
        {
            // The messenger comes from the same shared view-model locator that holds the feedback
            // presentation.
            Messenger = ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }

        /// <summary>
        /// A score button sets the rating to its number and stays the only one checked.
        /// </summary>
        private void ScoreToggleButton_Click(object sender, RoutedEventArgs e)
        {
            var scoreButton = (ToggleButton)sender;
            // Every ToggleButton in the clicked button's parent panel is treated as part of one
            // group; the cast throws if that parent is not a Panel.
            foreach (var button in ((Panel)scoreButton.Parent).Children.OfType<ToggleButton>())
            {
                // The clicked button is set to true after its own toggle, so clicking an already
                // checked score keeps it checked instead of clearing it.
                button.IsChecked = button == scoreButton;
            }
            // The button's content must be a numeric string: content "4" sets Rating to 4, while
            // non-numeric content makes int.Parse throw.
            ViewModelLocatorHelper.GetViewModelLocator().FeedbackPresentation.Rating = int.Parse((string)scoreButton.Content);
        }

        private void ScoreToggleButton_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Directional searches cover the whole window content, not just this dialog.
            FindNextElementOptions tabKeyNext = new FindNextElementOptions { SearchRoot = RootGrid.XamlRoot.Content };

            switch (e.Key)
            {
                case VirtualKey.Tab:
                    {

                        // Shift is detected by whether its key-state name contains "Down";
                        // Shift+Tab jumps to the dialog's last focusable element rather than the
                        // previous score.
                        if (InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Shift).ToString().Contains("Down"))
                        {
                            // reverse Tab
                            var lastFocusableElement = FocusManager.FindLastFocusableElement(this.FeedbackContentDialog);
                            _ = FocusManager.TryFocusAsync(lastFocusableElement, FocusState.Keyboard);

                        }
                        else
                        {
                            // Tab
                            FocusManager.TryMoveFocus(FocusNavigationDirection.Down, tabKeyNext);
                        }

                        // Marking the key handled stops the default Tab navigation from moving
                        // focus a second time.
                        e.Handled = true;
                        break;
                    }
                case VirtualKey.Right:
                    {
                        FocusManager.TryMoveFocus(FocusNavigationDirection.Right, tabKeyNext);
                        e.Handled = true;
                        break;
                    }
                case VirtualKey.Left:
                    {
                        FocusManager.TryMoveFocus(FocusNavigationDirection.Left, tabKeyNext);

                        e.Handled = true;
                        break;
                    }
                default:
                    break;
            }
        }


        private void FunctionButton_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            object focusedControl = FocusManager.GetFocusedElement(this.XamlRoot);
            // Only an exact Button type matches, so subclasses of Button are ignored.
            if (focusedControl.GetType().Equals(typeof(Button)))
            {
                Button currentEventButton = focusedControl as Button;

                if (currentEventButton != null)
                {
                    if (currentEventButton.Name == "CloseButton" || currentEventButton.Name == "PrimaryButton" || currentEventButton.Name == "SecondaryButton")
                    {
                        // Only Left and Right are swallowed on these three buttons, so arrows
                        // cannot move focus among them, while other keys pass through.
                        switch (e.Key)
                        {
                            case VirtualKey.Left:
                                {
                                    e.Handled = true;
                                    break;
                                }
                            case VirtualKey.Right:
                                {
                                    e.Handled = true;
                                    break;
                                }
                        }
                    }
                }
            }



        }
    }
}
