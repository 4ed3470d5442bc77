/*
 * Contract for registering, showing, updating, scheduling and removing toast notifications, and
 * for reporting toast activation through an event and the last activated action. Show takes an
 * optional flag for killing the process. Scheduled toasts are removed by a target string and
 * Action Center entries by group.
 */
using System;
using Windows.UI.Notifications;
using DriverCommand.Core.Kernel.Enumeration;
using Microsoft.Toolkit.Uwp.Notifications;

namespace DriverCommand.Core.Models
{
    public interface IToastManager
    {
        ToastAction ToastActivatedAction { get; }

        event Action<ToastAction, ToastArguments> OnActivated;

        bool CheckCurrentProcessWasToastActivated();

        void Register();

        void Show(ToastNotification toast, bool isKillingProcess = false);

        void Update(ToastNotification toast);

        void AddIntoSchedule(ToastNotification toast, DateTime dateTime);

        void RemoveFromSchedule(string removeTarget);

        void RemoveFromActionCenter(string group);

        void RemoveAll();
    }
}
