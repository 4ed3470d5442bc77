/*
 * Treats four WarningCTA values as network problems: the Ethernet check, network validation and
 * both close-software-and-release cases. IsInValidNetwork returns true only for these.
 */
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models.Utilities
{
    public static class WarningCTAHelper
    {
        public static bool IsInValidNetwork(WarningCTA warningCTA)
        {
            return warningCTA == WarningCTA.EthernetCheck 
                || warningCTA == WarningCTA.NetWorkValidation 
                || warningCTA == WarningCTA.CloseSoftwareAndRelease 
                || warningCTA == WarningCTA.CloseSoftwareAndRelease_MultiTasker;
        }
    }
}
