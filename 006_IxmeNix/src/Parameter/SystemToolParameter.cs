using System;
using System.IO;
using DalneLia.Registry;

namespace IxmeNix.Parameter
{
    public static class SystemToolParameter
    {
        /// <summary>
        /// As Windows Installer writes InstallDate, e.g. 20240131.
        /// </summary>
        public static readonly string UpdateDateInStandardMsiFormat = "yyyyMMdd";

        /// <summary>
        /// Dates the updater stores on the device; read back with DateTime.TryParse.
        /// </summary>
        public static readonly string DeviceDateFormat = "yyyy-MM-dd HH:mm:ss";

        public static readonly string DisplayDateFormat = "yyyy/MM/dd";

        /// <summary>
        /// The updater's data folder; downloads go below it.
        /// </summary>
        public static readonly string DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVERIA", AppParameter.AssemblyName);

        /// <summary>
        /// Product codes of the installs in progress.
        /// </summary>
        public static readonly string CacheTaskFilePath = Path.Combine(DataPath, "CacheTask.json");

        /// <summary>
        /// HKEY_LOCAL_MACHINE, where IxmeNixRegistry keeps the updater's key and Windows Installer
        /// lists the installed products; the program's start may hand in another registry.
        /// </summary>
        public static IRegistry Registy { get; set; } = new LocalMachineRegistry();
    }
}
