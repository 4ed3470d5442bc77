/*
 * Builds the driver server's endpoint URLs. The constructor passes the given host through
 * QueryUrlFactory.OnServerHost and stores the result with the credentials. Each getter joins that
 * stored host with one fixed relative segment each time it is read.
 */
using DalneLia.Hardware;
using DriverCommand.Core.Kernel.Update;
using DriverCommand.Core.Models.Utilities;
using System.IO;

namespace DriverCommand.Core.Models.ServerCommunication
{
    public class DriverQueryUrl
    {
        /// <summary>
        /// Each relative segment ends in '/', so joined URLs keep a trailing slash.
        /// </summary>
        private string LatestDrivers { get; } = "dc/get-latest-drivers/";
        private string DriverDetails { get; } = "dc/get-driver-details/";
        private string DeviceIcon { get; } = "models/";
        private string Token { get; } = "token/";
        private string BIOSDetails { get; } = "bios/by-model/";
       

        public DriverQueryUrl(string host, Authentication authentication) { Host = QueryUrlFactory.OnServerHost(host); Authentication = authentication; }

        public string GetLatestDriversUrl { get { return Path.Combine(Host, LatestDrivers); } }
        public string GetDriverDetailsUrl { get { return Path.Combine(Host, DriverDetails); } }
        public string GetTokenUrl { get { return Path.Combine(Host, Token); } }
        public string GetDeviceIconUrl { get { return Path.Combine(Host, DeviceIcon); } }
        /// <summary>
        /// This URL ignores Host; only the server host setting (QueryUrlFactory) moves it.
        /// </summary>
        public string GetUploadFeedbackUrl { get { return QueryUrlFactory.OnServerHost("https://" + "commercialservice.example/ccdc/" + "app-nps/"); } }
        public string GetLatestBIOSFromModelUrl { get { return Path.Combine(Host, BIOSDetails); } }

        private string Host { get; set; }
        public Authentication Authentication { get; set; }
    }
}
