/*
 * Holds one message action type, given at construction.
 */
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models
{
    public class MessageAction
    {
        public MessageAction(MessageActionType messageActionType)
        {
            this.Type = messageActionType;
        }

        /// <summary>
        /// Private setter: only code in this class can change it.
        /// </summary>
        public MessageActionType Type { get; private set; }
    }
}
