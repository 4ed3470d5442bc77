/*
 * Builds a generic Entity Framework repository for any UpdatableTarget type, over a newly created
 * DriverCommandDBContext on every call.
 */
namespace DriverCommand.Core.Models.Repository
{
    using DalneLia.Repository;
    using Microsoft.EntityFrameworkCore;
    public class RepositoryFactory
    {
        public static IRepository<T> GetRepository<T>()
            where T : UpdatableTarget
        {
            var db = new DriverCommandDBContext();
            var repository = new EFGenericRepository<T>(db, true);

            return repository;
        }
    }
}
