/*
 * Shows a progress dialog whose title and body come from a DialogMessage. All button texts are
 * cleared, so the dialog offers no buttons to close it.
 */
using DalneLia.UI.Interface.Dialog;

using DriverCommand.UI.Utilities;

using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;

using WindowsAppUILibrary.Dialog;

namespace DriverCommand.Views
{
    public sealed partial class LoadingDialog : ContentDialogBase
    {
        public LoadingDialog(DialogMessage dlgMsg)
        {
            InitializeComponent();
            this.SetContent(dlgMsg);
        }

        protected override void SetContent(DialogMessage dlgMsg)
        {
            DlgMsg = dlgMsg;
            Title.Text = DlgMsg.TitleText;
            Content.Text = DlgMsg.ContentText1;
            // ContentDialog hides a button whose text is null, so these three assignments remove
            // every button from this dialog.
            PrimaryButtonText = null;
            SecondaryButtonText = null;
            CloseButtonText = null;
        }

        protected override void SetMessenger()
        {
            Messenger = ViewModelLocatorHelper.GetViewModelLocator().Messsenger;
        }
    }
}
