using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Update.Server;
using DriverCommand.Core.Models.ServerCommunication;

namespace DriverCommand.Core.Kernel.Update
{
    public static class QueryUrlFactory
    {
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
