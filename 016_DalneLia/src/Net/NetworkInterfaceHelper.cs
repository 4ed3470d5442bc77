using System.Linq;
using System.Net.NetworkInformation;

namespace DalneLia.Net
{
    public static class NetworkInterfaceHelper
    {
        /// <summary>
        /// True when an interface other than loopback or a tunnel is up and has a gateway, so
        /// other hosts can be reached through it.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable()
                && NetworkInterface.GetAllNetworkInterfaces().Any(networkInterface =>
                    networkInterface.OperationalStatus == OperationalStatus.Up
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                    && networkInterface.GetIPProperties().GatewayAddresses.Count > 0);
        }
    }
}
