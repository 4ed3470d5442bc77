/*
 * Shows a general message dialog whose title, body and button labels all come from a
 * DialogMessage. Two parts change with the message: a hint grid, and a loading icon that appears
 * when the dialog has no button labels.
 */
using System;

using DalneLia.UI.Interface.Dialog;

using LocalizationStrings = DriverCommand.UI.LocalizationStrings;
using DriverCommand.UI.Utilities;

using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

using WindowsAppUILibrary.Dialog;

namespace DriverCommand.Views
{
    public sealed partial class GeneralDialog : ContentDialogBase
    {
        public GeneralDialog(DialogMessage dlgMsg)
        {
            InitializeComponent();
            this.SetContent(dlgMsg);
        }

        protected override void SetContent(DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
            // Title, body and the three button labels are copied straight from the message, so an
            // empty label leaves that button without text.
            Title.Text = DlgMsg.TitleText;
            Content.Text = DlgMsg.ContentText1;
            PrimaryButtonText = DlgMsg.BtnPrimaryText;
            SecondaryButtonText = DlgMsg.BtnSecondaryText;
            CloseButtonText = DlgMsg.BtnNoneText;

            // The hint appears only when the title matches the localized reboot-after-install
            // title exactly under an ordinal comparison. A title that differs in case or wording
            // hides it.
            HintGrid.Visibility = DlgMsg.TitleText.Equals(LocalizationStrings.Resources.DialogRebootAfterDriverInstalledTitle, StringComparison.Ordinal) ? Visibility.Visible : Visibility.Collapsed;
            // With all three labels null or empty the dialog has no buttons, so the loading icon
            // shows it is busy instead.
            LoadingIcon.Visibility = string.IsNullOrEmpty(PrimaryButtonText) && string.IsNullOrEmpty(SecondaryButtonText) && string.IsNullOrEmpty(CloseButtonText) ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void SetMessenger()
        {
            Messenger = ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }
    }
}
