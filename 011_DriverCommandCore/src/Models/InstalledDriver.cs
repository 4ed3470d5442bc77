/*
 * Wraps a list of installed driver name and version pairs, created empty by the constructor.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public class InstalledDriver
    {
        public InstalledDriver()
        {
            InstalledDriverList = new List<InstalledDriverContent>();
        }

        public List<InstalledDriverContent> InstalledDriverList { get; set; }
    }
}
