using System;
using System.IO.Pipes;
using System.Security.Principal;
using NLog;
using DriverCommand.Core.Kernel.Parameter;
using System.Threading.Tasks;

namespace DriverCommand.UI.Utilities
{
    public static class NamedPipeConnectionHelper
    {
        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// To visualize condition and optionally execute a post action.
        /// </summary>
        /// <param name="postAction">The action is executed when a Namedpipe connection is detected</param>
        public static void WaitForVisualize(Action postAction)
        {
            WaitForSomething(AppParameter.PipeNameForVisualizing, postAction, isLoop: false);
        }

        /// <summary>
        /// To connect to NamedPipe and optionally execute a post action.
        /// </summary>
        /// <param name="postAction">The action is executed when a Namedpipe connection is detected</param>
        public static void WaitForUpdatingStatus(Action postAction)
        {
            WaitForSomething(AppParameter.PipeNameForUpdateStatus, postAction, isLoop: true);
        }

        /// <summary>
        /// The process tries to connect to the specified NamedPipe.
        /// </summary>
        /// <param name="pipeName">Connected NamedPipe name</param>
        /// <returns>Whether a server of the pipe answered.</returns>
        public static bool TryConnectNamedPipe(string pipeName)
        {
            try
            {
                _logger.Info("[TryConnectNamedPipe] Try to Connect NamedPipe: " + pipeName);
                // With only a pipe name, the client targets a pipe on the local machine.
                // Connecting is itself the signal, and no data is written.
                var clientStream = new NamedPipeClientStream(pipeName);
                // Waits up to 5000 ms. A missing or busy server is logged below and never thrown
                // to the caller.
                clientStream.Connect(timeout: 5000);
                _logger.Info("[TryConnectNamedPipe] " + pipeName + " Connection successful");
                return true;
            }
            catch (TimeoutException e)
            {
                _logger.Error("[TryConnectNamedPipe] Try to Connect NamedPipe " + pipeName + " Timed out: " + e.Message);
            }
            catch (Exception e)
            {
                _logger.Error("[TryConnectNamedPipe] Exception occurred when trying to connect namedpipe " + pipeName + ": " + e.Message);
            }
            return false;
        }

        private static void WaitForSomething(
            string pipeName, 
            Action postAction, 
            bool isLoop = false)
        {
            // Runs on a pool task so the caller is not blocked by WaitForConnection, which waits
            // with no timeout.
            Task.Factory.StartNew(delegate
            {
                do
                {
                    // A new server instance is created on each pass because the using declaration
                    // disposes the previous one at the end of the iteration. Each pass serves
                    // exactly one client.
                    using var singleServerStream = new NamedPipeServerStream(pipeName);
                    _logger.Trace("Namedpipe wait for connection: " + pipeName + ".");
                    singleServerStream.WaitForConnection();
                    _logger.Trace("The server is connected: " + pipeName + ".");
                    // Runs on the background task, not the UI thread, so UI work must be
                    // dispatched by the action itself. An exception here ends the task and stops
                    // any further listening.
                    postAction();
                } while (isLoop);
            });
        }
    }
}
