/*
 * Turns toast replies into permission events. The constructor subscribes Generate to the
 * receiver's UserReplied event. Each reply is first saved through WriteUserReply. Any reply other
 * than Decline or Dismiss then raises GotUserPermission with the inquired profile.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.Event;
using IxmeNix.Kernel.Notification;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Interface;
using NLog;
using System;

namespace IxmeNix.Implementation
{
    public class AcceptedProfileGenerator : IAcceptedProfileGenerator
    {
        private readonly IUpdateDatabase _userReplyStatusController;
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public event Action<Profile> GotUserPermission;

        public AcceptedProfileGenerator(IToastActionReceiver actionReceiver, IUpdateDatabase userReplyStatusController)
        {
            _userReplyStatusController = userReplyStatusController;

            _logger.Trace("Accepted profile generator subscribe UserReplied event of update action receiver.");
            actionReceiver.UserReplied += Generate;
        }

        public void Generate(UserRepliedEventArgs arg)
        {
            try
            {
                var profile = arg.InquireredProfile;
                var userReply = arg.Reply;
                _userReplyStatusController.WriteUserReply(profile, userReply);
                _logger.Trace("User replied [{0}] for {1}", userReply, profile);

                // Everything except Decline and Dismiss counts as permission, so Accept,
                // AcceptQueryOnly and None all raise the event.
                if (userReply != UserReply.Decline && userReply != UserReply.Dismiss)
                {
                    RaiseGotUserPermission(arg);
                }
            }
            catch (Exception ex)
            {
                // Failures from the database write or from a GotUserPermission subscriber are
                // logged here and do not reach the code that raised UserReplied.
                _logger.Error(ex);
            }
        }

        private void RaiseGotUserPermission(UserRepliedEventArgs arg)
        {
            var profile = arg.InquireredProfile;
            _logger.Info("Accepted profile generated {0}", profile);
            GotUserPermission?.Invoke(profile);
        }
    }
}
