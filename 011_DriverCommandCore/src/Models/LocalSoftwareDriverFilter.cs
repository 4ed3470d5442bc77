/*
 * Treats every registry-based software driver as updatable, ignoring both the response and the
 * local version.
 */
using DalneLia.Registry;

namespace DriverCommand.Core.Models
{
    public class LocalSoftwareDriverFilter : RemoteSoftwareDriverFilter
    {
        public LocalSoftwareDriverFilter(IRegistry registry): base(registry) { }

        protected override bool IsUpdatable(DriverDetailResponse response, string localVersion)
        {
            return true;
        }
    }
}
