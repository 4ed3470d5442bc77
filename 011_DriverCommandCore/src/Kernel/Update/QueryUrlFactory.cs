using System;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Update.Server;
using DriverCommand.Core.Models.ServerCommunication;

namespace DriverCommand.Core.Kernel.Update
{
    public static class QueryUrlFactory
    {
        /// <summary>
        /// The environment variable that points the clients at another machine, such as
        /// http://127.0.0.1:5080 for the stand-in in stubs/WebServices. When it is set, every
        /// server address (the hosts below and the feedback address) keeps its path and takes the
        /// scheme, host and port it names; the credentials stay those of the update mode.
        /// </summary>
        public static readonly string ServerHostVariable = "DRIVERCOMMAND_SERVER_HOST";

        /// <summary>
        /// The address on the machine the setting names, or the address itself when none is set.
        /// </summary>
        public static string OnServerHost(string address)
        {
            var host = Environment.GetEnvironmentVariable(ServerHostVariable);
            return string.IsNullOrEmpty(host) ? address : new Uri(new Uri(host), new Uri(address).PathAndQuery).ToString();
        }

        /// <summary>
        /// Get AppQueryUrl according to different UpdateMode
        /// If non-administrator mode is not specified - let it be public by default
        /// </summary>
        /// <param name="mode">Update Mode</param>
        public static AppQueryUrl GetQuerier(UpdateMode mode)
        {
            if (mode is
                UpdateMode.debug or UpdateMode.silent)
            {
                return Servers.TestServer;
            }
            if (mode is UpdateMode.releaseVerification)
            {
                return Servers.BriveriaProductionServerWithUniqueToken;
            }
            return Servers.BriveriaProductionServer;
        }

        /// <summary>
        /// Get DriverQueryUrl according to different UpdateMode
        /// If non-administrator mode is not specified - let it be public by default
        /// </summary>
        /// <param name="mode">Update Mode</param>
        public static DriverQueryUrl GetDriverQueriier(UpdateMode mode)
        {
            if (mode is
                UpdateMode.debug or UpdateMode.silent)
            {
                return Servers.TestDriverServer;
            }
            return Servers.BriveriaProductionDriverServer;
        }
        /// <summary>
        /// Get DriverQueryUrl according to different UpdateMode
        /// If non-administrator mode is not specified - let it be public by default
        /// </summary>
        /// <param name="mode">Update Mode</param>
        public static DriverQueryUrl GetFirmwareQueriier(UpdateMode mode)
        {
            if (mode is
                UpdateMode.debug or UpdateMode.silent)
            {
                return Servers.TestFirmwareServer;
            }
            return Servers.BriveriaProductionFirmwareServer;
        }
    }
}
