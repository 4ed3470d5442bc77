/*
 * Turns finished update tasks into notifications. For each task, it first clears the scheduled and
 * action-center toasts for that task's software name. Then, only for non-self-update tasks whose
 * update succeeded, it marks the task finished in the update database and parses the task's
 * command into key/value pairs, showing one toast per pair from the content factory. The list
 * overload handles each task the same way but groups tasks by command, so one set of toasts covers
 * them all. Parsing walks the uppercased command left to right, consuming it through ref
 * parameters.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.Notification;
using IxmeNix.Kernel.WebAPI.V2;
using NLog;
using NLog.Fluent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxmeNix.Implementation
{
    public class UpdatePostActionGenerator : IUpdatePostActionGenerator
    {
        private readonly IUpdateDatabase _taskStatusLogger;
        private readonly IToastNotifier _toastNotifier;
        private readonly ToastContentFactoryBase _toastContentFactory;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public UpdatePostActionGenerator(
            IUpdateDatabase taskStatusLogger,
            IToastNotifier toastNotifier,
            ToastContentFactoryBase toastContentFactory)
        {
            _taskStatusLogger = taskStatusLogger;
            _toastNotifier = toastNotifier;
            _toastContentFactory = toastContentFactory;
        }

        public void Generate(UpdateTask task, UpdateResult updateAppStatus = UpdateResult.Success)
        {
            // Clearing runs before the status check, so self-updates and failed updates also lose
            // their old toasts even though no new ones are shown.
            ResetToastAction(task);

            if (!task.IsSelfUpdate && updateAppStatus == UpdateResult.Success)
            {
                _taskStatusLogger.MarkFinished(task);
                _logger.Trace("Mark status as Finished for {0}.", task);

                if (!string.IsNullOrEmpty(task.Command))
                {
                    GenerateUpdateToast(task);
                }
                else
                {
                    _logger.Trace("{0} doesn't has post action.", task);
                }
            }
        }

        public void Generate(List<UpdateTask> tasks, UpdateResult updateAppStatus = UpdateResult.Success)
        {
            foreach (var item in tasks)
            {
                ResetToastAction(item);

                if (!item.IsSelfUpdate && updateAppStatus == UpdateResult.Success)
                {
                    _taskStatusLogger.MarkFinished(item);
                    _logger.Trace("Mark status as Finished for {0}.", item);
                }
            }

            // Non-self-update tasks sharing one command get a single toast titled with the count,
            // e.g. "3 APPs"; as for one task, only when the update succeeded.
            var taskGroupsByCommand = tasks.Where(task => !task.IsSelfUpdate && updateAppStatus == UpdateResult.Success).GroupBy(task => task.Command).Where(g => !string.IsNullOrEmpty(g.Key));

            // Grouping compares raw commands, so commands that differ only in case form separate
            // groups even though parsing later uppercases both.
            foreach (var taskGroup in taskGroupsByCommand)
            {
                if (taskGroup.Count() == 1)
                {
                    // A lone task keeps its software name as the toast title.
                    GenerateUpdateToast(taskGroup.First());
                }
                else
                {
                    GenerateUpdateToast(taskGroup.Count() + " APPs", taskGroup.Key);
                }
            }
        }

        private void GenerateUpdateToast(UpdateTask task)
        {
            var command = task.Command.ToUpper();
            GenerateUpdateToast(task.SoftwareName, command);
        }

        private void GenerateUpdateToast(string title, string command)
        {
            command = command.ToUpper();

            // Worked trace for "a=1 b=2": it is uppercased to "A=1 B=2", giving key "A" with rest
            // "1 B=2", then value "1" with rest "B=2". Next comes key "B" and value "2", leaving
            // an empty rest, so two toasts are shown.
            while (command.Length > 0)
            {
                var contextKey = GetContextKey(ref command);
                var contextValue = GetContextValue(ref command);

                // Only one-character values are accepted; a longer one throws, and toasts from
                // earlier pairs in the same command have already been shown by then.
                if (contextValue.Length == 1)
                {
                    InterpretToastContent(title, contextKey, contextValue);
                }
                else
                {
                    throw new ArgumentException("Invalid command: ", command);
                }
            }
        }

        private void ResetToastAction(UpdateTask task)
        {
            _toastNotifier.RemoveFromSchedule(task.SoftwareName);
            _toastNotifier.RemoveFromActionCenter(task.SoftwareName);
        }

        private void InterpretToastContent(string title, string contextKey, string contextValue)
        {
            var content = _toastContentFactory.GenerateContent(title, contextKey, contextValue);
            _toastNotifier.Show(content);
        }

        private static string GetContextValue(ref string command)
        {
            // A single space separates pairs; without one, the remaining command becomes the last
            // value and the loop ends.
            var spaceIndex = command.IndexOf(" ");
            string contextValue;
            if (spaceIndex == -1)
            {
                contextValue = command;
                command = "";
            }
            else
            {
                contextValue = command.Substring(0, spaceIndex);
                command = command.Substring(spaceIndex + 1);
            }

            return contextValue;
        }

        private static string GetContextKey(ref string command)
        {
            var contextKey = command.Substring(0, 1);
            // The character right after the key is skipped unread, whatever it is.
            command = command.Substring(2);
            return contextKey;
        }
    }
}
