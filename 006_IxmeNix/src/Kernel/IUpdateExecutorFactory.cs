/*
 * Declares creating an IUpdateTaskExecutor for a given UpdateTask.
 */
using IxmeNix.Interface;

namespace IxmeNix.Kernel
{
    public interface IUpdateExecutorFactory
    {
        IUpdateTaskExecutor GeneateUpateExecutor(UpdateTask task);
    }
}
