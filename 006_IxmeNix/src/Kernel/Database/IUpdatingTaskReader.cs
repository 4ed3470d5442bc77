/*
 * Contract for reading update tasks through a settable IUpdateDatabase, then returning profiles,
 * profile details, and generated or finished update tasks as lists.
 */
using System.Collections.Generic;
using IxmeNix.DAL;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Kernel.Database
{
    public interface IUpdatingTaskReader
    {
        IUpdateDatabase Database { get; set; }
        void ReadUpdatingTask();
        List<Profile> GetProfileTask();
        List<ProfileDetail> GetProfileDetailTask();
        List<UpdateTask> GetGeneratedUpdateTask();
        List<UpdateTask> GetFinishedUpdateTask();
    }
}
