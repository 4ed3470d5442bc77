/*
 * Wraps the Windows toast notifier behind IToastNotifier as a lazily created singleton backed by a
 * DesktopAppNotificationManager. Show and AddToSchedule turn content into XML and copy its tag and
 * group, using the tag as the group when the group is empty. AddToSchedule, Show and
 * RemoveFromSchedule each ask the manager for a fresh notifier and store it in _notifier, which
 * Update then reuses. Scheduling first removes pending toasts with the same tag, so rescheduling a
 * tag replaces its earlier reminder.
 */
using DalneLia.CCSystem.Validator;
using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using System;
using Windows.UI.Notifications;

namespace IxmeNix.Kernel.Notification
{
    public class UwpToastNotifier : IToastNotifier
    {
        private readonly INotificationManager _notificationManager;

        private ToastNotifier _notifier;

        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Lazy&lt;T&gt; with only a factory is thread-safe by default, so concurrent first calls
        /// to Instance build a single instance.
        /// </summary>
        private static readonly Lazy<UwpToastNotifier> _lazy = new Lazy<UwpToastNotifier>(() => new UwpToastNotifier());

        public static UwpToastNotifier Instance => _lazy.Value;

        private UwpToastNotifier(INotificationManager notificationManager)
        {
            // Any exception here is discarded. _notifier then stays null until a method that
            // recreates it runs.
            try
            {
                _notificationManager = notificationManager;
                _notifier = _notificationManager.CreateNotifier();
            }
            catch (Exception) { }
        }

        private UwpToastNotifier() : this(new DesktopAppNotificationManager()) { }

        public void AddToSchedule(ToastContentBase toastContent, DateTime dateTime, string tag = "", string group = "")
        {
            var scheduledToast = new ScheduledToastNotification(toastContent.GetXml(), dateTime);
            if (!string.IsNullOrEmpty(tag))
            {
                scheduledToast.Tag = tag;
            }

            if (!string.IsNullOrEmpty(group))
            {
                scheduledToast.Group = group;
            }
            else
            {
                scheduledToast.Group = tag;
            }

            _notifier = _notificationManager.CreateNotifier();

            RemoveFromSchedule(tag);
            _notifier.AddToSchedule(scheduledToast);
        }

        public void Show(ToastContentBase toastContent, NotificationData data = null)
        {
            var toast = new ToastNotification(toastContent.GetXml());
            var tag = toastContent.Tag;
            if (!string.IsNullOrEmpty(tag))
            {
                toast.Tag = tag;
            }

            var group = toastContent.Group;
            if (!string.IsNullOrEmpty(group))
            {
                toast.Group = group;
            }
            else
            {
                toast.Group = tag;
            }

            toast.ExpiresOnReboot = toastContent.ExpiresOnReboot;
            // MinValue means no expiration was set, so the platform default is left in place.
            if (toastContent.ExpirationTime != DateTimeOffset.MinValue)
            {
                toast.ExpirationTime = toastContent.ExpirationTime;
            }

            if (data != null)
            {
                toast.Data = data;
            }

            _logger.Info("Create toast with group [{0}] and tag [{1}]", toast.Group, toast.Tag);
            _notifier = _notificationManager.CreateNotifier();
            _notifier.Show(toast);
        }

        public void Update(NotificationData data, string tag)
        {
            // Uses whichever notifier was last stored, either by the constructor or by a call that
            // recreated it.
            _notifier.Update(data, tag);
        }

        public void Register(string aumiid)
        {
            _logger.Trace("UwpToastNotifier register notification COM server");
            _notificationManager.Register(aumiid);
        }

        public void RemoveFromSchedule(string removeTarget)
        {
            _notifier = _notificationManager.CreateNotifier();
            foreach (ScheduledToastNotification sheduleItem in _notifier.GetScheduledToastNotifications())
            {
                // Tags must match exactly. Every scheduled toast with that tag is removed, not
                // just the first.
                if (removeTarget == sheduleItem.Tag)
                {
                    _logger.Info("Remove toast from schedule: {0}", removeTarget);
                    _notifier.RemoveFromSchedule(sheduleItem);
                }
            }
        }

        public void RemoveFromActionCenter(string group)
        {
            // Acts on toasts that have already been shown, selected by group, whereas
            // RemoveFromSchedule acts on pending toasts selected by tag.
            _logger.Info("Remove toast action center: {0}", group);
            _notificationManager.RemoveSpecifiedGroup(group);
        }
    }
}
