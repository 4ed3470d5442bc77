/*
 * Handles toast activations for post-update actions such as a reboot. Initialize subscribes
 * OnActivated to ConsoleNotificationActivator.PostActionActivated. Each activation runs under a
 * lock and goes to the base AnalyzeUserSelection, which fills Reply and the fields below from the
 * query string. An accepted reply builds an interpreter from the interpreter key and runs the
 * action context. A postponed reply rebuilds the toast content from the same values and schedules
 * it again.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Kernel.Event;
using IxmeNix.Kernel.Interpreter;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Utility;
using Microsoft.QueryStringDotNET;
using Microsoft.Toolkit.Uwp.Notifications;
using Newtonsoft.Json;
using NLog;
using System;

namespace IxmeNix.Kernel.Notification
{
    public class ConsumerPostActionReceiver : PostponeActionReceiver
    {
        private readonly InterpreterFactoryBase _interpreterFactory;
        private readonly ToastContentFactoryBase _rebootToastContentFactory;
        /// <summary>
        /// Every activation overwrites the parsed fields, so the lock keeps one activation's
        /// parsing and acting from mixing with another's.
        /// </summary>
        private readonly object _activateLock = new object();

        private readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        private string _interpreterKey;
        private string _actionContext;
        private string _softwareName;

        public override event Action<UserRepliedEventArgs> UserReplied;

        public ConsumerPostActionReceiver(
            InterpreterFactoryBase interpreterFactory,
            ToastContentFactoryBase taostContentFactory)
        {
            // Key of the postpone combo box, read from the user input when the reply is Postpone.
            ComboxId = "reboot_combobox";
            _interpreterFactory = interpreterFactory;
            _rebootToastContentFactory = taostContentFactory;
        }

        public void Initialize()
        {
            ConsoleNotificationActivator.PostActionActivated += OnActivated;
        }

        public void OnActivated(QueryString args, NotificationUserInput userInput, string appUserModelId)
        {
            _logger.Trace("Consumer post action receiver activated with argument: " + args);
            lock (_activateLock)
            {
                AnalyzeUserSelection(args, userInput, appUserModelId);
            }
        }

        protected override void ParseInvokeArgument(QueryString args)
        {
            ParseInvokedArgs(args, ToastQueryStringKey.UserReply, out var userReplyString);
            ParseUserReply(userReplyString);

            ParseInvokedArgs(args, ToastQueryStringKey.SoftwareName, out _softwareName);

            ParseInvokedArgs(args, ToastQueryStringKey.ActionInterpreter, out var interpreterKey);
            // The interpreter key and action context must be non-empty before any action runs. The
            // software name is stored unchecked and feeds only the logs and the rescheduled toast.
            _interpreterKey = ArgumentValidator.NotNullOrEmpty(interpreterKey, nameof(interpreterKey));

            ParseInvokedArgs(args, ToastQueryStringKey.ActionContext, out var actionContext);
            _actionContext = ArgumentValidator.NotNullOrEmpty(actionContext, nameof(actionContext));
        }

        protected override void DoAcceptAction()
        {
            // Replies other than Accept that are not Postpone end up here and do nothing.
            if (Reply == UserReply.Accept)
            {
                var interpreter = _interpreterFactory.GenerateInterpreter(_interpreterKey);
                ArgumentValidator.NotNull(interpreter, nameof(interpreter));
                _logger.Info($"{interpreter.GetType()} interpret action with argument {_actionContext} for {_softwareName}");
                interpreter.Interpret(_actionContext);
            }
        }

        protected override void DoPostponeAction(PostponeOption postponeOption)
        {
            _logger.Trace("Postpone {0} to reboot computer for {1}", postponeOption, _softwareName);
            var rebootToast = _rebootToastContentFactory.GenerateContent(_softwareName, _interpreterKey, _actionContext);
            AddScheduledToast(rebootToast, postponeOption);
        }
    }
}
