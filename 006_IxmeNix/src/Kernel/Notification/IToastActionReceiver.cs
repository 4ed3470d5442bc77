/*
 * Exposes a UserReplied event that passes UserRepliedEventArgs to its subscribers.
 */
using IxmeNix.Kernel.Event;
using System;

namespace IxmeNix.Kernel.Notification
{
    public interface IToastActionReceiver
    {
        event Action<UserRepliedEventArgs> UserReplied;
    }
}
