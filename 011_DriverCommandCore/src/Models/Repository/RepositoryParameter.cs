/*
 * Supplies typed repositories over two database contexts. Per-user detail and profile data use a
 * context built from the machine key version, and the other entity types use
 * DriverCommandDBContext.
 */
namespace DriverCommand.Core.Models.Repository
{
    using DalneLia.Repository;
    using DriverCommand.Core.Models.Update;
    using DriverCommand.Core.Models.Utilities;
    using IxmeNix.Kernel.WebAPI.V2;

    public class RepositoryParameter : IRepositoryParameter
    {
        /// <summary>
        /// This is an expression-bodied property, so each read creates a new context, and each
        /// repository returned below owns its own context instance.
        /// </summary>
        public DriverCommandDBContextByUser DbContextByUser => new DriverCommandDBContextByUser(MachineKeyHelper.GetMachineKeyVerion());

        public IRepository<DriverDetailResponse> GetRepositoryForDetailResponse()
        {
            return new EFGenericRepository<DriverDetailResponse>(this.DbContextByUser, true);
        }

        public IRepository<ProfileDetail> GetRepositoryForProfileDetail()
        {
            return new EFGenericRepository<ProfileDetail>(this.DbContextByUser, true);
        }

        /// <summary>
        /// This context is also built anew on every read, so no two repositories from this class
        /// share a context or its change tracking.
        /// </summary>
        public DriverCommandDBContext DbContext => new DriverCommandDBContext();

        public IRepository<RSAKeyDetail> GetRepositoryForProgramDataRSAKeyDetail()
        {
            return new EFGenericRepository<RSAKeyDetail>(this.DbContext, true);
        }

        public IRepository<SupportedDriver> GetRepositoryForSupportedDriver()
        {
            return new EFGenericRepository<SupportedDriver>(this.DbContext, true);
        }

        public IRepository<UpdatableDriver> GetRepositoryForUpdatableDriver()
        {
            return new EFGenericRepository<UpdatableDriver>(this.DbContext, true);
        }

        /// <summary>
        /// Uses the same construction as RepositoryFactory.GetRepository, but is called on an
        /// instance.
        /// </summary>
        public IRepository<T> GetUpdateRepository<T>() where T: UpdatableTarget
        {
            var db = new DriverCommandDBContext();
            var repository = new EFGenericRepository<T>(db, true);

            return repository;
        }

        public IRepository<UpdatableHistory> GetRepositoryForUpdatableHistory()
        {
            return new EFGenericRepository<UpdatableHistory>(this.DbContext, true);
        }

        public IRepository<UserFeedback> GetRepositoryForUserFeedback()
        {
            return new EFGenericRepository<UserFeedback>(this.DbContext, true);
        }
    }
}
