/*
 * Action that sends the manual-update-dialog message type through the messenger it receives; it
 * only sets the base fields, and Call does the sending.
 */
using DriverCommand.Core.Kernel.Enumeration;
using CommunityToolkit.Mvvm.Messaging;

namespace DriverCommand.Core.Models.CTA
{
    public class PopUpManualUpdateDlg : MessengerActionBase
    {

        public PopUpManualUpdateDlg(IMessenger messenger)
        {
            Messenger = messenger;
            MessageActionType = MessageActionType.PopUpManualUpdateDlg;
        }
    }
}
