using Microsoft.Win32.TaskScheduler;

namespace DalneLia.TaskScheduler
{
    public static class TaskSchedulerHelper
    {
        /// <summary>
        /// Looks the task up by its path; a bare name is looked up in the root folder. task is null
        /// when it does not exist.
        /// </summary>
        public static bool IsTaskExist(string taskPath, out Task task)
        {
            task = TaskService.Instance.GetTask(taskPath);
            return task != null;
        }
    }
}
