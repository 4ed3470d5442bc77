using DalneLia.Logging;
using IxmeNix.Parameter;
using System;
using System.ServiceProcess;
using System.Threading;

namespace DriverCommand.Comm.Service
{
    /// <summary>
    /// Start of the service program: started by the service manager it runs as the Windows service,
    /// started from a console it serves the same pipe until Ctrl+C.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            CCEtwLoggingHelper.SetupLoggingConfiguration("DriverCommandService", "");
            if (OperatingSystem.IsWindows() && !Environment.UserInteractive)
            {
                ServiceBase.Run(new DriverCommandWindowsService());
                return;
            }

            using var cancellation = new CancellationTokenSource();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                cancellation.Cancel();
            };
            Console.WriteLine($"Serving the pipe {CommunicationParameter.PipeNameToInvokeUpdateService}; Ctrl+C stops.");
            ServicePipeHost.ServeAsync(CommunicationParameter.PipeNameToInvokeUpdateService, cancellation.Token).GetAwaiter().GetResult();
        }
    }
}
