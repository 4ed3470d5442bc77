/*
 * Chooses a policy maker by query type and runs it only when forced or when the maker reports that
 * an update is needed. APP and Unknown queries use AppPolicyMaker with a registry-backed
 * ProductCodeRequestSearcher. Every other type uses HotfixPolicyMaker. The internal test
 * properties replace these dependencies when set. After an unforced generation, the policy data
 * selector records the generation date.
 */
using DriverCommand.Core.Kernel.Enumeration;
using System.Collections.Immutable;

using NLog;

using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;

namespace IxmeNix.Implementation
{
    public class QueryPolicyContext : IQueryPolicyContext
    {
        private readonly IPolicyDataSelector _policyDataSelector;
        private readonly QueryPackageGroup _queryGroup = PolicyParameter.QueryGroup;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public QueryPolicyContext(IPolicyDataSelector dataSelector)
        {
            _policyDataSelector = dataSelector;
        }

        /// <summary>
        /// When PolicyMakerForTest is set, the type-based choice is skipped entirely and neither
        /// searcher nor maintainer is built.
        /// </summary>
        internal IUpdateRequestSearcher RequestSearcherForTest { get; set; }
        internal IHotfixMaintainer HotfixMaintainerForTest { get; set; }
        internal IUpdatePolicyMaker PolicyMakerForTest { get; set; }

        public UpdatePolicy GenerateQueryPolicy(QueryType type, ImmutableList<string> queryProducts, bool forced = false)
        {
            UpdatePolicy result = null;
            IUpdatePolicyMaker policyMaker;

            if (PolicyMakerForTest == null)
            {
                if (type == QueryType.APP || type == QueryType.Unknown)
                {

                    var requestSearcher = RequestSearcherForTest ?? new ProductCodeRequestSearcher(new RegistryRequestCache(SystemToolParameter.Registy), RepositoryParameter.RepositoryForUpdated, TaskGenerateParameter.ProductSearcher);
                    policyMaker = new AppPolicyMaker(_policyDataSelector, requestSearcher);
                }
                else
                {
                    var maintainer = HotfixMaintainerForTest ?? RepositoryParameter.HotfixMaintainer;
                    policyMaker = new HotfixPolicyMaker(_policyDataSelector, maintainer);
                }
            }
            else
            {
                policyMaker = PolicyMakerForTest;
            }

            // The requirement check runs even for forced calls, because its value is logged.
            var requirement = policyMaker.CheckUpdateRequirement();

            // The non-short-circuit | makes no difference here because both values are already
            // computed. When both are false the result stays null.
            if (forced | requirement)
            {
                _logger.Trace($"Generate policy for {type} because [Force: {forced}, Requirement: {requirement}].");
                result = policyMaker.MakeDecision(_queryGroup, queryProducts, type);
                _logger.Info($"Update policy of {type} was generated.");

                // Forced runs leave the stored generation date untouched.
                if (!forced)
                {
                    // Unknown was served by the APP branch, so its date is stored under APP. The
                    // log lines above still show Unknown.
                    if (type == QueryType.Unknown)
                    {
                        type = QueryType.APP;
                    }

                    _logger.Trace($"Update policy generation date for {type}");
                    _policyDataSelector.SetLastPolicyGenerateDate(type);
                }
            }
            else
            {
                _logger.Info($"Ignore generating policy of {type}.");
            }

            return result;
        }
    }
}
