/*
 * Wraps the Windows toast APIs of the community toolkit's compat layer to show, update, schedule
 * and remove toasts, and handles toast clicks. Once Register subscribes OnToastActivated, each
 * click is parsed for an 'action', the action that launched the process is recorded once, and
 * DoToastAction runs on the dispatcher, then raises OnActivated for most actions. Remind-later
 * actions schedule a resume task and can pause idle update items and kill processes named
 * DriverCommand. Each method that needs a notifier creates a new one first.
 */
using DalneLia.TrayIcon;
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Utilities;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using System;
using System.Diagnostics;
using System.Linq;
using Windows.Foundation.Collections;
using Windows.UI.Notifications;
using FeedbackRecord = DriverCommand.Core.Models.FeedbackRecord;
using JsonFileStream = DalneLia.IO.JsonFileStream<DriverCommand.Core.Models.FeedbackRecord>;

namespace DriverCommand.Core.Models.Notification
{
    public class WindowsToastManager : IToastManager
    {
        /// <summary>
        /// Reassigned by every method that uses it, so no notifier instance carries over between
        /// calls.
        /// </summary>
        private ToastNotifierCompat _notifier;
        private readonly ILogger _logger;
        private readonly IDispatcherService _dispatcher;
        private readonly IMessenger _messenger;
        private readonly IConnection _serviceConnector;
        private readonly IWindowsTrayIcon _windowsTrayIcon;
        private readonly IRepositoryParameter _repo;

        /// <summary>
        /// Cleared the first time an action is parsed in a process started by a toast, so
        /// ToastActivatedAction keeps that launching action from then on.
        /// </summary>
        private bool _isFirstActivatedToast = true;

        public WindowsToastManager(ILogger logger,
                                   IDispatcherService dispatcher,
                                   IMessenger messenger,
                                   IConnection serviceConnector,
                                   IWindowsTrayIcon windowsTrayIcon,
                                   IRepositoryParameter repo)
        {
            _logger = logger;
            _dispatcher = dispatcher;
            _messenger = messenger;
            _serviceConnector = serviceConnector;
            _windowsTrayIcon = windowsTrayIcon;
            _repo = repo;
        }

        public event Action<ToastAction, ToastArguments> OnActivated;

        public ToastAction ToastActivatedAction { get; private set; } = ToastAction.Unknow;

        public bool CheckCurrentProcessWasToastActivated()
        {
            return ToastNotificationManagerCompat.WasCurrentProcessToastActivated();
        }

        public void AddIntoSchedule(ToastNotification toast, DateTime nextTime)
        {
            _notifier = ToastNotificationManagerCompat.CreateToastNotifier();

            // Removing the first scheduled toast with the same tag makes scheduling act as a
            // replace: calling this twice for one tag leaves one pending toast, at the later time.
            RemoveFromSchedule(toast.Tag);

            _logger.Info($"The toast is scheduled for {nextTime}");
            try
            {
                // Group is set equal to the tag, so the delivered toast can later be cleared with
                // RemoveFromActionCenter using that tag.
                var scheduled = new ScheduledToastNotification(toast.Content, nextTime)
                {
                    Tag = toast.Tag,
                    Group = toast.Tag
                };

                _notifier.AddToSchedule(scheduled);
                _logger.Debug("The scheduled toast is add correctly.");
            }
            catch (Exception e)
            {
                // A failure is only logged, not rethrown; any earlier entry with this tag has
                // already been removed by then.
                _logger.Warn(e, "Cannot add scheduled toast correctly");
            }
        }

        public void Register()
        {
            try
            {
                _logger.Trace("Register to toast service.");
                _logger.Trace($"WasCurrentProcessToastActivated is {CheckCurrentProcessWasToastActivated()}");

                // From here on, every toast click reaches OnToastActivated, and nothing in this
                // class unsubscribes it.
                ToastNotificationManagerCompat.OnActivated += OnToastActivated;
            }
            catch (Exception e)
            {
                _logger.Error("Toast Onactivated' problem : " + e.ToString());
            }
        }

