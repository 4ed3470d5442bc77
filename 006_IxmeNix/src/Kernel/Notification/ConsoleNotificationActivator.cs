using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using System;
using System.Runtime.InteropServices;

namespace IxmeNix.Kernel.Notification
{
    /// <summary>
    /// Handles activation from a user interacting with toast.
    /// This class must be COM visible and have a GUID that matches AppUserModelId.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(NotificationActivator.INotificationActivationCallback))]
    [Guid("E52D9977-A740-4124-B82B-3569B98511BA"), ComVisible(true)]
    public class ConsoleNotificationActivator : NotificationActivator
    {
        /// <summary>
        /// Register this event to listen change to update when the toast user interacted.
        /// </summary>
        public static event Action<Microsoft.QueryStringDotNET.QueryString, NotificationUserInput, string> UpdateActivated;
        /// <summary>
        /// Register this event to listen change to do post action when the toast user interacted.
        /// </summary>
        public static event Action<Microsoft.QueryStringDotNET.QueryString, NotificationUserInput, string> PostActionActivated;

        /// <summary>
        /// Register this event to listen change to Awake app main UI when the toast user interacted.
        /// </summary>
        public static event Action AwakeAppMainUIActivated;

        /// <summary>
        /// Handles toast clicks arriving through COM.
        /// </summary>
        internal static ILogger Logger = LogManager.GetCurrentClassLogger();
        public override void OnActivated(string invokedArgs, NotificationUserInput userInput, string appUserModelId)
        {
            try
            {
                // The COM call must not throw, so every failure is caught and logged below.
                Logger.Trace("[Notification] COM toast activated with args [{0}]", invokedArgs);

                if (string.IsNullOrEmpty(invokedArgs))
                {
                    Logger.Info("[Notification] Ignore user reply because of empty invoked argument.");
                    return;
                }

                // Parse arguments
                var args = Microsoft.QueryStringDotNET.QueryString.Parse(invokedArgs);
                // The toast type key must be present and name a ToastActionType, or the argument
                // error is only logged.
                var sType = args[ToastQueryStringKey.ToastType.ToString()];
                if (!Enum.TryParse(sType, out ToastActionType type))
                    throw new ArgumentException($"Invalid toast type: {sType}");

                Logger.Info("[Notification] The toast has interacted with [{0}] type.", type);

                switch (type)
                {
                    case ToastActionType.Update:
                        // Handlers are optional, and when none is registered the click is dropped
                        // silently.
                        UpdateActivated?.Invoke(args, userInput, appUserModelId);
                        break;
                    case ToastActionType.PostAction:
                        PostActionActivated?.Invoke(args, userInput, appUserModelId);
                        break;
                    case ToastActionType.AwakeAppMainUI:
                        AwakeAppMainUIActivated?.Invoke();
                        break;
                    default:
                        Logger.Warn("[Notification] Undefined toat type: {0}", type);
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        internal static void Clear()
        {
            // AwakeAppMainUIActivated is not reset here.
            PostActionActivated = null;
            UpdateActivated = null;
        }
    }
}
