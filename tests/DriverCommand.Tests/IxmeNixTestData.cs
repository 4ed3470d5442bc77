/*
 * Builds the profiles, profile details and installed-product registry entries that the update
 * tests feed to the engine, and removes the database rows those tests write.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DalneLia.Registry;
using DalneLia.Repository;
using IxmeNix.DAL;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;

namespace DriverCommand.Tests
{
    /// <summary>
    /// Profiles and installed products as the update engine reads them.
    /// </summary>
    internal static class IxmeNixTestData
    {
        private static readonly Random _random = new Random();

        /// <summary>
        /// A brace-wrapped upper-case GUID, fresh on each call.
        /// </summary>
        public static string NewProductCode() => "{" + Guid.NewGuid().ToString().ToUpper() + "}";

        /// <summary>
        /// Random ids in [1,000,000, int.MaxValue / 2), since Next's upper bound is exclusive.
        /// </summary>
        public static int NewProfileId() => _random.Next(1_000_000, int.MaxValue / 2);

        public static void InstallMsiProduct(IRegistry registry, string productCode, string version)
        {
            // Writes the WindowsInstaller, DisplayName and DisplayVersion values under the
            // product's Uninstall key; the version is what the selection tests compare against.
            var key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + productCode;
            registry.SetValue(key, "WindowsInstaller", 1);
            registry.SetValue(key, "DisplayName", "Product " + productCode);
            registry.SetValue(key, "DisplayVersion", version);
        }

        /// <summary>
        /// Defaults to the Critical group and category 50; the product code goes in
        /// Advanced_param1.
        /// </summary>
        public static Profile Profile(int id, string productCode, string version, string group = "Critical", int category = 50)
        {
            return new Profile
            {
                ID = id, Category = category, Model = "Model " + id, Version = version, Brand = "BRIVERIA", Advanced_param1 = productCode,
                Modify_date = "2024-01-01T00:00:00Z", For_groups = new Collection<string> { group }
            };
        }

        public static ProfileDetail Detail(int id, string productCode, string version, string package = "http://localhost/p.zip")
        {
            // Built from a Profile with the same defaults, then given a package URL and a file
            // size of 1.
            var detail = ProfileDetail.GetProfiileDetail(Profile(id, productCode, version));
            detail.Package = package;
            detail.File_size = 1;
            return detail;
        }

        /// <summary>
        /// Removes what a test wrote to the updater's database.
        /// </summary>
        public static void DeleteFromDatabase(params int[] profileIds)
        {
            var updated = RepositoryParameter.RepositoryForUpdated;
            // Rows are matched by LastId in RepositoryForUpdated and by ID in the profile table.
            // ToList collects them before any Delete, so the query is not enumerated while rows
            // are removed.
            foreach (var row in updated.Read().Where(x => profileIds.Contains(x.LastId)).ToList())
            {
                updated.Delete(row);
            }
            var profiles = new EFGenericRepository<ProfileDetail>(new IxmeNixDbContext());
            foreach (var row in profiles.Read().Where(x => profileIds.Contains(x.ID)).ToList())
            {
                profiles.Delete(row);
            }
        }
    }
}
