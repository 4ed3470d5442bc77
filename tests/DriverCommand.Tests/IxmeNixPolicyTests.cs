/*
 * Tests when the update engine treats the app policy query as due, and what that query asks for.
 * The first test writes an update mode into an in-memory registry, stamps the last APP check, and
 * moves the maker's clock forward by a number of days. The second registers one MSI product and
 * one product written only through IxmeNixRegistry. It then calls GenerateQueryPolicy several
 * times on one context: a second call on the same day returns null unless forced.
 */
using DriverCommand.Core.Kernel.Update;
using System;
using System.Collections.Immutable;
using System.Linq;
using IxmeNix.Implementation;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Registry;
using IxmeNix.Parameter;
using Stubs.Windows.Registry;
using Xunit;

namespace DriverCommand.Tests
{
    public class IxmeNixPolicyTests
    {
        /// <summary>
        /// Rows traced: in silent mode a check is due even after zero days. In stable mode a device
        /// active 30 days is due after 2, while one active 200 days is not due after 3 but is after
        /// 8.
        /// </summary>
        [Theory]
        [InlineData("silent", 200, 0, true)]
        [InlineData("stable", 30, 2, true)]
        [InlineData("stable", 200, 3, false)]
        [InlineData("stable", 200, 8, true)]
        public void AppPolicyCheck_IsDueDailyForNewDevices_WeeklyLater_AlwaysWhenSilent(string mode, double activatedDays, int daysSinceLastCheck, bool due)
        {
            var registry = new InMemoryRegistry();
            // silent counts only in its encoded form
            var storedMode = mode == "silent" ? UpdateModeHelper.EncryptedModeToRealModeMapping.Single(x => x.Value == UpdateMode.silent).Key : mode;
            IxmeNixRegistry.SetValue(registry, IxmeNixRegistry.UpdateModeSymbol, storedMode);
            var dataSelector = new RegistryPolicyDataSelector(registry);
            // Stamped before the maker is built, so NowForTest is about daysSinceLastCheck days
            // past this check.
            dataSelector.SetLastPolicyGenerateDate(QueryType.APP);

            var maker = new AppPolicyMaker(dataSelector, null) { ActivatedDayForTest = activatedDays, NowForTest = DateTime.Now.AddDays(daysSinceLastCheck) };

            Assert.Equal(due, maker.CheckUpdateRequirement());
        }

        [Fact]
        public void QueryPolicyContext_MakesTheAppPolicyOnceADay_WithRegisteredProductsOnRequest()
        {
            var registry = new InMemoryRegistry();
            var msiCode = IxmeNixTestData.NewProductCode();
            var otherCode = IxmeNixTestData.NewProductCode();
            IxmeNixTestData.InstallMsiProduct(registry, msiCode, "2.0.0");
            // otherCode is written through IxmeNixRegistry rather than InstallMsiProduct, and only
            // the forced query at the end is expected to list it.
            foreach (var (name, value) in new[] { ("DisplayName", "Helper"), ("DisplayVersion", "1.0.0"), ("InstallDate", "20240101"), ("Publisher", "P") })
            {
                IxmeNixRegistry.SetValue(registry, name, value, otherCode);
            }
            var searcher = new AppProductSearcher(new MsiProductSearcher(registry), new BriveriaNonStandardMsiProductSearcher(registry, RepositoryParameter.RepositoryForUpdated));
            var context = new QueryPolicyContext(new RegistryPolicyDataSelector(registry))
            {
                RequestSearcherForTest = new ProductCodeRequestSearcher(new RegistryRequestCache(registry), RepositoryParameter.RepositoryForUpdated, searcher)
            };
            var products = ImmutableList.Create(msiCode);

            var policy = context.GenerateQueryPolicy(QueryType.APP, products);

            Assert.Equal((int)QueryType.APP, policy.Category);
            Assert.Equal("Release", policy.ChannelName);
            Assert.Equal(new[] { msiCode }, policy.Requests.Select(x => x.AdvancedParameter1Contains));
            // checked today: not due again, for either app query
            Assert.Null(context.GenerateQueryPolicy(QueryType.APP, products));
            Assert.Null(context.GenerateQueryPolicy(QueryType.APP_With_NonStandardProduct, products));

            // forced: true gets past the same-day refusal; the request list now carries otherCode
            // after msiCode, while Category still reads APP.
            var withRegistered = context.GenerateQueryPolicy(QueryType.APP_With_NonStandardProduct, products, forced: true);
            Assert.Equal((int)QueryType.APP, withRegistered.Category);
            Assert.Equal(new[] { msiCode, otherCode }, withRegistered.Requests.Select(x => x.AdvancedParameter1Contains));
        }
    }
}
