/*
 * Names of scheduled tasks; the check and resume names are the main name plus a suffix, so
 * renaming the main task renames all three.
 */
namespace DriverCommand.Core.Kernel.Parameter
{
    public class ScheduleParameter
    {
        public static readonly string ScheduledTaskName = "BRIVERIA Driver Command Task";

        public static readonly string ScheduledUnfinishedTaskName = $"{ScheduledTaskName}_Check";

        public static readonly string ResumeTaskName = $"{ScheduledTaskName}_Resume";
    }
}
