/*
 * Shows a dialog whose title, one line of text, three button captions and hour-duration drop-down
 * are filled from a DialogMessage, and reports the chosen duration in hours. The constructor
 * builds the XAML controls before SetContent fills them, and the messenger comes from the shared
 * view model locator.
 */
using DalneLia.UI.Interface.Dialog;

using LocalizationStrings = DriverCommand.UI.LocalizationStrings;
using DriverCommand.UI.Utilities;
using WindowsAppUILibrary.Dialog;
using Microsoft.UI.Xaml;

namespace DriverCommand.Views
{
    public sealed partial class ComboBoxDialog : ContentDialogBase
    {
        public ComboBoxDialog(DialogMessage dlgMsg)
        {
            // This must run before SetContent, which writes to the named controls it creates.
            InitializeComponent();
            SetContent(dlgMsg);
        }

        public int SelectedTime
        {
            get
            {
                // Maps list position to hours, so index 2 gives 4; no selection (-1) or any index
                // past 3 gives -1.
                return TimeSelection.SelectedIndex switch
                {
                    0 => 1,
                    1 => 2,
                    2 => 4,
                    3 => 8,
                    _ => -1
                };
            }
        }

        protected override void SetContent(DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
            Title.Text = DlgMsg.TitleText;
            Content.Text = DlgMsg.ContentText1;

            PrimaryButtonText = DlgMsg.BtnPrimaryText;
            SecondaryButtonText = DlgMsg.BtnSecondaryText;
            CloseButtonText = DlgMsg.BtnNoneText;
            // Each call appends these four entries, and their order must match the index mapping
            // in SelectedTime.
            TimeSelection.Items.Add("1 " + LocalizationStrings.Resources.Hour);
            TimeSelection.Items.Add("2 " + LocalizationStrings.Resources.Hours);
            TimeSelection.Items.Add("4 " + LocalizationStrings.Resources.Hours);
            TimeSelection.Items.Add("8 " + LocalizationStrings.Resources.Hours);
            TimeSelection.SelectedIndex = 0;

            // An exact ordinal match with the localized paused-update title hides the alert image;
            // any other title shows it.
            if (DlgMsg.TitleText.Equals(LocalizationStrings.Resources.DialogUpdatePausedTitle, System.StringComparison.Ordinal))
            {
                AlertMarkImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                AlertMarkImage.Visibility = Visibility.Visible;
            }
        }

        protected override void SetMessenger()
        {
            Messenger = ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }
    }
}
