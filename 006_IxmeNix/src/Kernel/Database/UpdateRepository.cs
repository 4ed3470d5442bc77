/*
 * Groups the two repositories shared by the update database and the task reader: profile details
 * looked up by ID, and records of finished updates.
 */
using DalneLia.Repository;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Kernel.Database
{
    public class UpdateRepository
    {
        public UpdateRepository(IRepository<ProfileDetail> profileRepo, IRepository<Updated> updatedRepo)
        {
            ProfileRepo = profileRepo;
            UpdatedTaskRepo = updatedRepo;
        }

        public IRepository<ProfileDetail> ProfileRepo { get; private set; }

        public IRepository<Updated> UpdatedTaskRepo { get; private set; }
    }
}
