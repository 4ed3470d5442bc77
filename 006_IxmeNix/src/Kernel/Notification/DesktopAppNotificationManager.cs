using IxmeNix.Parameter;
using Microsoft.Toolkit.Uwp.Notifications;
using Windows.UI.Notifications;

namespace IxmeNix.Kernel.Notification
{
    /// <summary>
    /// Make the notification manager possible for desktop app.
    /// </summary>
    public class DesktopAppNotificationManager : INotificationManager
    {
        /// <summary>
        /// The activator must be registered before the AUMID and COM server, so that activations
        /// can be routed to ConsoleNotificationActivator.
        /// </summary>
        public void Register(string aumid)
        {
            // Register COM server and activator type
            DesktopNotificationManagerCompat.RegisterActivator<ConsoleNotificationActivator>();

            // Register AppUserModelId for unpackaged apps
            DesktopNotificationManagerCompat.RegisterAumidAndComServer<ConsoleNotificationActivator>(aumid);
        }

        public ToastNotifier CreateNotifier()
        {
            return DesktopNotificationManagerCompat.CreateToastNotifier();
        }

        public void RemoveAll()
        {
            // This clears every toast this app has sent from the action center.
            DesktopNotificationManagerCompat.History.Clear();
        }

        public void RemoveSpecifiedGroup(string removedGroup)
        {
            // Removes only the toasts whose Group matches, as set through ToastContentBase.Group.
            DesktopNotificationManagerCompat.History.RemoveGroup(removedGroup);
        }
    }
}
