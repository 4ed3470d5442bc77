using DalneLia.Infrastructure;
using DalneLia.Registry;
using DalneLia.Service;
using DalneLia.TrayIcon;
using DalneLia.UI.Interface;
using DriverCommand.Core.Models;

namespace DriverCommand.ViewModels
{
    /// <summary>
    /// What ViewModelLocator takes in place of the Windows classes it creates: the registry, WMI, the
    /// UI thread's dispatcher, toasts, the tray icon and the service controller. Each one left null,
    /// as the app leaves them on Windows, keeps the Windows class; runs and tests on another machine
    /// hand in stand-ins. Set them before the first ViewModelLocator is created: its static fields
    /// read them once.
    /// </summary>
    public static class PlatformServices
    {
        public static IRegistry LocalMachineRegistry { get; set; }
        public static IRegistry CurrentUserRegistry { get; set; }
        public static IInfrastructure Infrastructure { get; set; }
        public static IDispatcherService Dispatcher { get; set; }
        public static IToastManager ToastManager { get; set; }
        public static IWindowsTrayIcon TrayIcon { get; set; }
        public static IService Service { get; set; }
    }
}
