using DriverCommand.Core.Kernel.Parameter;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using Microsoft.Win32.TaskScheduler;
using NLog;
using System;
using System.Globalization;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Sets or removes the scheduled tasks that start the app in the background for the user who
    /// asked: the automatic check (task name, day, time, local-time flag from the IT setting), the
    /// resume after a pause, the recheck of unfinished updates at sign-in and the redo of a check
    /// that found no network.
    /// </summary>
    class ScheduledTaskCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan RedoDelay = TimeSpan.FromHours(1);
        private readonly ServiceType _serviceType;
        private readonly string[] _args;
        private readonly string _userName;

        public ScheduledTaskCommand(ServiceType serviceType, string[] args, string userName)
        {
            _serviceType = serviceType;
            _args = args;
            _userName = userName;
        }

        public string Execute()
        {
            _logger.Info($"Set scheduled task: {_serviceType}");
            switch (_serviceType)
            {
                case ServiceType.RunRssVersionCheckEveryTwoHours:
                case ServiceType.RunRssVersionCheckEveryDay:
                case ServiceType.RunRssVersionCheckEveryWeek:
                    Register(_args[0], GetCheckTrigger(), ArgumentParameter.ArgForBackgroundMode);
                    break;
                case ServiceType.SetResumeUpdateScheduledTask:
                    Register(ScheduleParameter.ResumeTaskName, new TimeTrigger(DateTime.Now.AddHours(int.Parse(_args[0]))), ArgumentParameter.ArgForBackgroundModeWithCheckingUpdateStatus);
                    break;
                case ServiceType.RemoveResumeUpdateScheduledTask:
                    TaskService.Instance.RootFolder.DeleteTask(ScheduleParameter.ResumeTaskName, false);
                    break;
                case ServiceType.SetReCheckUnfinishedScheduledTask:
                    Register(ScheduleParameter.ScheduledUnfinishedTaskName, new LogonTrigger { UserId = _userName }, ArgumentParameter.ArgForBackgroundModeWithCheckingUpdateStatus);
                    break;
                case ServiceType.SetRedoScheduledTask:
                    Register(ScheduleParameter.ScheduledTaskName + "_Redo", new TimeTrigger(DateTime.Now.Add(RedoDelay)), ArgumentParameter.ArgForBackgroundMode);
                    break;
                case 0 when _args.Length > 0:
                    // A check frequency without a scheduled check: its task goes away.
                    TaskService.Instance.RootFolder.DeleteTask(_args[0], false);
                    break;
                default:
                    throw new NotSupportedException($"The service does not serve {_serviceType}.");
            }
            return "";
        }

        /// <summary>
        /// Day is 0 (Sunday) to 6 and is read only for the weekly check; the time is of the day,
        /// in UTC when the local-time flag is false.
        /// </summary>
        private Trigger GetCheckTrigger()
        {
            var time = TimeSpan.Parse(_args[2], CultureInfo.InvariantCulture);
            var start = bool.Parse(_args[3])
                ? DateTime.Today.Add(time)
                : DateTime.SpecifyKind(DateTime.UtcNow.Date.Add(time), DateTimeKind.Utc).ToLocalTime();
            switch (_serviceType)
            {
                case ServiceType.RunRssVersionCheckEveryTwoHours:
                    return new TimeTrigger(start) { Repetition = new RepetitionPattern(TimeSpan.FromHours(2), TimeSpan.Zero) };
                case ServiceType.RunRssVersionCheckEveryWeek:
                    int.TryParse(_args[1], out var day);
                    return new WeeklyTrigger((DaysOfTheWeek)(1 << day)) { StartBoundary = start };
                default:
                    return new DailyTrigger { StartBoundary = start };
            }
        }

        private void Register(string taskName, Trigger trigger, string appArgument)
        {
            var definition = TaskService.Instance.NewTask();
            definition.RegistrationInfo.Description = AppParameter.AppName;
            definition.Triggers.Add(trigger);
            definition.Actions.Add(new ExecAction(PathParameter.AppAssemblyFullPath, appArgument, PathParameter.AppProgramFolderPath));
            definition.Settings.StartWhenAvailable = true;
            // The app runs in the user's session, where it can show its window and toasts.
            TaskService.Instance.RootFolder.RegisterTaskDefinition(taskName, definition, TaskCreation.CreateOrUpdate, _userName, null, TaskLogonType.InteractiveToken);
            _logger.Info($"Scheduled task {taskName} is set.");
        }
    }
}
