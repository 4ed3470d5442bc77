/*
 * Stores the given messenger and sets the AutoUpdate action type on the inherited
 * MessengerActionBase members.
 */
using DriverCommand.Core.Kernel.Enumeration;
using CommunityToolkit.Mvvm.Messaging;

namespace DriverCommand.Core.Models.CTA
{
    public class AutoUpdate : MessengerActionBase
    {
        public AutoUpdate(IMessenger messenger)
        {
            Messenger = messenger;
            MessageActionType = MessageActionType.AutoUpdate;
        }
    }
}
