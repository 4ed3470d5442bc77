using System;
using System.IO;
using DalneLia.Diagnostics;
using IxmeNix.Interface;
using NLog;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Runs the install or uninstall program hidden, from its own folder, and waits for it; an exit
    /// code other than 0 throws.
    /// </summary>
    public class ExecutableUpdater : IUpdater
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IProcess _process = new DotNetProcess();

        public void Install(string path, string args)
        {
            Run(path, args);
        }

        public void Uninstall(string path, string args)
        {
            Run(path, args);
        }

        private void Run(string path, string args)
        {
            var startInfo = CommonProcessStartInfo.GetRedirectAdminProcessWithSilentMode(path, args, Path.GetDirectoryName(path));
            var exitCode = _process.StartProcess(startInfo, out var output);
            _logger.Trace("{0} exited with {1}: {2}", path, exitCode, output);

            if (exitCode != 0)
            {
                throw new InvalidOperationException($"{path} exited with {exitCode}: {output}");
            }
        }
    }
}
