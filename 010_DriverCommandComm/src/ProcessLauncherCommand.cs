using DalneLia.Diagnostics;
using IxmeNix.Interface;
using NLog;
using System.IO;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Runs an installer (driver or firmware package, offline driver) hidden with the service's
    /// rights and waits for it; the result is its exit code. A file that cannot be started throws.
    /// </summary>
    class ProcessLauncherCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly string _filePath;
        private readonly string _arguments;

        public ProcessLauncherCommand(string filePath, string arguments)
        {
            _filePath = filePath;
            _arguments = arguments;
        }

        public string Execute()
        {
            _logger.Info($"Start to run {_filePath} {_arguments}");
            var startInfo = CommonProcessStartInfo.GetRedirectAdminProcessWithSilentMode(_filePath, _arguments, Path.GetDirectoryName(_filePath));
            int result = new DotNetProcess().StartProcess(startInfo, out var output);
            _logger.Info($"{_filePath} exited with {result}.");
            _logger.Debug("Output: " + output);
            return result.ToString();
        }
    }
}
