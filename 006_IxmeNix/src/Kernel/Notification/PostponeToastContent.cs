using System.Collections.Generic;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.QueryStringDotNET;
using Newtonsoft.Json;

namespace IxmeNix.Kernel.Notification
{
    /// <summary>
    /// A toast asking about one software: the left button accepts, the right one postpones by the
    /// option chosen in the box. Both buttons carry their reply in ToastQueryStringKey pairs that
    /// ConsoleNotificationActivator passes to the receiver of the toast type. Tagged with the
    /// software name, which UpdatePostActionGenerator clears once the software is updated.
    /// </summary>
    public abstract class PostponeToastContent : SelectionToastContentBase
    {
        private readonly string _softwareName;

        protected PostponeToastContent(string softwareName, string selectionBoxId, string acceptText, ToastActionType type, params (ToastQueryStringKey Key, string Value)[] pairs)
        {
            _softwareName = softwareName;
            Title = softwareName;
            SelectionBoxId = selectionBoxId;
            SelectionHeader = "Remind me in";
            SelectedItems = new Dictionary<string, string>
            {
                [PostponeOption.Postpone_10mins.ToString()] = "10 minutes",
                [PostponeOption.Postpone_1hour.ToString()] = "1 hour",
                [PostponeOption.Postpone_6hour.ToString()] = "6 hours"
            };
            DefaultSelectionBoxItemId = PostponeOption.Postpone_1hour.ToString();
            LeftButtonContext = acceptText;
            LeftButtonArgs = Arguments(type, UserReply.Accept, pairs);
            RightButtonContext = "Later";
            RightButtonArgs = Arguments(type, UserReply.Postpone, pairs);
        }

        public override string Tag => _softwareName;

        private static string Arguments(ToastActionType type, UserReply reply, (ToastQueryStringKey Key, string Value)[] pairs)
        {
            var args = new QueryString()
                .Add(ToastQueryStringKey.ToastType.ToString(), type.ToString())
                .Add(ToastQueryStringKey.UserReply.ToString(), reply.ToString());
            foreach (var (key, value) in pairs)
            {
                args.Add(key.ToString(), value);
            }

            return args.ToString();
        }
    }

    /// <summary>
    /// Offers a profile; the buttons reach UpdateActionReceiver with the profile as JSON.
    /// </summary>
    public class UpdateToastContent : PostponeToastContent
    {
        public UpdateToastContent(Profile profile)
            : base(profile.Model, "update_combobox", "Update", ToastActionType.Update, (ToastQueryStringKey.Profile, JsonConvert.SerializeObject(profile)))
        {
            Description = $"Version {profile.Version} is ready to install.";
            InitializeContent();
        }
    }

    /// <summary>
    /// Arguments: the profile.
    /// </summary>
    public class UpdateToastContentFactory : ToastContentFactoryBase
    {
        public override ToastContentBase GenerateContent(params object[] args)
        {
            return new UpdateToastContent((Profile)args[0]);
        }
    }

    /// <summary>
    /// Asks to run an updated software's post action, e.g. interpreter "O" with context "R"
    /// (restart); the buttons reach ConsumerPostActionReceiver.
    /// </summary>
    public class PostActionToastContent : PostponeToastContent
    {
        public PostActionToastContent(string softwareName, string interpreterKey, string actionContext)
            : base(softwareName, "reboot_combobox", "Now", ToastActionType.PostAction,
                   (ToastQueryStringKey.SoftwareName, softwareName), (ToastQueryStringKey.ActionInterpreter, interpreterKey), (ToastQueryStringKey.ActionContext, actionContext))
        {
            Description = $"{softwareName} was updated. The computer must {(actionContext == "S" ? "shut down" : "restart")} to finish.";
            InitializeContent();
        }
    }

    /// <summary>
    /// Arguments: the software name (or toast title), the interpreter key and the action context.
    /// </summary>
    public class PostActionToastContentFactory : ToastContentFactoryBase
    {
        public override ToastContentBase GenerateContent(params object[] args)
        {
            return new PostActionToastContent((string)args[0], (string)args[1], (string)args[2]);
        }
    }
}
