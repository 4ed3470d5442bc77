/*
 * Declares building an UpdatePolicy for a QueryType and a fixed product list, with a forced flag
 * that defaults to false.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using System.Collections.Immutable;

namespace IxmeNix.Interface
{
    public interface IQueryPolicyContext
    {
        UpdatePolicy GenerateQueryPolicy(
            QueryType type,
            ImmutableList<string> queryProducts,
            bool forced = false);
    }
}
