using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace DalneLia.Logging
{
    /// <summary>
    /// The NLog setup a program logs through: a daily file under the log folder and the console.
    /// An empty folder means %ProgramData%\BRIVERIA\{appName}\Logs.
    /// </summary>
    public static class CCEtwLoggingHelper
    {
        public static void SetupLoggingConfiguration(string appName, string logFolder)
        {
            if (string.IsNullOrEmpty(logFolder))
            {
                logFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "BRIVERIA", appName, "Logs");
            }
            var layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=tostring}";
            var config = new LoggingConfiguration();
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, new FileTarget("file")
            {
                FileName = Path.Combine(logFolder, appName + "_${shortdate}.log"),
                Layout = layout
            });
            config.AddRule(LogLevel.Info, LogLevel.Fatal, new ConsoleTarget("console") { Layout = layout });
            LogManager.Configuration = config;
        }
    }
}
