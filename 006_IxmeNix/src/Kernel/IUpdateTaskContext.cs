/*
 * Declares running the update of one UpdateTask with a download path.
 */
using IxmeNix.Implementation;
using IxmeNix.Interface;

namespace IxmeNix.Kernel
{
    public interface IUpdateTaskContext
    {
        void ExecuteUpdating(UpdateTask task, string downloadPath);
    }
}
