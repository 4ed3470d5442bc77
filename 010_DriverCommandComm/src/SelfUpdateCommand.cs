using DalneLia.Diagnostics;
using IxmeNix.Interface;
using NLog;
using System.Diagnostics;
using System.IO;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Installs the app's new version: the lock file exists while the installer runs, and the
    /// checker (the restarter), started before it, waits for the lock to go and then starts the
    /// app. The lock is removed once the installer has exited. The result is the installer's exit
    /// code.
    /// </summary>
    class SelfUpdateCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly string _installerPath;
        private readonly string _argument;
        private readonly string _lockFilePath;
        private readonly string _checkerPath;

        public SelfUpdateCommand(string installerPath, string argument, string lockFilePath, string checkerPath)
        {
            _installerPath = installerPath;
            _argument = argument;
            _lockFilePath = lockFilePath;
            _checkerPath = checkerPath;
        }

        public string Execute()
        {
            _logger.Info($"Start to self-update with {_installerPath} {_argument}");
            Directory.CreateDirectory(Path.GetDirectoryName(_lockFilePath));
            File.WriteAllText(_lockFilePath, "");
            try
            {
                if (File.Exists(_checkerPath))
                {
                    Process.Start(new ProcessStartInfo(_checkerPath) { WorkingDirectory = Path.GetDirectoryName(_checkerPath), UseShellExecute = false });
                }
                else
                {
                    _logger.Warn("Cannot find the self-update checker: " + _checkerPath);
                }

                var startInfo = CommonProcessStartInfo.GetRedirectAdminProcessWithSilentMode(_installerPath, _argument, Path.GetDirectoryName(_installerPath));
                int result = new DotNetProcess().StartProcess(startInfo, out var output);
                _logger.Info($"Self-update installer exited with {result}: {output}");
                return result.ToString();
            }
            finally
            {
                File.Delete(_lockFilePath);
            }
        }
    }
}
