/*
 * Bundles a device's hardware IDs, compatible IDs and driver. Only the constructor sets them, and
 * it stores the lists it is given as they are, without copying them.
 */
using System.Collections.Generic;

namespace DalneLia.Hardware.Models
{
    public class Device
    {
        public Device(IList<string> hardwareIDs, IList<string> compatibleIDs, Driver driver)
        {
            HardwareIDs = hardwareIDs;
            CompatibleIDs = compatibleIDs;
            Driver = driver;
        }

        public IList<string> HardwareIDs { get; private set; }

        public IList<string> CompatibleIDs { get; private set; }

        public Driver Driver { get; private set; }
    }
}
