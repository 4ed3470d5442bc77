/*
 * Sends a command to a local named-pipe service and returns the service's string reply. It reads
 * the pipe name and timeout from shared static properties. It appends an identity value and a
 * signature to the arguments, connects under a cancellation budget, and then invokes the remote
 * service interface. Errors are logged and rethrown to the caller.
 */
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;
using PipeMethodCalls;
using PipeMethodCalls.NetJson;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverCommand.Comm
{
    /// <summary>
    /// Some methods for name pipe invokation
    /// </summary>
    public static class CommunicationMethodCalledNamedpipedHelper
    {
        private static ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The budget for signing and connecting; the invoke itself is not cut off.
        /// </summary>
        public static int TimeoutSecond { get; set; } = 30;

        /// <summary>
        /// Shared static state: if this is null or empty when a call starts, the call fills it from
        /// the configured update-service pipe name, and later calls reuse that value.
        /// </summary>
        public static string PipeNameToInvokeService { get; set; }

        /// <summary>
        /// Try to connect service gerenal method
        /// </summary>
        /// <param name="serviceType">Which service you want to invoke</param>
        /// <param name="args">Command</param>
        /// <returns></returns>
        public static async Task<string> ConnectServiceAsync(ServiceType serviceType, params string[] args)
        {
            string result = "";
            try
            {
                if (string.IsNullOrEmpty(PipeNameToInvokeService))
                {
                    PipeNameToInvokeService = IxmeNix.Parameter.CommunicationParameter.PipeNameToInvokeUpdateService;
                }
                _logger.Trace($"Client try to invoke server with pipename: {PipeNameToInvokeService}, type: {serviceType} and args {string.Join(", ", args)}");
                var cts = new CancellationTokenSource();
                // The timer starts here, so time spent signing counts against the same budget as
                // connecting.
                cts.CancelAfter(System.TimeSpan.FromSeconds(TimeoutSecond));

                // The signature is computed over the arguments plus the appended identity value,
                // then added last. For args ["a"] with any other service type, the sent array is
                // ["a", user name, signature].
                if (serviceType == ServiceType.PackageUpdateCCDSeriveCheck)
                {
                    args = args.Concat(new string[] { DriverCommand.Core.Models.Utilities.MachineKeyHelper.tempKeyName }).ToArray();
                    var signature = MethodCalledNamedpipedInvoker.Sign(args);
                    args = args.Concat(new string[] { signature }).ToArray();
                }
                else
                {
                    args = args.Concat(new string[] { System.Environment.UserName }).ToArray();
                    var signature = MethodCalledNamedpipedInvoker.Sign(args);
                    args = args.Concat(new string[] { signature }).ToArray();
                }

                using var pipeClient =
                          new PipeClient<IServiceInvoker>(
                              new NetJsonPipeSerializer(), PipeNameToInvokeService);

                _logger.Debug($"Client try to connect to server.");
                await pipeClient.ConnectAsync(cts.Token);
                _logger.Debug($"Client connect to server correctly.");
                result = await pipeClient.InvokeAsync(invoker => invoker.Invoke(serviceType, args));
                _logger.Debug($"Client invoke service correctly.");
            }
            catch (TaskCanceledException e)
            {
                // A canceled task is logged with the configured budget and then rethrown
                // unchanged.
                _logger.Error(e, $"Timeout: {TimeoutSecond} second");
                throw;
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Critical error happened.");
                throw;
            }
            // Reached only after a successful invoke, because both catch blocks rethrow.
            return result;
        }
    }
}
