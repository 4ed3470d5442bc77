/*
 * Holds application-wide constants: identity and display strings, named-pipe names, and
 * file-system paths that are computed once when the class is first used. The data paths under the
 * common application-data folder all share the brand-name and assembly-name directory that
 * UnzipDest names, so the config file, the driver lists and the offline record sit in one folder.
 * The install-location paths come from the entry assembly, so they point at the running executable
 * rather than at a fixed install folder.
 */
using System.IO;
using System.Reflection;
using System;

namespace DriverCommand.Core.Kernel.Parameter
{
    public class AppParameter
    {
        public static readonly string BrandName = "BRIVERIA";

        public static readonly string CompanyFullName = "ObroDor COMPUTER INC.";

        public static readonly string DriverCommandGuid = "{5B6FFEF0-6308-47E4-9467-D31A08E813F5}";

        public static readonly string AppName = "BRIVERIA Driver Command";

        public static readonly string AssemblyName= "DriverCommand";

        public static readonly string PipeNameForVisualizing = "VisualizeDriverCommand";

        public static readonly string PipeNameForUpdateStatus = "UpdateStatus";

        public static readonly string DownloadDriverTempFolder= "DriverCommand_Temp_5B6FFEF0";

        /// <summary>
        /// GetEntryAssembly can return null, and the null-conditional then leaves this null instead
        /// of throwing during type initialisation.
        /// </summary>
        public static readonly string AssemblyPath = Assembly.GetEntryAssembly()?.Location;

        /// <summary>
        /// File.Exists is false for a null path, so without an entry assembly the root is empty and
        /// OfflineZipPath becomes a bare relative file name, resolved against the working
        /// directory.
        /// </summary>
        public static readonly string AssemblyRootPath = File.Exists(AssemblyPath) ? Directory.GetParent(AssemblyPath).FullName : "";

        public static readonly string OfflineZipPath = Path.Combine(AssemblyRootPath, "offline_config.zip");

        public static readonly string ConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName, "config.json");

        /// <summary>
        /// Directory shared by ConfigPath and the JSON record files declared below.
        /// </summary>
        public static readonly string UnzipDest = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName);

        public static readonly string AppVersion = Assembly.GetEntryAssembly().GetName().Version.ToString();

        public static readonly string AppLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        public static readonly string InstalledDriverListPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName, "InstalledDriverList.json");

        public static readonly string RunOncePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName, "RunOnce.json");

        public static readonly string FixedDriversPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName, "FixedDrivers.json");

        public static readonly string OfflineInstalledPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrandName, AssemblyName, "Offline.json");

        /// <summary>
        /// Paired with StartupLinkDestPath: the all-users Start-menu shortcut under the brand
        /// folder and its counterpart in the all-users Startup folder, both named after AppName.
        /// </summary>
        public static readonly string StartupLinkSourcePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), "BRIVERIA", AppName + ".lnk");

        public static readonly string StartupLinkDestPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup), AppName + ".lnk");
    }
}
