using IxmeNix.Interface;
using NLog;
using PipeMethodCalls;
using PipeMethodCalls.NetJson;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DriverCommand.Comm.Service
{
    /// <summary>
    /// Serves IServiceInvoker on a named pipe: a server waits for the next client while the calls of
    /// earlier clients still run, so the remaining time of a download can be asked while the
    /// download call waits.
    /// </summary>
    public static class ServicePipeHost
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static async Task ServeAsync(string pipeName, CancellationToken cancellationToken)
        {
            _logger.Info($"Serving the pipe {pipeName}.");
            while (!cancellationToken.IsCancellationRequested)
            {
                var server = new PipeServer<IServiceInvoker>(new NetJsonPipeSerializer(), pipeName, () => new ServiceInvoker());
                try
                {
                    await server.WaitForConnectionAsync(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    server.Dispose();
                    break;
                }
                // A call runs synchronously and may wait long (a download), so it runs off this loop.
                _ = Task.Run(() => ServeClientAsync(server, cancellationToken));
            }
            _logger.Info($"Stopped serving the pipe {pipeName}.");
        }

        private static async Task ServeClientAsync(PipeServer<IServiceInvoker> server, CancellationToken cancellationToken)
        {
            using (server)
            {
                try
                {
                    await server.WaitForRemotePipeCloseAsync(cancellationToken);
                }
                catch (Exception e)
                {
                    _logger.Warn(e, "A client connection ended with an error.");
                }
            }
        }
    }
}
