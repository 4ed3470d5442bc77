/*
 * Supplies the endpoint-and-credential pairs for the app-release service and for the driver and
 * firmware repack service, each in a test and a production variant. Every public member is an
 * expression-bodied property, so each access builds a new AppQueryUrl or DriverQueryUrl from
 * private static fields initialised once at type load. The release-check variant instead reads its
 * token from the current user's registry on each access. Driver and firmware lookups share one
 * host per environment and differ only in the account they send.
 */
using ServerCommunication = DriverCommand.Core.Models.ServerCommunication;
using System;

namespace DriverCommand.Core.Kernel.Update.Server
{
    public static class Servers
    {
        #region QA Staff

        /// <summary>
        /// Returns the QA staff test server.
        /// </summary>
        public static ServerCommunication.AppQueryUrl TestServer =>
            new(_testServerStaffHost, _testServerStaffToken);

        private static readonly string _testServerStaffHost
            = "https://test.release-service.example/developer/";

        private static readonly string _testServerStaffToken
            = "<TEST_SERVER_TOKEN>";

        #endregion

        #region Live

        /// <summary>
        /// Returns the live production server.
        /// </summary>
        public static ServerCommunication.AppQueryUrl BriveriaProductionServer =>
            new(_publicServerAppHost, _publicServerAppToken);

        /// <summary>
        /// Returns the release check server
        /// </summary>
        public static ServerCommunication.AppQueryUrl BriveriaProductionServerWithUniqueToken =>
            new(_publicServerAppHost, GetSpecifiedTokenFromRegistry());

        private static readonly string _publicServerAppHost
            = "https://live.release-service.example/developer/";

        private static readonly string _publicServerAppToken
            = "<PUBLIC_SERVER_TOKEN>";

        #endregion

        #region RepackDriverServer

        private static readonly string _testDriverServerStaffHost = "http://test.repack-service.example/ccdr/";

        public static ServerCommunication.DriverQueryUrl TestDriverServer =>
            new(_testDriverServerStaffHost, _testDriverServerStaffAuthentication);

        private static readonly ServerCommunication.Authentication _testDriverServerStaffAuthentication = new("DriverCommand", "<TEST_DRIVER_SERVER_PASSWORD>");

        #endregion


        #region Production

        public static ServerCommunication.DriverQueryUrl BriveriaProductionDriverServer =>
            new(_publicDriverServerAppHost, _publicDriverServerAppAuthentication);

        private static readonly string _publicDriverServerAppHost = "https://live.repack-service.example/ccdr/";

        /// <summary>
        /// Decoded from Base64 as UTF-8 once at type initialisation; malformed Base64 here would
        /// throw during type initialisation and make every member of Servers unusable.
        /// </summary>
        private static readonly string _testDriverRepackServerProductionPassword =
            System.Text.Encoding.GetEncoding("utf-8").GetString(Convert.FromBase64String(""));

        /// <summary>
        /// Declared after the password field it reads; static initialisers run in textual order, so
        /// moving this above that field would capture null. The firmware credentials below follow
        /// the same rule.
        /// </summary>
        private static readonly ServerCommunication.Authentication _publicDriverServerAppAuthentication =
            new("DriverCommand", _testDriverRepackServerProductionPassword);
        #endregion

        #region FirmwareServerProduction

        /// <summary>
        /// Same production host as BriveriaProductionDriverServer; only the account differs.
        /// </summary>
        public static ServerCommunication.DriverQueryUrl BriveriaProductionFirmwareServer =>
            new(_publicDriverServerAppHost, _publicFirmwareServerAppAuthentication);

        private static readonly string _testFirmwareRepackServerProductionPassword = System.Text.Encoding.GetEncoding("utf-8").GetString(Convert.FromBase64String(""));

        private static readonly ServerCommunication.Authentication _publicFirmwareServerAppAuthentication =
new("SCCMPlugin", _testFirmwareRepackServerProductionPassword);

        #endregion

        #region FirmwareServerStaff

        /// <summary>
        /// Reuses the test driver host, with a different account from TestDriverServer.
        /// </summary>
        public static ServerCommunication.DriverQueryUrl TestFirmwareServer =>
new(_testDriverServerStaffHost, _testFirmwareServerStaffAuthentication);

        private static readonly ServerCommunication.Authentication _testFirmwareServerStaffAuthentication = new("SCCMPlugin", "<TEST_FIRMWARE_SERVER_PASSWORD>");

        #endregion
        /// <summary>
        /// Always reads the current user's registry, whatever IRegistry the caller of the query
        /// factory uses, under the application key with the default windows argument.
        /// </summary>
        private static string GetSpecifiedTokenFromRegistry()
        {
            var key = "verification_mode_token";
            return Registry.DriverCommandRegistry.GetValue(new DalneLia.Registry.CurrentUserRegistry(), key);
        }

    }
}
