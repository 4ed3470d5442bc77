/*
 * Contract for building system information from a list of driver responses.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public interface ISystemInfo
    {
        public SystemInformation GetSystemInformation(IList<DriverDetailResponse> driverResponses);
    }
}
