/*
 * Contract for narrowing server driver responses, either to a filtered response list or to a list
 * of supported drivers.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public interface IDriverFilter
    {
        public IList<DriverDetailResponse> Filter(IList<DriverDetailResponse> repackResponses);

        public IList<SupportedDriver> FilterSupportedDriver(IList<DriverDetailResponse> repackResponses);
    }
}
