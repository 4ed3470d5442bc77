/*
 * Declares choosing the Profile list for a QueryType out of a PolicyResponse;
 * UpdatableProfileGenerator treats null as no profiles.
 */
using IxmeNix.Kernel.WebAPI;
using IxmeNix.Kernel.WebAPI.V2;
using System.Collections.Generic;

namespace IxmeNix.Kernel
{
    public interface IProfileSelector
    {
        List<Profile> Select(QueryType type, PolicyResponse policyResponse);
    }
}
