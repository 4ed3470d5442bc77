/*
 * Builds hotfix update policies. CheckUpdateRequirement decides whether a check is due, and
 * MakeDecision turns the queried product codes into requests. Both read the update mode from the
 * policy data selector. The exclusion list is fetched from the hotfix maintainer each time a
 * decision is made.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System;
using System.Collections.Immutable;
using System.Linq;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Hotfix policies: checked once a day (always in silent mode), one request per queried
    /// product, leaving out the hotfixes already applied.
    /// </summary>
    public class HotfixPolicyMaker : IUpdatePolicyMaker
    {
        private readonly IPolicyDataSelector _modeSelector;
        private readonly IHotfixMaintainer _hotfixMaintainer;

        public HotfixPolicyMaker(IPolicyDataSelector modeSelector, IHotfixMaintainer hotfixMaintainer)
        {
            _modeSelector = modeSelector;
            _hotfixMaintainer = hotfixMaintainer;
        }

        public bool CheckUpdateRequirement()
        {
            if (_modeSelector.GetUpdateMode() == UpdateMode.silent)
            {
                return true;
            }

            var lastTime = _modeSelector.GetLastPolicyGenerateDate(QueryType.Hotfix);
            // More than a full day must have passed; e.g. a policy made 23 hours ago gives about
            // 0.96 days, so no check is due.
            return DateTime.Now.Subtract(lastTime).TotalDays > 1;
        }

        public UpdatePolicy MakeDecision(QueryPackageGroup groups, ImmutableList<string> queryProducts, QueryType queryType)
        {
            if (queryType != QueryType.Hotfix)
            {
                // Any other query type is an error rather than an empty policy.
                throw new InvalidOperationException($"Doesn't support generating {queryType} policy");
            }

            var requests = queryProducts.Select(x => new UpdateRequest() { ProductCode = x }).ToList();
            return new UpdatePolicy(requests, _modeSelector.GetUpdateMode(), groups, QueryType.Hotfix)
            {
                ExcludeIdIn = _hotfixMaintainer.GetHotfixedList()
            };
        }
    }
}
