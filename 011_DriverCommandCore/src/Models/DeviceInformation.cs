/*
 * Holds a single flag that tells whether the device model is supported.
 */
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models
{
    public class DeviceInformation
    {
        public bool IsModelSupported { get; set; }
    }
}
