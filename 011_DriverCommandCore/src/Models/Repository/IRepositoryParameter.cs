/*
 * Groups repository accessors, one per stored model type, so callers get every IRepository they
 * need from a single object.
 */
using DalneLia.Repository;
using DriverCommand.Core.Models.Update;
using IxmeNix.Kernel.WebAPI.V2;

namespace DriverCommand.Core.Models.Repository
{
    public interface IRepositoryParameter
    {
        IRepository<DriverDetailResponse> GetRepositoryForDetailResponse();

        IRepository<SupportedDriver> GetRepositoryForSupportedDriver();

        IRepository<UpdatableDriver> GetRepositoryForUpdatableDriver();

        IRepository<UpdatableHistory> GetRepositoryForUpdatableHistory();

        IRepository<UserFeedback> GetRepositoryForUserFeedback();

        IRepository<ProfileDetail> GetRepositoryForProfileDetail();

        IRepository<RSAKeyDetail> GetRepositoryForProgramDataRSAKeyDetail();

        /// <summary>
        /// Unlike the fixed accessors above, the caller picks the model here; T must derive from
        /// UpdatableTarget, which the compiler checks.
        /// </summary>
        IRepository<T> GetUpdateRepository<T>() where T : UpdatableTarget;
    }
}
