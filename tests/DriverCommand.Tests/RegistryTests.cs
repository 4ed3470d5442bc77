/*
 * Drives the app-key registry helpers against an in-memory registry. A read under a missing app
 * key throws, and the repair call creates the key. Values and subkeys written after that land
 * under the app's key path, which a raw registry read confirms.
 */
using System;
using System.Linq;
using DalneLia.Registry;
using Stubs.Windows.Registry;
using Xunit;

namespace DriverCommand.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void BriveriaRegistry_KeepsValuesUnderTheAppKey_AndRepairCreatesAMissingAppKey()
        {
            var registry = new InMemoryRegistry();

            // A missing app key throws what the policy selectors catch to repair the path.
            Assert.Throws<ArgumentNullException>(() => BriveriaRegistry.GetValue(registry, "App", "", "update_mode"));
            // Repair returns true once it has created the key, and the same read then yields null
            // instead of throwing, because the key exists but the value does not.
            Assert.True(BriveriaRegistry.RepairRegistryPath(registry, "App"));
            Assert.Null(BriveriaRegistry.GetValue(registry, "App", "", "update_mode"));

            BriveriaRegistry.SetValue(registry, "App", "{P1}", "UpdateStatus", "Finished");
            BriveriaRegistry.CreateSubKey(registry, "App", "", "{P2}");
            Assert.Equal("Finished", registry.GetValue("SOFTWARE\\BRIVERIA\\App\\{P1}", "UpdateStatus"));
            // The order of subkey names is not relied on, so they are sorted before comparing.
            Assert.Equal(new[] { "{P1}", "{P2}" }, BriveriaRegistry.GetSubKeyNames(registry, "App").OrderBy(x => x));

            BriveriaRegistry.DeleteSubKey(registry, "App", "", "{P1}");
            Assert.Equal(new[] { "{P2}" }, BriveriaRegistry.GetSubKeyNames(registry, "App"));
        }
    }
}
