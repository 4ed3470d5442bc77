/*
 * Declares picking a list of Profile entries out of ProfileCandidates.
 */
using IxmeNix.Kernel.WebAPI.V2;
using System.Collections.Generic;

namespace IxmeNix.Interface
{
    public interface IUpdateDataSelector
    {
        List<Profile> Select(ProfileCandidates candidate);
    }
}
