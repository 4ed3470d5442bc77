// Stands in for the Windows toast notifier (IxmeNix UwpToastNotifier over the Windows notification
// platform), which this machine does not have: toasts are kept in memory and written to the console.
using System;
using System.Collections.Generic;
using IxmeNix.Kernel.Notification;
using Windows.UI.Notifications;

namespace Stubs.Windows.Notification
{
    public class InMemoryToastNotifier : IToastNotifier
    {
        private readonly object _lock = new object();
        private readonly List<ToastContentBase> _shown = new List<ToastContentBase>();
        private readonly List<(ToastContentBase Content, DateTime Time, string Tag)> _scheduled = new List<(ToastContentBase, DateTime, string)>();

        /// <summary>
        /// Nothing activates toasts here, so there is nothing to register.
        /// </summary>
        public void Register(string aumiid)
        {
        }

        public void Show(ToastContentBase toastContent, NotificationData data = null)
        {
            lock (_lock)
            {
                _shown.Add(toastContent);
            }
            var text = toastContent is SelectionToastContentBase selection ? $"{selection.Title}: {selection.Description}"
                : toastContent is PureMessageToastContentBase message ? $"{message.Title}: {message.Desciption}" : toastContent.Tag;
            Console.WriteLine($"[toast] {text}");
        }

        /// <summary>
        /// Shown toasts are text only here; their progress data is not kept.
        /// </summary>
        public void Update(NotificationData data, string tag)
        {
        }

        /// <summary>
        /// A scheduled toast with the same tag is replaced.
        /// </summary>
        public void AddToSchedule(ToastContentBase toastContent, DateTime dateTime, string tag = "", string group = "")
        {
            lock (_lock)
            {
                _scheduled.RemoveAll(x => x.Tag == tag);
                _scheduled.Add((toastContent, dateTime, tag));
            }
            Console.WriteLine($"[toast] {tag} scheduled for {dateTime}");
        }

        public void RemoveFromSchedule(string tag)
        {
            lock (_lock)
            {
                _scheduled.RemoveAll(x => x.Tag == tag);
            }
        }

        /// <summary>
        /// A toast without a group is in the group of its tag.
        /// </summary>
        public void RemoveFromActionCenter(string group)
        {
            lock (_lock)
            {
                _shown.RemoveAll(x => (string.IsNullOrEmpty(x.Group) ? x.Tag : x.Group) == group);
            }
        }
    }
}
