/*
 * Declares fetching UpdateRequest entries limited to a product-code whitelist, optionally with
 * non-standard products, and removing entries for a whitelist.
 */
using IxmeNix.Kernel;
using System.Collections.Immutable;

namespace IxmeNix.Interface
{
    public interface IUpdateRequestSearcher
    {
        System.Collections.Generic.List<UpdateRequest> GetUpdateRequests(ImmutableList<string> productCodeWhitelist, bool needNonStandardProduct = false);

        void RemoveUpdateRequest(ImmutableList<string> productCodeWhitelist);
    }
}
