/*
 * Declares building an UpdateTask from either a Profile or a ProfileDetail.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Interface
{
    public interface ITaskGenerator
    {
        UpdateTask Generate(Profile profile);

        UpdateTask Generate(ProfileDetail profileDetail);
    }
}
