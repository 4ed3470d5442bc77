using System;
using System.Linq;
using System.ServiceProcess;

namespace DalneLia.Service
{
    public class WindowsService : IService
    {
        public bool IsServiceInstalled(string serviceName)
        {
            return ServiceController.GetServices().Any(service => string.Equals(service.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Throws InvalidOperationException when no service has that name.
        /// </summary>
        public bool IsServiceRunning(string serviceName)
        {
            using (var service = new ServiceController(serviceName))
            {
                return service.Status == ServiceControllerStatus.Running;
            }
        }
    }
}
