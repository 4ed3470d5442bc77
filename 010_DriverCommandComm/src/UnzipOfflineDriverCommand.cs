using DalneLia.IO;
using IxmeNix.Interface;
using NLog;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Extracts the offline driver package into the program data folder, which only the service may
    /// write.
    /// </summary>
    class UnzipOfflineDriverCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly string _sourceDir;
        private readonly string _desDir;

        public UnzipOfflineDriverCommand(string sourceDir, string desDir)
        {
            _sourceDir = sourceDir;
            _desDir = desDir;
        }

        public string Execute()
        {
            _logger.Info($"Unzip {_sourceDir} to {_desDir}");
            new DotNetZipFile().UnzipToDirectory(_sourceDir, _desDir);
            return "";
        }
    }
}
