/*
 * Holds the Softwares list of profile candidates, which starts empty rather than null.
 */
using System.Collections.ObjectModel;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class PolicyResponse
    {
        public PolicyResponse() { }
        public Collection<ProfileCandidates> Softwares { get; set; } = new Collection<ProfileCandidates>();
    }
}
