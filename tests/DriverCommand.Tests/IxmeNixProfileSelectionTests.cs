/*
 * Checks which profile ProfileSelector picks for a Self query, given the version of an MSI product
 * installed in an in-memory registry. One response holds five profiles of the same product code.
 * The rows vary the installed version and expect the newest Critical above it, else the newest
 * Optional above it, else nothing.
 */
using System.Collections.ObjectModel;
using System.Linq;
using IxmeNix.Implementation;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using Stubs.Windows.Registry;
using Xunit;

namespace DriverCommand.Tests
{
    public class IxmeNixProfileSelectionTests
    {
        /// <summary>
        /// Traced: at 2.0.5 the Critical 2.1.0 wins. At 2.1.0 no Critical is higher, so Optional
        /// 2.2.0 is picked. At 2.2.0 nothing applies, since the 3.0.0 Critical is in the Hotfix
        /// category and BetaUser 2.0.9 is never chosen.
        /// </summary>
        [Theory]
        [InlineData("2.0.5", "2.1.0")]
        [InlineData("2.1.0", "2.2.0")]
        [InlineData("2.2.0", null)]
        public void SelfUpdateQuery_SelectsTheNewestCriticalAboveTheInstalledVersion_ElseTheNewestOptional(string installed, string selected)
        {
            var registry = new InMemoryRegistry();
            var code = IxmeNixTestData.NewProductCode();
            IxmeNixTestData.InstallMsiProduct(registry, code, installed);
            // listed by upload date, as the server does; a hotfix of the same product is another category
            var response = new PolicyResponse();
            response.Softwares.Add(new ProfileCandidates
            {
                Profiles = new Collection<Profile>
                {
                    IxmeNixTestData.Profile(1, code, "2.0.0", "Optional"),
                    IxmeNixTestData.Profile(2, code, "2.0.9", "BetaUser"),
                    IxmeNixTestData.Profile(3, code, "2.1.0", "Critical"),
                    IxmeNixTestData.Profile(4, code, "2.2.0", "Optional"),
                    IxmeNixTestData.Profile(5, code, "3.0.0", "Critical", (int)QueryType.Hotfix),
                }
            });
            var selector = new ProfileSelector(new PreferVersionHigherThanLocalCriticalProfileSelector(new AppProductSearcher(new MsiProductSearcher(registry), null)));

            var profiles = selector.Select(QueryType.Self, response);

            Assert.Equal(selected, profiles.SingleOrDefault()?.Version);
        }
    }
}
