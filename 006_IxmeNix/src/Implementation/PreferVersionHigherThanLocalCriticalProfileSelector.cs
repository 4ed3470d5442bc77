/*
 * Picks at most one profile to offer for update: the first critical candidate if its remote
 * version is newer than the installed one, otherwise the first optional candidate under the same
 * test. The candidate lists come from the base class helpers GetCriticalCandidates and
 * GetOptionalCandidiates. The installed version is read from the standard MSI searcher of the
 * injected AppProductSearcher, with the non-standard MSI searcher as a fallback.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using IxmeNix.Interface;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Implementation
{
    public class PreferVersionHigherThanLocalCriticalProfileSelector : PreferCriticalProfileSelector
    {
        private readonly AppProductSearcher _productSearcher;

        public PreferVersionHigherThanLocalCriticalProfileSelector(AppProductSearcher productSearcher)
        {
            _productSearcher = productSearcher;
        }

        /// <summary>
        /// Only the head of each list is compared. If the first critical candidate is not newer,
        /// later critical candidates are not tried and the optional head is checked instead. A null
        /// input or no newer head gives an empty list.
        /// </summary>
        public override List<Profile> Select(ProfileCandidates candidates)
        {
            var result = new List<Profile>();

            if (candidates == null) return result;
            Profile selected = null;

            var criticalCandidates = GetCriticalCandidates(candidates);

            if (criticalCandidates.Count > 0)
            {
                var critical = criticalCandidates.First();
                // Exceptions from GetLocalVersion and from parsing the remote version are not
                // caught here, so they leave Select.
                var localVersion = GetLocalVersion(critical.ProductCode);
                selected = SelectRemoteNewerVersion(critical, localVersion);
            }

            if (selected == null)
            {
                var optionalCandidates = GetOptionalCandidiates(candidates);

                if (optionalCandidates.Count > 0)
                {
                    var optional = optionalCandidates.First();
                    var localVersion = GetLocalVersion(optional.ProductCode);
                    selected = SelectRemoteNewerVersion(optional, localVersion);
                }
            }

            if (selected != null)
            {
                result.Add(selected);
            }

            return result;
        }

        /// <summary>
        /// The comparison is strict: remote "2.1.1" against local 2.1.0 is selected, but "2.1.0"
        /// against 2.1.0 gives null. System.Version also ranks "2.1" below "2.1.0", because a
        /// missing build number counts as -1.
        /// </summary>
        private Profile SelectRemoteNewerVersion(Profile remoteLatest, Version leastVersion)
        {
            Profile result = null;
            var remoteVersion = new Version(remoteLatest.Version);

            if (remoteVersion > leastVersion)
            {
                result = remoteLatest;
            }

            return result;
        }

        private Version GetLocalVersion(string productCode)
        {
            try
            {
                // Any exception here, from lookup or version parsing, switches to the non-standard
                // searcher.
                return new Version(_productSearcher.StandardMsiPackageSearcher.GetUpdateRequest(productCode).CurrentVersion);
            }
            catch
            {
                var request = _productSearcher.NonStandardMsiPackageSearcher.GetUpdateRequest(productCode);
                var msg = $"{productCode} has not been installed. Cannot find update request.";
                // These checks use the message saying the product is not installed when neither
                // searcher supplies a request with a version.
                DalneLia.CCSystem.Validator.ArgumentValidator.NotNull(request, nameof(request), msg);
                DalneLia.CCSystem.Validator.ArgumentValidator.NotNullOrEmpty(request.CurrentVersion, "localVersion", msg);
                return new Version(request.CurrentVersion);
            }
        }
    }
}
