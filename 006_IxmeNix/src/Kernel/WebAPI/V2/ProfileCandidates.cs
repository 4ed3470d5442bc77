/*
 * Groups profiles; ToString gives empty text for none, otherwise the count, then the first
 * profile's Model and Priority, then "profile".
 */
using System.Collections.ObjectModel;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class ProfileCandidates
    {
        public Collection<Profile> Profiles { get; set; }

        public override string ToString()
        {
            return $@"{(Profiles.Count == 0 ? "" : $"{Profiles.Count.ToString()} {Profiles[0].Model} {Profiles[0].Priority} profile")}";
        }
    }
}
