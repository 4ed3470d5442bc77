/*
 * Handles toast activations for update prompts. Initialize subscribes OnActivated to
 * ConsoleNotificationActivator.UpdateActivated. Each activation reads the reply and a
 * JSON-serialized Profile from the query string. Accepting raises UserReplied with the reply and
 * the profile. Postponing asks ContentFactory for fresh toast content for that profile and
 * schedules it.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Kernel.Event;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.QueryStringDotNET;
using Microsoft.Toolkit.Uwp.Notifications;
using Newtonsoft.Json;
using NLog;
using System;

namespace IxmeNix.Kernel.Notification
{
    public class UpdateActionReceiver : PostponeActionReceiver
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Overwritten on every activation; it holds the profile that the current reply refers to.
        /// </summary>
        private Profile _profile;

        /// <summary>
        /// Must be set before a postponed reply arrives, because DoPostponeAction calls it without
        /// a null check.
        /// </summary>
        public ToastContentFactoryBase ContentFactory { get; set; }
        public override event Action<UserRepliedEventArgs> UserReplied;

        public UpdateActionReceiver()
        {
            ComboxId = "update_combobox";
        }

        public void Initialize()
        {
            _logger.Trace("UpdateActionReceiver subscribe static notification activator method.");
            ConsoleNotificationActivator.UpdateActivated += OnActivated;
        }

        public void OnActivated(QueryString args, NotificationUserInput userInput, string appUserModelId)
        {
            _logger.Trace("Update action receiver activated with argument: " + args);
            AnalyzeUserSelection(args, userInput, appUserModelId);
        }

        protected override void ParseInvokeArgument(QueryString args)
        {
            ParseInvokedArgs(args, ToastQueryStringKey.UserReply, out string userReplyString);
            ParseUserReply(userReplyString);

            ParseInvokedArgs(args, ToastQueryStringKey.Profile, out string profileString);
            // JsonConvert returns null for the JSON text null, in which case a null profile is
            // passed on.
            _profile = JsonConvert.DeserializeObject<Profile>(profileString);
        }

        protected override void DoAcceptAction()
        {
            _logger.Info("[Notification] Got user permission to update {0}", _profile);
            // With no subscribers, an accepted reply is only logged.
            if (UserReplied != null)
            {
                _logger.Trace("[Notification] Receive event from notificaiton COM. Raise UserReplied event.");
                UserReplied?.Invoke(new UserRepliedEventArgs(Reply, _profile));
            }
            else
            {
                _logger.Trace("[Notification] Receive event from notificaiton COM");
            }
        }

        protected override void DoPostponeAction(PostponeOption postponeOption)
        {
            _logger.Info("Postpone {0} to update {1}", postponeOption, _profile);
            var scheduledToastContent = ContentFactory.GenerateContent(_profile);
            AddScheduledToast(scheduledToastContent, postponeOption);
        }
    }
}