        public void RemoveAll()
        {
            ToastNotificationManagerCompat.History.Clear();
        }

        public void RemoveFromActionCenter(string group)
        {
            ToastNotificationManagerCompat.History.RemoveGroup(group);
        }

        public void RemoveFromSchedule(string removeTarget)
        {
            _notifier = ToastNotificationManagerCompat.CreateToastNotifier();

            var scheduledNotifications = _notifier.GetScheduledToastNotifications();
            foreach (ScheduledToastNotification scheduled in scheduledNotifications)
            {
                // Tags are compared with ordinal string equality; only the first match is removed,
                // and no match leaves the schedule as it is.
                if (removeTarget == scheduled.Tag)
                {
                    _notifier.RemoveFromSchedule(scheduled);
                    break;
                }
            }
        }

        public void Show(ToastNotification toast, bool isKillingProcess = false)
        {
            try
            {
                _notifier = ToastNotificationManagerCompat.CreateToastNotifier();
                _notifier.Show(toast);
                // Runs only if Show did not throw; on an exception the catch logs it and the
                // process keeps running.
                KillItself(isKillingProcess);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Show Toast Error");
            }
        }

        private void KillItself(bool isKillingProcess)
        {
            if (isKillingProcess)
            {
                _logger.Debug("Try to kill process.");
                // Disposed before the kills because the current process may be among the targets,
                // after which nothing further runs.
                _windowsTrayIcon?.Dispose();
                foreach (var process in Process.GetProcessesByName("DriverCommand"))
                {
                    _logger.Debug("Ready to kill the target process " + process.ProcessName);
                    process.Kill();
                }
            }
        }

        public void Update(ToastNotification toast)
        {
            _notifier = ToastNotificationManagerCompat.CreateToastNotifier();
            // Pushes new data values into a toast already shown under this tag and group instead
            // of showing a new one; the update result is not checked.
            _notifier.Update(toast.Data, toast.Tag, toast.Group);
        }

        private void OnToastActivated(ToastNotificationActivatedEventArgsCompat toastArgs)
        {
            _logger.Trace("Toast is activated now.");
            // A toast clicked with no arguments gives Count 0 and only sends a VisualizeApp
            // message; otherwise an 'action' key must be present and non-empty, or the click is
            // logged and dropped.
            var arguments = ToastArguments.Parse(toastArgs.Argument);
            if (arguments.Count > 0)
            {
                if (!arguments.TryGetValue("action", out string action))
                {
                    _logger.Warn("[Null Argument] Argument's key named 'action' didn't exist.");
                    return;
                }

                if (!string.IsNullOrEmpty(action))
                {
                    _logger.Trace("Try to parse action after receive toast argument.");
                    CheckToastAction(arguments, toastArgs.UserInput);
                }
                else
                {
                    _logger.Warn("[Empty Argument] Argument's key named 'status' or 'action' is empty.");
                }
            }
            else
            {
                _dispatcher.Dispatch(() =>
                {
                    _logger.Debug("[Toast Argument] Havn't argument.");

                    var message = new MessageAction(MessageActionType.VisualizeApp);
                    _messenger.Send(message);
                });
            }
        }

        private void CheckToastAction(ToastArguments argument, ValueSet userInput)
        {
            _logger.Trace("Checking toast action now.");
            // Enum.TryParse accepts member names and numeric strings, case-sensitively: 'Feedback'
            // parses, 'feedback' fails with a warning, and an undefined number such as '99' parses
            // and reaches DoToastAction, where no case matches and only OnActivated fires.
            if (Enum.TryParse(argument["action"], out ToastAction toastAction))
            {
                _logger.Trace($"Found valid toastAction: {toastAction}");
                // The flag limits recording to the first parsed action, so later clicks in the
                // same process do not overwrite ToastActivatedAction.
                if (CheckCurrentProcessWasToastActivated() && _isFirstActivatedToast)
                {
                    ToastActivatedAction = toastAction;
                    // The feedback toast started the app: the home page opens the feedback dialog.
                    FeedbackToastActivatedHelper.WasFeedbackToastActivated = toastAction == ToastAction.Feedback;
                    _isFirstActivatedToast = false;
                }

                // The action itself runs through the dispatcher, so messaging, file updates and
                // OnActivated all happen there rather than directly in the activation callback.
                _dispatcher.Dispatch(() =>
                {
                    DoToastAction(toastAction, argument, userInput);
                });
            }
            else
            {
                _logger.Warn("Parse " + argument["action"] + " to int fail.");
            }
        }

