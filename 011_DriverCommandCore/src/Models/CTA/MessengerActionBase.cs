/*
 * Base for actions that, when called, send a MessageAction wrapping their action type through the
 * messenger. Subclasses must set both protected fields in their constructors, and Call uses
 * whatever values the fields hold at that moment.
 */
using DriverCommand.Core.Kernel.Enumeration;
using CommunityToolkit.Mvvm.Messaging;

namespace DriverCommand.Core.Models.CTA
{
    public abstract class MessengerActionBase : IAction
    {
        protected MessageActionType MessageActionType;

        protected IMessenger Messenger;

        protected MessengerActionBase() { }

        public void Call()
        {
            var messageActionType = new MessageAction(MessageActionType);
            Messenger.Send(messageActionType);
        }
    }
}
