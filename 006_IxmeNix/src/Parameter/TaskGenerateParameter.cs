using IxmeNix.Implementation;
using IxmeNix.Interface;

namespace IxmeNix.Parameter
{
    public static class TaskGenerateParameter
    {
        /// <summary>
        /// Installed Windows Installer products, and the products registered under the updater's key.
        /// </summary>
        public static AppProductSearcher ProductSearcher =>
            new AppProductSearcher(new MsiProductSearcher(SystemToolParameter.Registy), new BriveriaNonStandardMsiProductSearcher(SystemToolParameter.Registy, RepositoryParameter.RepositoryForUpdated));
    }
}
