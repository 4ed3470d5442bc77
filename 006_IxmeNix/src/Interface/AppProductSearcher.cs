/*
 * Holds the two product searchers, one for standard MSI packages and one for non-standard ones,
 * fixed at construction.
 */
namespace IxmeNix.Interface
{
    public class AppProductSearcher
    {
        public AppProductSearcher(IProductSearcher msi, IProductSearcher nonMsi)
        {
            StandardMsiPackageSearcher = msi;
            NonStandardMsiPackageSearcher = nonMsi;
        }

        public IProductSearcher StandardMsiPackageSearcher { get; private set; }

        public IProductSearcher NonStandardMsiPackageSearcher { get; private set; }
    }
}
