/*
 * Declares a check of whether an update is required, and building an UpdatePolicy from package
 * groups, a fixed product list and a QueryType.
 */
using DriverCommand.Core.Kernel.Enumeration;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using System.Collections.Immutable;

namespace IxmeNix.Interface
{
    public interface IUpdatePolicyMaker
    {
        bool CheckUpdateRequirement();

        UpdatePolicy MakeDecision(
            QueryPackageGroup groups,
            ImmutableList<string> queryProducts,
            QueryType queryType);
    }
}
