/*
 * Runs a self-update for a task. It shows a toast built from the self-update text, then wraps the
 * task in a SelfUpdateFileInfo and passes it to the self-updater. The toast goes out before the
 * update starts, so the user is notified even if the update later fails.
 */
using DalneLia.CCSystem.Path;
using DalneLia.Registry;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Models;

namespace DriverCommand.Core.Models.SelfUpdate
{
    public class SelfUpdateManager : ISelfUpdateManager
    {
        private readonly ISelfUpdater _selfUpdater;
        private readonly IToastManager _toastManager;
        private readonly IToastNotificationFactory _toastFactory;
        private readonly IToastTitleAndContent _toastTitleAndContent;

        public SelfUpdateManager(ISelfUpdater selfUpdater, IToastManager toastManager, IToastNotificationFactory toastFactory, IToastTitleAndContent toastTitleAndContent)
        {
            _selfUpdater = selfUpdater;
            _toastManager = toastManager;
            _toastFactory = toastFactory;
            _toastTitleAndContent = toastTitleAndContent;
        }

        public void DoSelfUpdate(IUpdatable task)
        {
            //SelfUpdate發生需要跳出Toast。
            ToastMessage message = CreateSelfUpdateStandardToast();
            // ToastScenario.Default gives an ordinary notification, with none of the reminder or
            // alarm behaviour of the other scenarios.
            var selfUpdateNotification = _toastFactory.CreateToast(message, Microsoft.Toolkit.Uwp.Notifications.ToastScenario.Default);
            _toastManager.Show(selfUpdateNotification);

            //getting path of all files. 
            var file = new SelfUpdateFileInfo(task);
            // With SelfUpdater as the implementation, this call blocks until the archive is
            // unpacked and the update service call has returned.
            _selfUpdater.UpdateItself(file);
        }
        /// <summary>
        /// The provider returns the finished title and content, so no toast wording lives in this
        /// class.
        /// </summary>
        private ToastMessage CreateSelfUpdateStandardToast()
        {
            return _toastTitleAndContent.GetToastSelfUpdateText();
        }
    }
}
