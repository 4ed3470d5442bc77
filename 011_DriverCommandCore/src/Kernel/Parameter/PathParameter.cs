/*
 * Central path constants for the install folder, registry keys and data files, built once at type
 * initialisation. Most data files live under the common application-data folder, the IT-settings
 * folder nests under it, and the self-update checker sits in the install folder. Several fields
 * are built from earlier fields of this class or from AppParameter, so their declaration order
 * matters.
 */
using System;
using System.IO;

namespace DriverCommand.Core.Kernel.Parameter
{
    public class PathParameter
    {
        /// <summary>
        /// A fixed drive-C Program Files path, not resolved from the environment, so
        /// AppAssemblyFullPath and SelfUpdateCheckerFullPath assume the default install location.
        /// </summary>
        public static readonly string AppProgramFolderPath = Path.Combine("C:\\Program Files", AppParameter.BrandName, AppParameter.AppName);

        public static readonly string AppAssemblyFullPath = Path.Combine(AppProgramFolderPath, AppParameter.AssemblyName + ".exe");

        public static readonly string RunOnceRegistrySubKey = "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce";

        public static readonly string RegKeyWithFirstTimeOpen = "IsFirstTimeOpen";

        /// <summary>
        /// Spells the brand and assembly folder names out literally, so it matches the AppParameter
        /// data folder only while BrandName and AssemblyName keep their current values.
        /// </summary>
        public static readonly string AppProgramDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "BRIVERIA", "DriverCommand");

        public static readonly string ITSettings= "ITSettings";

        /// <summary>
        /// Static initialisers run in textual order; moving this above AppProgramDataPath or
        /// ITSettings would pass null to Path.Combine and make type initialisation throw.
        /// </summary>
        public static readonly string ITSettingsFolderPath = Path.Combine(AppProgramDataPath, ITSettings);

        public static readonly string MobileDeviceManagementFileName = "MDMSetting.config";

        /// <summary>
        /// A per-user file under the profile's AppData\Local, unlike the machine-wide files
        /// elsewhere in this class; %UserProfile% is expanded only once, at type initialisation.
        /// </summary>
        public static string PathTutorialInfoFile { get; } = Path.Combine(new string[]
        {
            System.Environment.ExpandEnvironmentVariables("%UserProfile%"), "AppData",
            "Local", "BRIVERIA", AppParameter.AssemblyName, "AppInfo.json"
        });

        /// <summary>
        /// Ends in an underscore with no extension, so it is a prefix that callers complete, not a
        /// finished file name.
        /// </summary>
        public static readonly string CustomSettingFullPath = Path.Combine(ITSettingsFolderPath, "CustomSetting_");

        public static readonly string SelfUpdateCheckerName = "adcsuc.exe";

        /// <summary>
        /// Depends on AppProgramFolderPath and SelfUpdateCheckerName being declared earlier, for
        /// the same initialisation-order reason.
        /// </summary>
        public static readonly string SelfUpdateCheckerFullPath = Path.Combine(PathParameter.AppProgramFolderPath, PathParameter.SelfUpdateCheckerName);

        public static readonly string SelfUpdateLockName = "adcsuc.lock";

        /// <summary>
        /// The lock file sits in the shared application-data folder, not beside the checker
        /// executable.
        /// </summary>
        public static readonly string SelfUpdateLockFullPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), AppParameter.BrandName, AppParameter.AssemblyName, SelfUpdateLockName);

        public static string DeviceInfoFilePath { get; } = Path.Combine(Environment.GetFolderPath((Environment.SpecialFolder.CommonApplicationData)), AppParameter.BrandName, AppParameter.AssemblyName, "DeviceInfo.json");

        public static string UpdatedDriverCachePath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppParameter.BrandName, AppParameter.AssemblyName, "UpdatedDriver.cache");

        public static readonly string FeedbackRecordFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppParameter.BrandName, AppParameter.AssemblyName, "feedback_record.json");
    }
}
