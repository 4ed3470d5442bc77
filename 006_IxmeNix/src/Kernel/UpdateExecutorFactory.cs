/*
 * Picks the executor for an update task. Self-updates get TaskConsumerParameter.SelfUpdate, and
 * every other task, hotfix or not, gets TaskConsumerParameter.NonSelfUpdate. The hotfix and normal
 * branches differ only in their log message.
 */
#nullable enable

using IxmeNix.Interface;
using IxmeNix.Parameter;
using NLog;

namespace IxmeNix.Kernel
{
    public class UpdateExecutorFactory: IUpdateExecutorFactory
    {
        private ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The executor is read from a static member of TaskConsumerParameter rather than created
        /// here.
        /// </summary>
        public IUpdateTaskExecutor GeneateUpateExecutor(UpdateTask task)
        {
            IUpdateTaskExecutor? executor;
            if (task.IsSelfUpdate)
            {
                executor = TaskConsumerParameter.SelfUpdate;
                _logger.Info($"Generate self-updating executtor for task: {task}");
            }
            else if (task.Profile.IsHotfix)
            {
                executor = TaskConsumerParameter.NonSelfUpdate;
                _logger.Info($"Generate non-selfupdate executor for hotfix task: {task}");
            }
            else
            {
                executor = TaskConsumerParameter.NonSelfUpdate;
                _logger.Info($"Generate non-selfupdate executor for normal task: {task}");
            }

            return executor;
        }
    }
}
