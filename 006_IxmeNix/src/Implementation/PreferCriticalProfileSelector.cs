using System.Collections.Generic;
using System.Linq;
using DalneLia.Collections;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Picks at most one profile: the newest critical candidate, otherwise the newest optional one.
    /// </summary>
    public class PreferCriticalProfileSelector : IUpdateDataSelector
    {
        public virtual List<Profile> Select(ProfileCandidates candidates)
        {
            var result = new List<Profile>();
            if (candidates == null) return result;

            var selected = GetCriticalCandidates(candidates).FirstOrDefault() ?? GetOptionalCandidiates(candidates).FirstOrDefault();
            if (selected != null)
            {
                result.Add(selected);
            }

            return result;
        }

        /// <summary>
        /// Newest version first; the server lists the candidates by upload date.
        /// </summary>
        protected List<Profile> GetCriticalCandidates(ProfileCandidates candidates)
        {
            return GetCandidates(candidates, PackagePriority.Critical);
        }

        protected List<Profile> GetOptionalCandidiates(ProfileCandidates candidates)
        {
            return GetCandidates(candidates, PackagePriority.Optional);
        }

        private static List<Profile> GetCandidates(ProfileCandidates candidates, PackagePriority priority)
        {
            return candidates.Profiles.OrEmptyIfNull().Where(x => x.Priority == priority).OrderByDescending(x => x).ToList();
        }
    }
}
