/*
 * Counterpart of IUpdateStatusReader: writes an object status value by key for an UpdateTask or a
 * Profile, and a profile database entry by key.
 */
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Kernel.Database
{
    public interface IUpdateStatusWriter
    {
        void WriteStatus(UpdateTask task, string statusKey, object statusValue);

        void WriteStatus(Profile profile, string statusKey, object statusValue);

        void WriteProfileDB(Profile profile, string statusKey, object statusValue);
    }
}
