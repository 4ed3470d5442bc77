/*
 * Maps an automatic check frequency to the service type that runs the RSS version check at that
 * interval.
 */
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models.Utilities
{
    public static class EnumToServiceTypeHelper
    {
        public static ServiceType GetServiceType(AutomaticCheckFrequency automaticCheckFrequency)
        {
            // A frequency other than the three checked below keeps the default zero value; for
            // example, Daily returns RunRssVersionCheckEveryDay.
            ServiceType checkIinterval = 0;
            if (automaticCheckFrequency == AutomaticCheckFrequency.EveryTwoHours)
                checkIinterval = ServiceType.RunRssVersionCheckEveryTwoHours;
            if (automaticCheckFrequency == AutomaticCheckFrequency.Daily)
                checkIinterval = ServiceType.RunRssVersionCheckEveryDay;
            if (automaticCheckFrequency == AutomaticCheckFrequency.Weekly)
                checkIinterval = ServiceType.RunRssVersionCheckEveryWeek;

            return checkIinterval;
        }
    }
}
