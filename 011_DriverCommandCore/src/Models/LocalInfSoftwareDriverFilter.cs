/*
 * Relaxes the INF software filter so a driver is updatable whenever any real INF driver name was
 * found, ignoring the response and the local INF information.
 */
using System.Collections.Generic;
using System.Linq;
using DalneLia.Infrastructure;

namespace DriverCommand.Core.Models
{
    public class LocalInfSoftwareDriverFilter : RemoteInfSoftwareDriverFilter
    {
        public LocalInfSoftwareDriverFilter(Utilities.IConnection connection) : base(connection) { }

        protected override bool IsUpdatable(DriverDetailResponse response, List<DriverInformation> localInfInfo, IEnumerable<string> realInfDriverName)
        {
            return realInfDriverName.Any();
        }
    }
}
