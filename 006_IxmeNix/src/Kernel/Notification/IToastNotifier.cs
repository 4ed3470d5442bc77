/*
 * Contract for scheduling, showing, updating and removing toast notifications, addressed by tag,
 * plus registering an app id.
 */
using System;
using Microsoft.Toolkit.Uwp.Notifications;
using Windows.UI.Notifications;

namespace IxmeNix.Kernel.Notification
{
    public interface IToastNotifier
    {
        /// <summary>
        /// Tag and group are empty strings when the caller omits them.
        /// </summary>
        void AddToSchedule(ToastContentBase toastContent, DateTime dateTime, string tag = "", string group = "");
        void Show(ToastContentBase toastContent, NotificationData data = null);
        void Update(NotificationData data, string tag);

        void Register (string aumiid);

        void RemoveFromSchedule(string tag);
        void RemoveFromActionCenter(string tag);
    }
}
