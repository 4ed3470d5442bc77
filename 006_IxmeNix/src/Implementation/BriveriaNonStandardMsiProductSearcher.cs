/*
 * Finds product codes under the registry subkeys and builds an update request for a given product.
 * A record in the Updated repository takes precedence over the registry. Without such a record,
 * the request is built from four registry values of the product's subkey. Each of those values
 * goes through ArgumentValidator.NotNullOrEmpty. Both branches mark the request as
 * NonStandardMsiPackage.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Registry;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Interface;
using DalneLia.CCSystem.Validator;
using DalneLia.Registry;
using DalneLia.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IxmeNix.Parameter;

namespace IxmeNix.Implementation
{
    public class BriveriaNonStandardMsiProductSearcher : IProductSearcher
    {
        private IRegistry _registry;
        private IRepository<Updated> _repoUpdated;

        public BriveriaNonStandardMsiProductSearcher(IRegistry registry, IRepository<Updated> repoUpdated)
        {
            _registry = registry;
            _repoUpdated = repoUpdated;
        }

        public List<string> GetProducts()
        {
            var all = IxmeNixRegistry.GetSubKeyNames(_registry);
            // Subkey names that do not match PolicyParameter.ProductCodeRegex are dropped, so only
            // product-code-shaped names reach GetUpdateRequest.
            return all.Where(x => Regex.IsMatch(x, PolicyParameter.ProductCodeRegex)).ToList();
        }

        public UpdateRequest GetUpdateRequest(string productId)
        {
            // The repository lookup matches ProductCode exactly against productId, so a stored
            // record hides any differing registry values for the same product.
            var updated = _repoUpdated.Read(x => x.ProductCode == productId);
            if (updated != null)
            {
                // This branch takes the publisher from AppParameter.CompanyFullName and formats
                // the stored date with SystemToolParameter.UpdateDateInStandardMsiFormat, rather
                // than reading either value from the registry.
                return new UpdateRequest()
                {
                    ProductCode = productId,
                    SoftwareName = updated.ModelName,
                    CurrentVersion = updated.LastUpdateVersion,
                    InstallDate = updated.LastUpdateDate.ToString(SystemToolParameter.UpdateDateInStandardMsiFormat),
                    Publisher = AppParameter.CompanyFullName,
                    RequestType = AppRequestType.NonStandardMsiPackage
                };
            }

            // Each registry value is checked right after it is read, in the order name, version,
            // install date, publisher, before the next value is read.
            var name = IxmeNixRegistry.GetValue(_registry, "DisplayName", productId);
            ArgumentValidator.NotNullOrEmpty(name, nameof(name));

            var version = IxmeNixRegistry.GetValue(_registry, "DisplayVersion", productId);
            ArgumentValidator.NotNullOrEmpty(version, nameof(version));

            var installDate = IxmeNixRegistry.GetValue(_registry, "InstallDate", productId);
            ArgumentValidator.NotNullOrEmpty(installDate, nameof(installDate));

            var publisher = IxmeNixRegistry.GetValue(_registry, "Publisher", productId);
            ArgumentValidator.NotNullOrEmpty(publisher, nameof(publisher));

            // The registry strings are copied as read, so InstallDate keeps whatever text the
            // registry holds rather than the format applied to repository dates.
            return new UpdateRequest()
            {
                ProductCode = productId,
                SoftwareName = name,
                CurrentVersion = version,
                InstallDate = installDate,
                Publisher = publisher,
                RequestType = AppRequestType.NonStandardMsiPackage
            };
        }
    }
}
