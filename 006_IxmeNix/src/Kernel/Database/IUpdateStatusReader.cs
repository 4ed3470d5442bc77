/*
 * Declares reading a string status by key for an UpdateTask or a Profile, plus a profile database
 * read by key.
 */
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Kernel.Database
{
    public interface IUpdateStatusReader
    {
        string ReadStatus(UpdateTask task, string statusKey);

        string ReadStatus(Profile profile, string statusKey);

        string ReadProfileDB(Profile profile, string statusKey);
    }
}
