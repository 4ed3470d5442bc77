/*
 * Action that sends the visualize-app message type; like PopUpManualUpdateDlg, it only sets the
 * base fields that Call reads.
 */
using DriverCommand.Core.Kernel.Enumeration;
using CommunityToolkit.Mvvm.Messaging;

namespace DriverCommand.Core.Models.CTA
{
    public class VisualizeApp : MessengerActionBase
    {
        public VisualizeApp(IMessenger messenger)
        {
            Messenger = messenger;
            MessageActionType = MessageActionType.VisualizeApp;
        }
    }
}
