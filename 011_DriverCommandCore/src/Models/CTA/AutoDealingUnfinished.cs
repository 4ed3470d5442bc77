/*
 * Stores the given messenger and sets the AutoDealingUnfinished action type on the
 * MessengerActionBase members this class inherits.
 */
using DriverCommand.Core.Kernel.Enumeration;
using CommunityToolkit.Mvvm.Messaging;

namespace DriverCommand.Core.Models.CTA
{
    public class AutoDealingUnfinished : MessengerActionBase
    {
        public AutoDealingUnfinished(IMessenger messenger)
        {
            Messenger = messenger;
            MessageActionType = MessageActionType.AutoDealingUnfinished;
        }
    }
}
