/*
 * Carries a user's reply to a notification, together with the profile it concerns, to UserReplied
 * subscribers.
 */
using IxmeNix.Kernel.WebAPI.V2;
using System;
using System.Collections.Generic;

namespace IxmeNix.Kernel.Event
{
    public class UserRepliedEventArgs : EventArgs
    {
        public UserRepliedEventArgs(UserReply userReply, Profile profile)
        {
            Reply = userReply;
            InquireredProfile = profile;
        }

        public UserReply Reply { get; private set; }
        public Profile InquireredProfile { get; private set; }

        /// <summary>
        /// Two instances are equal when the replies match and the profiles are equal under
        /// Profile's default equality comparer.
        /// </summary>
        public override bool Equals(object obj)
        {
            var args = obj as UserRepliedEventArgs;
            return args != null &&
                   Reply == args.Reply &&
                   EqualityComparer<Profile>.Default.Equals(InquireredProfile, args.InquireredProfile);
        }
    }
}
