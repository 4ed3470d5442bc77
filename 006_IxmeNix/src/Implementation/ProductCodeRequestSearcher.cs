/*
 * Builds update requests for installed products and keeps a request cache and the Updated
 * repository in step with what is installed. GetUpdateRequests collects whitelisted standard MSI
 * products that are also installed. It can append non-standard products too, then registers every
 * collected request in the cache. RemoveUpdateRequest goes the other way: whitelist entries that
 * are not installed are deleted from the repository and unregistered from the cache. Entries named
 * in the task cache file are skipped.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System;

using DalneLia.IO;
using Newtonsoft.Json;

using NLog;

using IxmeNix.Kernel;
using IxmeNix.Kernel.Registry;
using IxmeNix.Parameter;
using DalneLia.Repository;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Interface;

namespace IxmeNix.Implementation
{
    public class ProductCodeRequestSearcher : IUpdateRequestSearcher
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IRequestCache _requestCache;
        private readonly IRepository<Updated> _repoUpdated;
        private readonly AppProductSearcher _searcher;
        /// <summary>
        /// Deserialises the task cache file as a plain list of product codes.
        /// </summary>
        private readonly JsonFileStream<List<string>> _jsonFileStream = new JsonFileStream<List<string>>();

        public ProductCodeRequestSearcher(IRequestCache requestCache, IRepository<Updated> repoUpdated, AppProductSearcher searcher)
        {
            _requestCache = requestCache;
            _repoUpdated = repoUpdated;
            _searcher = searcher;
        }

        /// <summary>
        /// Standard requests are gathered first and non-standard ones appended. Cache registration
        /// happens only once both are collected, and only when the list is non-empty. The same list
        /// is returned whether or not registration ran.
        /// </summary>
        public List<UpdateRequest> GetUpdateRequests(ImmutableList<string> productCodeWhitelist, bool needNonStandardProduct = false)
        {
            var updateRequests = new List<UpdateRequest>();

            GetStandardMsiProductRequest(productCodeWhitelist, updateRequests);

            if (needNonStandardProduct)
            {
                GetNonStandardMsiProductRequest(updateRequests);
            }

            if (updateRequests.Any())
            {
                SyncUpdateRequests(updateRequests);
            }

            return updateRequests;
        }

        /// <summary>
        /// A product whose request cannot be built is logged at trace level and skipped, so one bad
        /// entry does not stop the rest.
        /// </summary>
        private void GetNonStandardMsiProductRequest(IList<UpdateRequest> updateRequests)
        {
            var products = _searcher.NonStandardMsiPackageSearcher.GetProducts();

            foreach (var product in products)
            {
                try
                {
                    var request = _searcher.NonStandardMsiPackageSearcher.GetUpdateRequest(product);
                    updateRequests.Add(request);
                }
                catch
                {
                    _logger.Trace($"Ignore {product} because the invalid setting.");
                }
            }
        }

        /// <summary>
        /// A null installed list adds nothing. Intersect compares case-insensitively and yields
        /// distinct codes with the whitelist's casing. For example, whitelist ["{ABC}", "{def}"]
        /// and installed ["{abc}"] give ["{ABC}"].
        /// </summary>
        private void GetStandardMsiProductRequest(ImmutableList<string> productCodeWhitelist, List<UpdateRequest> updateRequests)
        {
            var installedProducts = _searcher.StandardMsiPackageSearcher.GetProducts();

            if (installedProducts != null)
            {
                _logger.Info($"Product whitelist: {string.Join(" ,", productCodeWhitelist)}");
                // The LINQ query is deferred, so it is evaluated again by the log line, by Any and
                // by ConvertToUpdateRequests.
                var validProducts = productCodeWhitelist.Intersect(installedProducts, StringComparer.OrdinalIgnoreCase);
                _logger.Info($"Valid products: {string.Join(" ,", validProducts)}");

                if (validProducts.Any())
                {
                    ConvertToUpdateRequests(validProducts, updateRequests);
                    _logger.Trace($"Update Request: {JsonConvert.SerializeObject(updateRequests)}");
                }
            }
        }

        /// <summary>
        /// Except returns distinct whitelist codes that are not installed, compared
        /// case-insensitively. A null installed list removes nothing.
        /// </summary>
        public void RemoveUpdateRequest(ImmutableList<string> productCodeWhitelist)
        {
            var installedProducts = _searcher.StandardMsiPackageSearcher.GetProducts();

            if (installedProducts != null)
            {
                _logger.Info($"Product whitelist: {string.Join(", ", productCodeWhitelist)}");
                var invalidProducts = productCodeWhitelist.Except(installedProducts, StringComparer.OrdinalIgnoreCase);
                _logger.Info($"Invalid products: {string.Join(" ,", invalidProducts)}");

                UnregisterInvalidProducts(invalidProducts);
            }
        }

        private void ConvertToUpdateRequests(IEnumerable<string> validProductCodes, List<UpdateRequest> updateRequests)
        {
            foreach (var validProductCode in validProductCodes)
            {
                // Unlike the non-standard path, an exception here is not caught and stops
                // GetUpdateRequests.
                var request = _searcher.StandardMsiPackageSearcher.GetUpdateRequest(validProductCode);
                updateRequests.Add(request);
            }
        }

        private void SyncUpdateRequests(List<UpdateRequest> requests)
        {
            foreach (var updateRequest in requests)
            {
                _requestCache.Register(updateRequest);
            }
        }

        /// <summary>
        /// If the task file cannot be read, taskProducts stays empty and every invalid code is
        /// removed. The null-conditional check also covers ReadFile returning null. Contains here
        /// uses the default case-sensitive comparison.
        /// </summary>
        private void UnregisterInvalidProducts(IEnumerable<string> invalidProductCodes)
        {
            var taskProducts = new List<string>();
            try
            {
                taskProducts = _jsonFileStream.ReadFile(SystemToolParameter.CacheTaskFilePath);
            }
            catch(Exception ex)
            {
                _logger.Warn(ex, "Cannot read task cache");
            }

            // Remove not exists products
            if (invalidProductCodes.Any())
            {
                foreach(var product in invalidProductCodes)
                {
                    if (taskProducts?.Contains(product) == true)
                    {
                        continue;
                    }

                    // The repository record is deleted only if found, but the cache entry is
                    // unregistered either way.
                    var updatedProduct = _repoUpdated.Read(x => x.ProductCode == product);

                    if (updatedProduct != null)
                    {
                        _repoUpdated.Delete(updatedProduct);
                    }
                    
                    _requestCache.Unregister(product);
                }
            }
        }
    }
}
