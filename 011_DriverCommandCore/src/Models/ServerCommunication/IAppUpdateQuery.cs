using IxmeNix.Kernel.WebAPI.V2;
using DriverCommand.Core.Models.Update;

namespace DriverCommand.Core.Models.ServerCommunication
{
    /// <summary>
    /// Provide Application update Query.
    /// </summary>
    public interface IAppUpdateQuery
    {
        /// <summary>
        /// Get the available policy response model.
        /// </summary>
        /// <param name="updatePolicy">The update policy model.</param>
        /// <returns>The available response model.</returns>
        PolicyResponse GetPolicyResponse(UpdatePolicy updatePolicy);

        /// <summary>
        /// Get profile detail.
        /// </summary>
        /// <param name="profile">The user profile model.</param>
        /// <returns>The profile detail.</returns>
        ProfileDetail GetProfileDetail(Profile profile);
    }
}
