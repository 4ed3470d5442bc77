/*
 * Round-trips a driver response, a profile, an updatable driver and its history entry through the
 * repositories of RepositoryParameter. Writes go through one instance and reads through a second,
 * new one, so the values must come back from the two SQLite database files rather than from
 * memory. The finally block releases pooled connections and deletes both files, so each run starts
 * with no database and exercises their creation on first use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.UpdateComponents;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.Data.Sqlite;
using Xunit;

namespace DriverCommand.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void Repositories_CreateBothDatabasesOnFirstUse_AndReadTheRowsBack()
        {
            var parameter = new RepositoryParameter();
            // The paths are taken before the try so that the finally block can delete both files
            // even when a step fails.
            var dbPaths = new[] { parameter.DbContext.DbPath, parameter.DbContextByUser.DbPath };
            try
            {
                var response = new DriverDetailResponse
                {
                    Id = 7, Vendor = "V", Name_eng = "Net", Internal_category = "C", Install_command = "install.bat",
                    Inf = new List<string> { "net.inf" },
                    Hw_id = { ["net.inf"] = new List<string> { @"PCI\VEN_1" } },
                    Link = "Net_V1.2_SN9_ff00.zip",
                };
                // AcceptedTime, together with the ID, is what the history row is looked up by
                // further down.
                var driver = new UpdatableDriver(response) { AcceptedTime = "2024-01-02 03:04:05" };
                var profile = new ProfileDetail
                {
                    ID = 5, Brand = "B", Model = "M", Version = "1.0", Modify_date = "2024-01-02",
                    Advanced_param1 = "{12345678-1234-1234-1234-123456789012}",
                    For_groups = new Collection<string> { "BetaUser" },
                    Dependances = { new Dependence { Target_Profile = 5, Prerequisite_Profile = 3 } },
                    Package = "https://example.invalid/app.zip",
                };
                parameter.GetRepositoryForDetailResponse().Create(response);
                parameter.GetRepositoryForProfileDetail().Create(profile);
                parameter.GetRepositoryForUpdatableDriver().Create(driver);
                parameter.GetRepositoryForUpdatableHistory().Create(new UpdatableHistory(driver));

                // A new RepositoryParameter reads back, so nothing cached by the writing instance
                // can satisfy the asserts.
                var fresh = new RepositoryParameter();
                var stored = fresh.GetRepositoryForDetailResponse().Read(x => x.Id == 7);
                // The list and the dictionary of lists must survive storage intact.
                Assert.Equal(new[] { "net.inf" }, stored.Inf);
                Assert.Equal(@"PCI\VEN_1", stored.Hw_id["net.inf"][0]);
                var storedProfile = fresh.GetRepositoryForProfileDetail().Read(x => x.ID == 5);
                // The one dependence with target 5 and prerequisite 3 must come back as the id
                // list [3].
                Assert.Equal(new[] { 3 }, storedProfile.DependancesId);
                // Group was never assigned on the profile above, yet the stored profile is
                // expected to report "Critical".
                Assert.Equal("Critical", storedProfile.Group);
                Assert.Equal(profile.Package, storedProfile.Package);
                // The only "1.2" set above is the V1.2 part of Link, so the stored driver's
                // Version is expected to be read from the package file name.
                Assert.Equal("1.2", fresh.GetRepositoryForUpdatableDriver().Read(x => x.ID == 7).Version);
                var history = fresh.GetRepositoryForUpdatableHistory().Read(x => x.AcceptedTime == driver.AcceptedTime && x.ID == 7);
                Assert.Equal(UpdateComponentType.Driver, history.Type);
            }
            finally
            {
                // Pooled Microsoft.Data.Sqlite connections keep the database files open. Clearing
                // the pools first lets File.Delete remove them.
                SqliteConnection.ClearAllPools();
                foreach (var path in dbPaths)
                    File.Delete(path);
            }
        }
    }
}
