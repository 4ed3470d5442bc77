/*
 * Writes status values to the registry through IxmeNixRegistry.SetValue under statusKey. The
 * subkey is a task's or profile's product code, or a path built from the profile ID for database
 * values. These are the same arguments RegistrySatatusReader reads with.
 */
using DalneLia.Registry;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;

namespace IxmeNix.Kernel.Database
{
    public class RegistryStatusWriter : IUpdateStatusWriter
    {
        private readonly IRegistry _registry;

        public RegistryStatusWriter(IRegistry registry)
        {
            _registry = registry;
        }

        public void WriteStatus(UpdateTask task, string statusKey, object statusValue)
        {
            IxmeNixRegistry.SetValue(_registry, statusKey, statusValue, task.ProductCode);
        }

        public void WriteStatus(Profile profile, string statusKey, object statusValue)
        {
            IxmeNixRegistry.SetValue(_registry, statusKey, statusValue, profile.ProductCode);
        }

        public void WriteProfileDB(Profile profile, string statusKey, object statusValue)
        {
            var productCode = ProfileRegistryKey.GetProfileDbRelativePath(profile.ID);
            IxmeNixRegistry.SetValue(_registry, statusKey, statusValue, productCode);
        }
    }
}
