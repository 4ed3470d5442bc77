/*
 * Keeps one registry subkey per product code, holding the product name, publisher, install
 * location and version string. Register creates the subkey for a product not yet cached. For a
 * cached product, it rewrites the subkey when the installed version is higher than
 * LastUpdateVersion or when either value is empty. Unregister deletes the subkey and does not let
 * exceptions escape.
 */
using NLog;
using DalneLia.Registry;

using System;
using System.Linq;

using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Registry;

namespace IxmeNix.Implementation
{
    public class RegistryRequestCache : IRequestCache
    {
        private static readonly string _softwareNameKey = "ProductName";
        private static readonly string _installLocationKey = "InstallLocation";
        private static readonly string _publisherKey = "Publisher";
        private static readonly string _versionKey = "VersionString";
        /// <summary>
        /// This class only reads this value. SetRegistryValue writes the other four keys.
        /// </summary>
        private static readonly string _lastUpdateVersionKey = "LastUpdateVersion";
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IRegistry _registry;

        public RegistryRequestCache(IRegistry registry)
        {
            _registry = registry;
        }

        /// <summary>
        /// Installed version "5.2.0" against LastUpdateVersion "5.1.3" resets the entry, while
        /// "5.1.3" against "5.1.3" leaves it unchanged. An empty value on either side always
        /// resets. Contains matches subkey names case-sensitively, and a malformed version string
        /// makes new Version throw.
        /// </summary>
        public void Register(UpdateRequest updateRequest)
        {
            var productCode = updateRequest.ProductCode;

            if (GetExistedProductCache().Contains(productCode))
            {
                var installedVersion = updateRequest.CurrentVersion;
                var lastUpdateVersion = IxmeNixRegistry.GetValue(_registry, _lastUpdateVersionKey, productCode);

                if (!string.IsNullOrEmpty(installedVersion) && !string.IsNullOrEmpty(lastUpdateVersion))
                {
                    var newVersion = new Version(installedVersion);
                    var currentVersion = new Version(lastUpdateVersion);

                    if (newVersion > currentVersion)
                    {
                        _logger.Info("Install version {0} is higher than cache version: {1}", newVersion, currentVersion);
                        ResetRequestInfo(updateRequest, productCode);
                    }
                }
                else
                {
                    _logger.Trace($"Initialize or fix the product information.");
                    ResetRequestInfo(updateRequest, productCode);
                    return;
                }
            }
            else
            {
                // A product without a subkey gets one created before its values are written.
                IxmeNixRegistry.CreateSubKey(_registry, productCode);
                SetRegistryValue(updateRequest, productCode);
            }
        }

        /// <summary>
        /// ArgumentNullException is swallowed without logging. Any other failure is only logged.
        /// </summary>
        public void Unregister(string productCode)
        {
            try
            {
                IxmeNixRegistry.DeleteSubKey(_registry, productCode);
            }
            catch (ArgumentNullException)
            {
                // Ignore this expected exception
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Cannot remove the cache for " + productCode);
            }
        }

        /// <summary>
        /// If reading the subkey names fails, the empty array makes every product look new, so
        /// Register takes the create path.
        /// </summary>
        private string[] GetExistedProductCache()
        {
            var result = new string[0];

            try
            {
                result = IxmeNixRegistry.GetSubKeyNames(_registry);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Get register cache failed. Ignore reading registered products.");
            }

            return result;
        }

        /// <summary>
        /// The whole subkey is deleted before rewriting, so values other than the four written
        /// ones, including LastUpdateVersion, are dropped.
        /// </summary>
        private void ResetRequestInfo(UpdateRequest updateRequest, string productCode)
        {
            IxmeNixRegistry.DeleteSubKey(_registry, productCode);
            SetRegistryValue(updateRequest, productCode);
            _logger.Info("Reset registry for {0}", productCode);
        }

        private void SetRegistryValue(UpdateRequest updateRequest, string productCode)
        {
            IxmeNixRegistry.SetValue(_registry, _softwareNameKey, updateRequest.SoftwareName, productCode);
            IxmeNixRegistry.SetValue(_registry, _publisherKey, updateRequest.Publisher, productCode);
            IxmeNixRegistry.SetValue(_registry, _installLocationKey, updateRequest.InstallLocation, productCode);
            IxmeNixRegistry.SetValue(_registry, _versionKey, updateRequest.CurrentVersion, productCode);
        }
    }
}
