/*
 * Declares a generator that takes user-reply event data and raises GotUserPermission with a
 * Profile.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Event;
using IxmeNix.Kernel.WebAPI.V2;
using System;

namespace IxmeNix.Interface
{
    public interface IAcceptedProfileGenerator
    {
        event Action<Profile> GotUserPermission;

        void Generate(UserRepliedEventArgs arg);
    }
}
