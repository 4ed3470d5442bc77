using DalneLia.Repository;
using IxmeNix.DAL;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Kernel.Database;
using NLog;

namespace IxmeNix.Parameter
{
    /// <summary>
    /// Each read opens the updater's database anew (creating it on first use).
    /// </summary>
    public static class RepositoryParameter
    {
        public static IRepository<Updated> RepositoryForUpdated => new EFGenericRepository<Updated>(new IxmeNixDbContext());

        public static IHotfixMaintainer HotfixMaintainer =>
            new HotfixMaintainer(new EFGenericRepository<Hotfix>(new IxmeNixDbContext()), LogManager.GetLogger(typeof(HotfixMaintainer).FullName));
    }
}
