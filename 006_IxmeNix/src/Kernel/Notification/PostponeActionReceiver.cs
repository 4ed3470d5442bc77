/*
 * Template for toast receivers that offer accept or postpone. AnalyzeUserSelection first lets the
 * subclass parse the query string, which must set Reply. A Postpone reply then has its combo box
 * choice read as a PostponeOption and passed to DoPostponeAction; every other reply goes to
 * DoAcceptAction.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Utility;
using Microsoft.QueryStringDotNET;
using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using System;

namespace IxmeNix.Kernel.Notification
{
    public abstract class PostponeActionReceiver : SelectionActionReceiverBase
    {
        /// <summary>
        /// Must be assigned before a postponed reply is handled, because AddScheduledToast calls it
        /// directly.
        /// </summary>
        public IToastNotifier ToastNotifier { get; set; }

        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        protected abstract void ParseInvokeArgument(QueryString args);

        protected abstract void DoAcceptAction();

        protected abstract void DoPostponeAction(PostponeOption postponeOption);

        protected void AnalyzeUserSelection(QueryString args, NotificationUserInput userInput, string appUserModelId)
        {
            ParseInvokeArgument(args);

            if (Reply == UserReply.Postpone)
            {
                var postponeOption = ParsePostponeOption(userInput);
                _logger.Trace("Got Postpone option: {0}", postponeOption);
                DoPostponeAction(postponeOption);
            }
            else
            {
                DoAcceptAction();
            }
        }

        protected PostponeOption ParsePostponeOption(NotificationUserInput userInput)
        {
            var selectedValue = GetSelectedItemsIfValid(userInput);
            // Enum.TryParse accepts a member name or any integer string. Anything else throws
            // ArgumentException.
            if (Enum.TryParse(selectedValue, out PostponeOption postponeOption))
            {
                return postponeOption;
            }

            throw new ArgumentException("Invalid selected postpone option: " + selectedValue);
        }

        protected void AddScheduledToast(ToastContentBase scheduledToastContent, PostponeOption postponeOption)
        {
            var tag = scheduledToastContent != null ? scheduledToastContent.Tag : "";
            var group = scheduledToastContent != null ? scheduledToastContent.Group : "";
            // The reminder time is the local clock at handling time, moved forward by the chosen
            // option.
            var reminderTime = DatetimeHelper.IncreaseByPostponeOption(postponeOption, DateTime.Now);
            ToastNotifier.AddToSchedule(scheduledToastContent, reminderTime, tag, group);
        }
    }
}
