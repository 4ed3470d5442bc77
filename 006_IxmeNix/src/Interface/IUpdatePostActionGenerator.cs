/*
 * Contract met by UpdatePostActionGenerator: post-update handling for one task or a batch, with
 * the result defaulting to UpdateResult.Success.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Notification;
using System.Collections.Generic;

namespace IxmeNix.Interface
{
    public interface IUpdatePostActionGenerator
    {
        void Generate(UpdateTask task, UpdateResult updateAppStatus = UpdateResult.Success);

        void Generate(List<UpdateTask> tasks, UpdateResult updateAppStatus = UpdateResult.Success);
    }
}
