/*
 * Holds the fixed names and paths that the main program and its self-update helpers share. These
 * are an install folder and executable under C:\Program Files, a data folder and an update lock
 * file under CommonApplicationData, a scheduled task name, a pipe name and a command-line switch.
 * The paths are built in static initializers from fields declared above them, which run in textual
 * order, so moving a path field above the fields it uses would pass null to Path.Combine, which
 * throws.
 */
using System;
using System.Threading.Tasks;
using System.IO;

namespace DriverCommand.Core.Kernel.Parameter
{
    public class AppParameter
    {
        public static readonly string BrandName = "BRIVERIA";
        public static readonly string CompanyFullName = "ObroDor COMPUTER INC.";
        public static readonly string DriverCommandGuid = "{5B6FFEF0-6308-47E4-9467-D31A08E813F5}";
        public static readonly string AppName = "BRIVERIA Driver Command";
        public static readonly string AssemblyName = "DriverCommand";

        /// <summary>
        /// Combines a fixed C:\Program Files root with BrandName and AppName, so both must be
        /// initialized before this line.
        /// </summary>
        public static readonly string AppProgramFolderPath = Path.Combine(@"C:\Program Files", BrandName, AppName);

        /// <summary>
        /// Appends AssemblyName plus ".exe", giving the DriverCommand.exe file inside the program
        /// folder.
        /// </summary>
        public static readonly string AppAssemblyFullPath = Path.Combine(AppProgramFolderPath, AssemblyName + ".exe");

        public static readonly string ScheduledTaskName = "BRIVERIA Driver Command Task";

        /// <summary>
        /// Uses the literal "BRIVERIA" while the lock path uses BrandName; both agree only while
        /// BrandName keeps that value.
        /// </summary>
        public static readonly string AppProgramDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVERIA", "DriverCommand");

        public static readonly string SelfUpdateCheckerName = "adcsuc.exe";
        /// <summary>
        /// The update checker sits in the same program folder as the main executable.
        /// </summary>
        public static readonly string SelfUpdateCheckerFullPath = Path.Combine(AppProgramFolderPath, SelfUpdateCheckerName);

        public static readonly string SelfUpdateLockName = "adcsuc.lock";
        /// <summary>
        /// Under CommonApplicationData, e.g. C:\ProgramData\BRIVERIA\DriverCommand\adcsuc.lock, so
        /// it is shared by all users.
        /// </summary>
        public static readonly string SelfUpdateLockFullPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName
                , SelfUpdateLockName);
        public static readonly string PipeNameForVisualizing = "VisualizeDriverCommand";

        public static readonly string ArgForBackgroundMode = "-a";

    }
}
