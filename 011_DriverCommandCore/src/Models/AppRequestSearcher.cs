/*
 * Builds update requests for installed MSI products that also appear on a caller-supplied
 * whitelist. GetUpdateRequests asks the standard MSI package searcher of the injected
 * AppProductSearcher for the installed product codes. It intersects them with the whitelist,
 * ignoring case, and passes the matches to ConvertToUpdateRequests. That method asks the same
 * searcher for one UpdateRequest per code and appends each to the shared result list. An empty
 * list comes back when the searcher returns null or when nothing matches. RemoveUpdateRequest is
 * not supported.
 */
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DriverCommand.Core.Models
{
    public class AppRequestSearcher : IUpdateRequestSearcher
    {
        private readonly AppProductSearcher _searcher;
        private ILogger _logger = LogManager.GetCurrentClassLogger();

        public AppRequestSearcher(AppProductSearcher searcher)
        {
            _searcher = searcher;
        }

        public List<UpdateRequest> GetUpdateRequests(ImmutableList<string> productCodeWhitelist,
           bool needNonStandardProduct = false)
        {
            List<UpdateRequest> updatableProducts = new List<UpdateRequest>();
            var installedProducts = _searcher.StandardMsiPackageSearcher.GetProducts();
            if (installedProducts != null)
            {
                _logger.Info("Product whitelist: " + string.Join(" ,", productCodeWhitelist));
                // Intersect keeps the whitelist's spelling and order and drops case-insensitive
                // duplicates. For example, the whitelist {"ABC","abc","XYZ"} against the installed
                // set {"Abc"} yields only "ABC".
                var validProductCodes = productCodeWhitelist.Intersect(installedProducts, System.StringComparer.OrdinalIgnoreCase);
                _logger.Info("Valid products: " + string.Join(" ,", validProductCodes));
                if (validProductCodes.Any())
                {
                    this.ConvertToUpdateRequests(validProductCodes, updatableProducts);
                    _logger.Trace("Update Request: " + Newtonsoft.Json.JsonConvert.SerializeObject(updatableProducts));
                }
            }

            return updatableProducts;
        }

        private void ConvertToUpdateRequests(IEnumerable<string> validProductCodes,
            List<UpdateRequest> updateRequests)
        {
            foreach (var targetProductCode in validProductCodes)
            {
                var productSearcher = _searcher.StandardMsiPackageSearcher;
                var updateRequest = productSearcher.GetUpdateRequest(targetProductCode);
                updateRequests.Add(updateRequest);
            }
        }

        public void RemoveUpdateRequest(ImmutableList<string> productCodeWhitelist)
        {
            throw new System.NotSupportedException();
        }
    }
}
