/*
 * Holds a driver's name and version as plain, unchecked strings.
 */
using System;

namespace DriverCommand.Core.Models
{
    public class InstalledDriverContent
    {
        public string DriverName { get; set; }

        public string Version { get; set; }
    }
}
