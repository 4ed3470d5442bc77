/*
 * Hosts a dialog for choosing driver fix types and limits some of its key handling. The
 * constructor stores the DialogMessage, and SetMessenger takes the messenger from the view-model
 * locator. One handler swallows Left and Right while a dialog function button has focus. Another
 * swallows Enter while a CustomizedThreeStateCheckbox inside an expander has focus.
 */
using System;

using DalneLia.UI;
using DalneLia.UI.Interface.Dialog;

using DriverCommand.UI.Utilities;

using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

using Windows.System;

using WindowsAppUILibrary.Dialog;

namespace DriverCommand.Views
{
    public sealed partial class FixDriversTypeDialog : ContentDialogBase
    {
        public FixDriversTypeDialog(DialogMessage dlgMsg)
        {
            InitializeComponent();
            // The XAML is loaded first, then the message is stored; this override keeps it without
            // copying any text into controls.
            this.SetContent(dlgMsg);
        }

        protected override void SetContent(DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
        }

        protected override void SetMessenger()
        {
            Messenger = ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }

        /// <summary>
        /// Focus is read from the XAML root rather than taken from the sender, so the check applies
        /// to whichever element holds focus when the key arrives.
        /// </summary>
        private void FunctionButton_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            object focusedControl = FocusManager.GetFocusedElement(this.XamlRoot);
            if (focusedControl.GetType().Equals(typeof(Button)))
            {
                Button currentEventButton = focusedControl as Button;

                if (currentEventButton != null)
                {
                    // Only the three standard dialog buttons, matched by name, have Left and Right
                    // swallowed. A focused Button with any other name keeps normal arrow
                    // navigation.
                    if (currentEventButton.Name == "CloseButton" || currentEventButton.Name == "PrimaryButton" || currentEventButton.Name == "SecondaryButton")
                    {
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

        /// <summary>
        /// Enter is marked handled only when the focused element is exactly a
        /// CustomizedThreeStateCheckbox. This keeps the key from going on to normal KeyDown
        /// handling, such as the enclosing expander's. Enter on any other focused element is left
        /// alone.
        /// </summary>
        private void Expander_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            object focusedControl = FocusManager.GetFocusedElement(this.XamlRoot);
            if (e.Key == VirtualKey.Enter)
            {
                if (focusedControl.GetType().Equals(typeof(DriverCommand.UI.CustomComponent.CustomizedThreeStateCheckbox)))
                {
                    e.Handled = true;
                }
            }
        }
    }
}
