using DriverCommand.Core.Kernel.Parameter;
using IxmeNix.Interface;
using NLog;
using System.IO;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Makes the app start once after the reboot: its start-menu link is copied into the common
    /// startup folder, and the app deletes it again when it starts with its run-once marker.
    /// </summary>
    class RunOnceRestartCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly string _programName;

        public RunOnceRestartCommand(string programName)
        {
            _programName = programName;
        }

        public string Execute()
        {
            _logger.Info($"Start {_programName} once after rebooting.");
            File.Copy(AppParameter.StartupLinkSourcePath, AppParameter.StartupLinkDestPath, true);
            return "";
        }
    }
}
