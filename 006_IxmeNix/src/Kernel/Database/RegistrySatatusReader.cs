/*
 * Reads status strings from the registry through IxmeNixRegistry.GetValue. It looks up statusKey
 * under a subkey taken from a task's or profile's product code. It passes the same key and subkey
 * arguments that RegistryStatusWriter uses when writing.
 */
using DalneLia.CCSystem.Validator;
using DalneLia.Registry;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;

namespace IxmeNix.Kernel.Database
{
    public class RegistrySatatusReader : IUpdateStatusReader
    {
        private readonly IRegistry _registry;

        public RegistrySatatusReader(IRegistry registry)
        {
            _registry = registry;
        }

        public string ReadStatus(UpdateTask task, string statusKey)
        {
            var productCode = task.ProductCode;
            return GetStatus(productCode, statusKey);
        }

        public string ReadStatus(Profile profile, string statusKey)
        {
            var productCode = profile.ProductCode;
            return GetStatus(productCode, statusKey);
        }

        public string ReadProfileDB(Profile profile, string statusKey)
        {
            // The subkey here is a path built from the profile ID instead of the product code, so
            // each profile's database values are looked up separately.
            var productCode = ProfileRegistryKey.GetProfileDbRelativePath(profile.ID);
            return IxmeNixRegistry.GetValue(_registry, statusKey, productCode);
        }

        private string GetStatus(string productCode, string statusKey)
        {
            return IxmeNixRegistry.GetValue(_registry, statusKey, productCode);
        }
    }
}
