using System.Collections.Generic;
using System.Collections.Immutable;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;

namespace IxmeNix.Utility
{
    public static class UpdateHelper
    {
        /// <summary>
        /// The app policy (the updater and the products registered under its key) and the hotfix
        /// policy for the updater; a policy that is not due is left out.
        /// </summary>
        public static List<UpdatePolicy> GeneratePolicies(IQueryPolicyContext context, bool forced)
        {
            var queryProducts = ImmutableList.Create(PolicyParameter.UpdaterGuid);
            var policies = new List<UpdatePolicy>();
            foreach (var type in new[] { QueryType.APP_With_NonStandardProduct, QueryType.Hotfix })
            {
                var policy = context.GenerateQueryPolicy(type, queryProducts, forced);
                if (policy != null)
                {
                    policies.Add(policy);
                }
            }

            return policies;
        }
    }
}
