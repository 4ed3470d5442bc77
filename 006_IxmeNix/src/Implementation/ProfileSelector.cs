/*
 * Runs the injected data selector once per candidate list of a policy response. Before each call
 * it keeps only the profiles of the queried category, and it joins the selections into one list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalneLia.Collections;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Runs the data selector over each candidate list of a response, on the profiles of the
    /// queried category.
    /// </summary>
    public class ProfileSelector : IProfileSelector
    {
        private readonly IUpdateDataSelector _dataSelector;

        public ProfileSelector(IUpdateDataSelector dataSelector)
        {
            _dataSelector = dataSelector;
        }

        public List<Profile> Select(QueryType type, PolicyResponse policyResponse)
        {
            var result = new List<Profile>();
            // A null response or a null Softwares list yields an empty result.
            foreach (var candidates in (policyResponse?.Softwares).OrEmptyIfNull())
            {
                // Filtering first means a selector that picks a single profile cannot choose one
                // of another category, which would leave this category with nothing from that
                // list.
                var sameCategory = candidates.Profiles.OrEmptyIfNull().Where(x => x.Category == (int)type).ToList();
                result.AddRange(_dataSelector.Select(new ProfileCandidates() { Profiles = new Collection<Profile>(sameCategory) }).OrEmptyIfNull());
            }

            return result;
        }
    }
}
