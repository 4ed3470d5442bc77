using DalneLia.Hardware;
using DalneLia.Infrastructure;
using DriverCommand.Models.UpdateComponents;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;
using System;
using System.Linq;
using System.Text.Json;

namespace DriverCommand.Comm.Service
{
    /// <summary>
    /// What the service answers on its pipe: each call is checked against the caller's signature,
    /// then its service type picks the command or helper that does the work. The arguments arrive
    /// as CommunicationMethodCalledNamedpipedHelper sends them: the caller's own arguments, its
    /// identity (user name, or the temporary key name for the service check), the signature.
    /// </summary>
    public class ServiceInvoker : IServiceInvoker
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public string Invoke(ServiceType serviceType, string[] args)
        {
            _logger.Info($"Service invoked: {serviceType}");
            if (!MethodCalledNamedpipedInvoker.Verify(args))
            {
                _logger.Warn($"Refused {serviceType}: the arguments are not signed by the caller's key.");
                throw new UnauthorizedAccessException($"{serviceType} refused: the call is not signed correctly.");
            }

            var identity = args[args.Length - 2];
            var input = args.Take(args.Length - 2).ToArray();
            return Dispatch(serviceType, input, identity);
        }

        private static string Dispatch(ServiceType serviceType, string[] input, string identity)
        {
            switch (serviceType)
            {
                case ServiceType.PackageUpdateCCDSeriveCheck:
                    return bool.TrueString;
                // Sent before a firmware installer runs, so the flash does not stop at the BIOS
                // password.
                case ServiceType.BIOSLauncher:
                    return new BypassPasswordCommand(input.FirstOrDefault()).Execute();
                case ServiceType.OTAProcessLauncher:
                case ServiceType.UPDATE_REPOADB:
                    return new ProcessLauncherCommand(input[0], input[1]).Execute();
                case ServiceType.SelfUpdate:
                    return new SelfUpdateCommand(input[0], input[1], input[2], input[3]).Execute();
                case ServiceType.KeyDelete:
                    return new KeyDeleteCommand(input[0]).Execute();
                case ServiceType.INF_DeviceList:
                    return JsonSerializer.Serialize(HardwareHelper.GetDevices());
                case ServiceType.INF_DeviceProblem:
                    return JsonSerializer.Serialize(HardwareHelper.GetDeviceProblemCodes());
                case ServiceType.INF_DriverList:
                    return JsonSerializer.Serialize(PnputilHelper.GetDriverInfs());
                case ServiceType.GetWindowsKBDetail:
                    return new GetWindowsKBDetailCommand().Execute();
                case ServiceType.DownloadWindowsKB:
                    return new DownloadWindowsKBCommand(input[0]).Execute();
                case ServiceType.InstallWindowsKB:
                    return new InstallWindowsKBCommand(input[0]).Execute();
                case ServiceType.GetRemainingTime:
                    return new GetRemainingTimeCommand(input[0]).Execute();
                case ServiceType.DeleteDriver:
                    return new DeleteDriverCommand(input[0]).Execute();
                case ServiceType.RunOnceRestart:
                    return new RunOnceRestartCommand(input[0]).Execute();
                case ServiceType.UnzipOfflineDriver:
                    return new UnzipOfflineDriverCommand(input[0], input[1]).Execute();
                default:
                    // The scheduled checks (RunRssVersionCheck*, or none for a frequency without
                    // one) and the resume / recheck / redo tasks.
                    return new ScheduledTaskCommand(serviceType, input, identity).Execute();
            }
        }
    }
}
