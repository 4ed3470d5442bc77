/*
 * Declares the queries used here; UpdatableProfileGenerator calls GetPolicyResponse and
 * CheckConnectionStatus, and others fetch profile details by Profile or id, and descriptions.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Interface
{
    public interface IUpdateQuery
    {
        PolicyResponse GetPolicyResponse(UpdatePolicy updatePolicy);

        ProfileDetail GetProfileDetail(Profile profile);

        ProfileDetail GetProfileDetail(int profileId);

        DescriptionCollection GetDescriptions(DescriptionRequest description);

        ConnectionStatus CheckConnectionStatus();
    }
}
