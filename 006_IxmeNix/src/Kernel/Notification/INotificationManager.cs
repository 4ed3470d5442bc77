/*
 * Contract for creating a ToastNotifier, registering an aumid, and removing all notifications or
 * one group.
 */
using Windows.UI.Notifications;

namespace IxmeNix.Kernel.Notification
{
    public interface INotificationManager
    {
        ToastNotifier CreateNotifier ();

        void Register(string aumid);
        void RemoveAll();
        void RemoveSpecifiedGroup(string removedTag);
    }
}
