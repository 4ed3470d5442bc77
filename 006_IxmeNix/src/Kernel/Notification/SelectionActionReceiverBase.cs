/*
 * Shared parsing helpers for toast action receivers: reading required query-string keys, turning
 * the reply string into Reply, and fetching the user's combo box selection by ComboxId. Each
 * helper throws when its input is missing or invalid, instead of returning a default.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Kernel.Event;
using Microsoft.QueryStringDotNET;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Collections.Generic;

namespace IxmeNix.Kernel.Notification
{
    public abstract class SelectionActionReceiverBase : IToastActionReceiver
    {
        public abstract event Action<UserRepliedEventArgs> UserReplied;

        /// <summary>
        /// When non-empty, this value replaces the real combo box selection, and the user input is
        /// not consulted at all.
        /// </summary>
        internal string FakeComboboxSelectedValue {  get; set; }
        protected string ComboxId { get; set; }
        protected UserReply Reply { get; set; }

        protected string GetSelectedItemsIfValid(NotificationUserInput userInput)
        {
            string selectedItem;
            if (string.IsNullOrEmpty(FakeComboboxSelectedValue))
            {
                if (userInput.ContainsKey(ComboxId))
                {
                    selectedItem = userInput[ComboxId];
                }
                else
                {
                    throw new KeyNotFoundException("User input can not found key: " + ComboxId);
                }
            }
            else
            {
                selectedItem = FakeComboboxSelectedValue;
            }

            return selectedItem;
        }

        protected void ParseUserReply(string userReplyString)
        {
            // Reply keeps its previous value when parsing fails, because the exception is thrown
            // before any assignment.
            if (Enum.TryParse(userReplyString, out UserReply reply))
            {
                Reply = reply;
            }
            else
            {
                throw new ArgumentException("Invalid user reply: " + userReplyString);
            }
        }

        protected void ParseInvokedArgs(QueryString args, ToastQueryStringKey key, out string value)
        {
            // Keys are looked up by the enum member's name; for example,
            // ToastQueryStringKey.UserReply is looked up as "UserReply".
            string queryStringKey = key.ToString();
            if (args.Contains(queryStringKey))
            {
                value = args[queryStringKey];
            }
            else
            {
                throw new KeyNotFoundException("Query string does not contains specified key: " + key.ToString());
            }
        }
    }
}
