/*
 * Both operations share one helper that logs the arguments, starts shutdown.exe without a shell or
 * window and returns at once.
 */
using System.Diagnostics;
using NLog;

namespace DalneLia.Environment
{
    /// <summary>
    /// Restarts or shuts down Windows at once through shutdown.exe.
    /// </summary>
    public class WindowsOperator : IOperationSystem
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public void Reboot()
        {
            // /r restarts, and /t 0 sets no delay.
            RunShutdown("/r /t 0");
        }

        public void ShutDown()
        {
            RunShutdown("/s /t 0");
        }

        private static void RunShutdown(string arguments)
        {
            _logger.Info($"Run shutdown.exe {arguments}");
            var startInfo = new ProcessStartInfo("shutdown.exe", arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            // Disposing only frees the handle: shutdown.exe keeps running and its exit code is
            // never read.
            using (Process.Start(startInfo))
            {
            }
        }
    }
}
