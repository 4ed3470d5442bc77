/*
 * Feeds ParseDriverInfs a two-package pnputil listing and checks each package's published name,
 * original name and version.
 */
using DalneLia.Infrastructure;
using Xunit;

namespace DriverCommand.Tests
{
    public class PnputilHelperTests
    {
        [Fact]
        public void ParseDriverInfs_ReadsEachPackageOfEnumDriversOutput()
        {
            // Blank lines separate the packages. The second package lacks Provider Name and Class
            // GUID, and each Driver Version holds a date before the version expected back.
            var output = "Microsoft PnP Utility\r\n\r\n" +
                "Published Name:     oem3.inf\r\nOriginal Name:      netwtw08.inf\r\nProvider Name:      Intel\r\n" +
                "Class GUID:         {4d36e972-e325-11ce-bfc1-08002be10318}\r\nDriver Version:     04/28/2021 22.50.1.1\r\n\r\n" +
                "Published Name:     oem7.inf\r\nOriginal Name:      iaStorVD.inf\r\nDriver Version:     03/02/2020 18.0.1.1138\r\n";

            var drivers = PnputilHelper.ParseDriverInfs(output);

            Assert.Equal(2, drivers.Count);
            Assert.Equal(("oem3.inf", "netwtw08.inf", "22.50.1.1"), (drivers[0].PublishName, drivers[0].DriverName, drivers[0].Version));
            Assert.Equal(("oem7.inf", "iaStorVD.inf", "18.0.1.1138"), (drivers[1].PublishName, drivers[1].DriverName, drivers[1].Version));
        }
    }
}
