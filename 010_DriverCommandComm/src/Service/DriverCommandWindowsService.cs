using IxmeNix.Parameter;
using System;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace DriverCommand.Comm.Service
{
    /// <summary>
    /// The service as Windows runs it: it serves the app's pipe from start to stop. The app looks
    /// for it by this name.
    /// </summary>
    public class DriverCommandWindowsService : ServiceBase
    {
        public static readonly string DriverCommandServiceName = "BRIVERIADriverCommandService";

        private CancellationTokenSource _cancellation;
        private Task _serving;

        public DriverCommandWindowsService()
        {
            ServiceName = DriverCommandServiceName;
        }

        protected override void OnStart(string[] args)
        {
            _cancellation = new CancellationTokenSource();
            _serving = ServicePipeHost.ServeAsync(CommunicationParameter.PipeNameToInvokeUpdateService, _cancellation.Token);
        }

        protected override void OnStop()
        {
            _cancellation.Cancel();
            _serving.Wait(TimeSpan.FromSeconds(10));
        }
    }
}