        private void DoToastAction(ToastAction toastAction, ToastArguments argument, ValueSet userInput)
        {
            switch (toastAction)
            {
                case ToastAction.VisualizeApp:
                    _logger.Trace("Visualize the App");

                    var message = new MessageAction(MessageActionType.VisualizeApp);
                    _messenger.Send(message);
                    return;
                case ToastAction.Feedback:
                    try
                    {
                        var currentVersion = AppParameter.AppVersion;
                        var feedbackRecordFile = PathParameter.FeedbackRecordFilePath;
                        var fileIO = new JsonFileStream();
                        var feedbackRecords = fileIO.ReadFile(feedbackRecordFile);
                        if (feedbackRecords != null)
                        {
                            // The record is updated only if the current version has an entry not
                            // yet notified, so a second Feedback click writes nothing; a null read
                            // result skips it too.
                            if (feedbackRecords.Records.ContainsKey(currentVersion) && feedbackRecords.Records[currentVersion].NotifiedState == false)
                            {
                                feedbackRecords.Records[currentVersion].NotifiedState = true;
                                fileIO.WriteFile(feedbackRecords, feedbackRecordFile, false);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Read or write errors are only logged, and OnActivated is still raised
                        // afterwards.
                        _logger.Warn(e, "Cannot update feedback status correctly");
                    }
                    break;
                case ToastAction.RemindLater:
                case ToastAction.RemindLaterKeepProcess:
                    // The snooze value arrives as text of whole hours, e.g. '4' schedules the
                    // resume task 4 hours ahead; text that is not an integer skips scheduling, but
                    // the rest of the case still runs.
                    var snoozeTimeString = (string)userInput["snoozeTime"];
                    if (int.TryParse(snoozeTimeString, out int snoozeTime))
                    {
                        _logger.Info($"Remind the user to update in {snoozeTime} hour(s) later.");
                        _serviceConnector.SetResumeUpdateScheduledTask(snoozeTime);
                    }
                    else
                    {
                        _logger.Warn("Cannot get snooze time correctly for user input: " + snoozeTimeString);
                    }

                    // RemindLaterKeepProcess only schedules the reminder; plain RemindLater also
                    // pauses pending items and ends the process.
                    if (toastAction == ToastAction.RemindLater)
                    {
                        // Idle items are paused before the kill so their paused state is saved
                        // first.
                        Pause<UpdatableDriver>();
                        Pause<UpdatableWindowsKB>();
                        KillItself(true);
                    }
                    break;
            }

            _logger.Trace($"A {toastAction} toast is activated");
            // Reached for Feedback, both remind-later actions and unmatched values; VisualizeApp
            // returns early, and RemindLater may end the process in KillItself before this line.
            OnActivated.Invoke(toastAction, argument);
        }

        /// <summary>
        /// Pauses every item of type T whose State is Idle and is not yet paused, saving
        /// only the IsPause field.
        /// </summary>
        private void Pause<T>() where T : UpdatableTarget
        {
            // Items are copied to a list before GetTargets; if GetTargets returns null, ForEach is
            // skipped and nothing is paused.
            _repo.GetUpdateRepository<T>().Read()
                                          .Where(x => x.State == UpdateState.Idle && !x.IsPause)
                                          .ToList()
                                          .GetTargets()
                                          ?.ForEach(x =>
                                          {
                                              x.IsPause = true;
                                              // Each item is saved through the base
                                              // UpdatableTarget repository rather than the T
                                              // repository it was read from.
                                              _repo.GetUpdateRepository<UpdatableTarget>().Update(x, x => x.IsPause);
                                          });
        }
    }
}
