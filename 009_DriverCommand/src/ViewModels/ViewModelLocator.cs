/*
 * Builds the application's dependency-injection container and exposes the registered services and
 * view models as properties for XAML binding. Static fields create the shared registry,
 * server-query, download, file-system and named-pipe objects once per process, and these same
 * instances are handed both to hand-built models and to the container. ConfigureServices wires
 * everything as singletons, and the constructor then resolves a fixed set of view models so they
 * are created up front. Each property asks the container on every access, but because all
 * registrations are singletons the same object comes back each time.
 */
using DalneLia.Diagnostics;
using DalneLia.Environment;
using DalneLia.FileSystem.IO;
using DalneLia.Infrastructure;
using DalneLia.IO;
using DalneLia.Network;
using DalneLia.Registry;
using DalneLia.Service;
using DalneLia.TrayIcon;
using DalneLia.UI.Interface;
using DalneLia.UI.Interface.Dialog;
using IxmeNix.Implementation;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Kernel.Registry;
using DriverCommand.Core.Kernel.Update;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Delete;
using DriverCommand.Core.Models.Encryptor;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.SelfUpdate;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.UpdateComponents.WindowsKB.ServerCommunication;
using DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.ViewModels;
using DriverCommand.Models;
using DriverCommand.Models.Notification;
using DriverCommand.Models.UpdateComponents;
using Microsoft.UI.Xaml;
using System;
using System.IO.Abstractions;
using NLog;
using WindowsAppUILibrary;
using WinUIEx;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using DriverCommand.Comm;
using DriverCommand.Core.Models.Utilities;
using System.Collections.Generic;
using ITaskConsumer = DriverCommand.Core.Models.Update.ITaskConsumer;
using TaskConsumer = DriverCommand.Core.Models.Update.TaskConsumer;

namespace DriverCommand.ViewModels
{
    /// <summary>
    /// Provides access to the application's view models.<br />
    /// Access the view model used in a specific page with x:Bind in xaml.
    /// <example>Syntax to get ViewModel.Property
    /// <code>ViewModel="{x:Bind Locator.Home}"</code>
    /// </example>
    /// More info about <code>x:Bind</code>: <see href="https://learn.microsoft.com/en-us/windows/uwp/data-binding/x-bind-markup-extension"/>
    /// </summary>

    public class ViewModelLocator
    {
        /// <summary>
        /// Static initializers run in textual order at type initialization, so every field below
        /// may only use fields declared above it; moving one ahead of a field it reads would hand
        /// it a null and fail the type initializer.
        /// </summary>
        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The PlatformServices value is used when it is not null; otherwise a new
        /// LocalMachineRegistry is built. The same pattern applies to the current-user registry,
        /// infrastructure and dispatcher.
        /// </summary>
        private static readonly IRegistry localMachineRegistry = PlatformServices.LocalMachineRegistry ?? new LocalMachineRegistry();
        private static readonly DriverCommandRegistryPolicyDataSelector registryPolicyDataSelector = new DriverCommandRegistryPolicyDataSelector(PlatformServices.CurrentUserRegistry ?? new CurrentUserRegistry());
        /// <summary>
        /// GetUpdateMode is read once here and once for the firmware URL, so both URLs are fixed
        /// for the life of the process.
        /// </summary>
        private static readonly DriverQueryUrl driverQueryUrl = QueryUrlFactory.GetDriverQueriier(registryPolicyDataSelector.GetUpdateMode());
        private static readonly DriverQueryUrl firmwareQueryUrl = QueryUrlFactory.GetFirmwareQueriier(registryPolicyDataSelector.GetUpdateMode());
        /// <summary>
        /// The same driver and firmware URL objects are shared by this query service and, for the
        /// driver URL, by the container's DriverQueryUrl registration.
        /// </summary>
        private static readonly DriverServerQueryService serverQueryService = new DriverServerQueryService(driverQueryUrl, firmwareQueryUrl);
        private static readonly IInfrastructure infrastructure = PlatformServices.Infrastructure ?? new Infrastructure();
        private static readonly RepositoryParameter repository = new RepositoryParameter();
        private static readonly WinNTRegistry winNTRegistry = new WinNTRegistry(localMachineRegistry);
        private static readonly Downloader downloader = new Downloader();
        private static readonly FileSystem fileSystem = new FileSystem();
        /// <summary>
        /// This single named-pipe controller is passed to the INF filters, MachineInfoModel,
        /// DriverRecord and SystemInfoModel, and is also returned by ServiceConnector, so they all
        /// share one connection object.
        /// </summary>
        private static readonly MethodCalledNamedpipedController methodCalledNamedpipedController = new MethodCalledNamedpipedController();
        private static readonly MachineInfoModel machineInfoModel = new MachineInfoModel(
            winNTRegistry, serverQueryService, infrastructure, downloader, fileSystem, methodCalledNamedpipedController
        );
        /// <summary>
        /// ViewModelLocatorHelper reads an instance from Application resources under "Locator".
        /// Each new ViewModelLocator builds its own container, while the static fields stay shared.
        /// </summary>
        public ViewModelLocator()
        {
            Services = ConfigureServices();
            // Register runs outside the try block, so a failure here propagates out of the
            // constructor instead of being logged.
            this.ToastManager.Register();
            try
            {
                // Each discard resolves a singleton so it is constructed now. If one throws, the
                // remaining ones in this list are skipped and will only be created when their
                // property is first read.
                _ = SettingsPresentaion;
                _ = UpdatableDataPresentaion;
                _ = DriverSelectionPresentation;
                _ = WindowsKBSelectionPresentation;
                _ = StatusPresentation;
                _ = CustomizedSettingPresentaion;
                _ = FileWatcherPresentation;
                _ = FixDriversPresentation;
            }
            catch(Exception e)
            {
                // ToString includes the stack trace; the constructor then returns normally, so the
                // locator remains usable even when a view model failed to build.
                _logger.Error(" ViewModelLocator's constructor problem : "+e.ToString());
            }
        }
        /// <summary>
        /// Assigned once in the constructor and never replaced.
        /// </summary>
        public IServiceProvider Services { get; }
        /// <summary>
        /// Returns WeakReferenceMessenger.Default, the same object given to TaskConsumer, so
        /// messages TaskConsumer sends reach listeners registered through this property.
        /// </summary>
        public IMessenger Messsenger => Services.GetService<IMessenger>();
        /// <summary>
        /// Resolves WindowsToastManager unless PlatformServices supplied a toast manager, since the
        /// later registration is the one returned.
        /// </summary>
        public IToastManager ToastManager => Services.GetService<IToastManager>();
        public ILogger Logger => Services.GetService<ILogger>();
        public IDispatcherService Dispatcher => Services.GetService<IDispatcherService>();
        /// <summary>
        /// Returns the TaskConsumer instance built by hand in ConfigureServices, not one
        /// constructed by the container.
        /// </summary>
        public ITaskConsumer TaskConsumer => Services.GetService<ITaskConsumer>();
        public IDeleteTaskConsumer DeleteTaskConsumer => Services.GetService<IDeleteTaskConsumer>();
        public IToastNotificationFactory ToastFactory => Services.GetService<IToastNotificationFactory>();
        public FileWatcherViewModel FileWatcherPresentation => Services.GetService<FileWatcherViewModel>();
        public UpdatableHistoryViewModel UpdatableHistoryPresentation => Services.GetService<UpdatableHistoryViewModel>();
        public FeedbackViewModel FeedbackPresentation => Services.GetService<FeedbackViewModel>();
        public StatusViewModel StatusPresentation => Services.GetService<StatusViewModel>();
        public SystemInfoViewModel SystemInfoPresentation => Services.GetService<SystemInfoViewModel>();
        public UpdatableTargetManagerViewModel UpdatableDataPresentaion => Services.GetService<UpdatableTargetManagerViewModel>();
        public UpdatableAndCancelDriverSelectionViewModel DriverSelectionPresentation => Services.GetService<UpdatableAndCancelDriverSelectionViewModel>();
        public UpdatableAndCancelWindowsKBSelectionViewModel WindowsKBSelectionPresentation => Services.GetService<UpdatableAndCancelWindowsKBSelectionViewModel>();
        public SettingsViewModel SettingsPresentaion => Services.GetService<SettingsViewModel>();
        public CustomizedSettingViewModel CustomizedSettingPresentaion => Services.GetService<CustomizedSettingViewModel>();
        public StartupViewModel StartupPresentation => Services.GetService<StartupViewModel>();
        public SelfUpdateViewModel SelfUpdatePresentation => Services.GetService<SelfUpdateViewModel>();
        public UpdatingStatusViewModel UpdatingStatusPresentation => Services.GetService<UpdatingStatusViewModel>();
        public FixDriversViewModel FixDriversPresentation => Services.GetService<FixDriversViewModel>();
        /// <summary>
        /// The interface registration has its own implementation-type entry, so the container
        /// builds a separate DriverCommandMessengerDialogService for it, distinct from the one
        /// resolved by the concrete type.
        /// </summary>
        public IDialogMessageService<DialogMessageType> DialogService => Services.GetService<IDialogMessageService<DialogMessageType>>();
        public IToastTitleAndContent ToastTitleAndContent => Services.GetService<IToastTitleAndContent>();

        public IConnection ServiceConnector => Services.GetService<IConnection>();
        /// <summary>
        /// Same DriverRecord object TaskConsumer was constructed with.
        /// </summary>
        public IDriverRecord DriverRecorder => Services.GetService<IDriverRecord>();
        /// <summary>
        /// Returns WindowsTrayIcon unless a PlatformServices tray icon was registered over it.
        /// </summary>
        public IWindowsTrayIcon WindowsTrayIcon => Services.GetService<IWindowsTrayIcon>();

        /// <summary>
        /// Objects needed by hand-built models are created first, then everything is registered.
        /// Instance registrations share those exact objects; type registrations are constructed by
        /// the container on first resolution, with constructor arguments filled from other
        /// registrations.
        /// </summary>
        private static IServiceProvider ConfigureServices()
        {
            // These remote filters are registered as IEnumerable<IDriverFilter> below.
            var driverFilter = new List<IDriverFilter>()
            {
                new RemoteHardwareDriverFilter(machineInfoModel),
                new RemoteSoftwareDriverFilter(localMachineRegistry),
                new RemoteInfSoftwareDriverFilter(methodCalledNamedpipedController),
            };
            // The local filters go only to SystemInfoModel and are not registered in the
            // container.
            var localDriverFilter = new List<IDriverFilter>()
            {
                new LocalHardwareDriverFilter(machineInfoModel),
                new LocalSoftwareDriverFilter(localMachineRegistry),
                new LocalInfSoftwareDriverFilter(methodCalledNamedpipedController)
            };
            // Shared between SystemInfoModel and the container's IServerRepackDrivers
            // registration.
            ServerRepackDriversModel ServerRepackDeviceModel = new(
                serverQueryService, machineInfoModel, _logger, repository);

            // Used only by SystemInfoModel.
            IFileStream<DeviceInformation> deviceInfofileStream = new JsonFileStream<DeviceInformation>();
            var systemInfo = new SystemInfoModel(machineInfoModel, localDriverFilter,
                ServerRepackDeviceModel, _logger, repository, localMachineRegistry, deviceInfofileStream, methodCalledNamedpipedController);

            // Counts enum names, not distinct values, plus one. For example, a DriverCategory with
            // four names gives 5.
            int numberOfDriverCategory = 1 + Enum.GetNames(typeof(DriverCategory)).Length;
            // Built once and shared by TaskConsumer and the IDriverRecord registration.
            IDriverRecord driverRecord = new DriverRecord(methodCalledNamedpipedController); ;
            IMessenger messengerInstance = WeakReferenceMessenger.Default;
            // Same dispatcher object is registered as IDispatcherService, so TaskConsumer and
            // container-built classes dispatch through one instance.
            IDispatcherService dispatcherInstance = PlatformServices.Dispatcher ?? new DispatcherService();
            // TaskConsumer sends on the messenger MainWindow listens on (closing the no-button
            // dialog), and shares the dispatcher the container hands out.
            ITaskConsumer tasksAccessor = new TaskConsumer(numberOfDriverCategory, driverRecord, messengerInstance, dispatcherInstance);

            // Registered as IDeleteTaskConsumer and returned by DeleteTaskConsumer.
            IDeleteTaskConsumer deleteTasksAccessor = new DeleteTaskConsumer();

            // Only AppProductSearcher is registered; this MSI searcher reaches the container only
            // inside it.
            MsiProductSearcher msiProductSearcher = new MsiProductSearcher(localMachineRegistry);
            AppProductSearcher appProductSearcher = new AppProductSearcher(msiProductSearcher,
                new BriveriaNonStandardMsiProductSearcher(localMachineRegistry, IxmeNix.Parameter.RepositoryParameter.RepositoryForUpdated));
            // Collects the registrations that BuildServiceProvider turns into the container
            // returned at the end.
            ServiceCollection serviceCollection = new();
            // Unlike the driver and firmware URLs fixed at type initialization, the app URL's
            // update mode is read each time ConfigureServices runs, that is, once per locator.
            var appQueryUrl = QueryUrlFactory.GetQuerier(registryPolicyDataSelector.GetUpdateMode());
            // Every entry is a singleton. The container does not dispose instances passed in
            // directly, only those it constructs itself.
            serviceCollection
                // client end service
                .AddSingleton<ILogger>(_logger)
                .AddSingleton<IInfrastructure>(infrastructure)
                .AddSingleton<IDownloader>(downloader)
                .AddSingleton<AppProductSearcher>(appProductSearcher)
                .AddSingleton<IProcess, DotNetProcess>()
                .AddSingleton<IWinNTRegistry, WinNTRegistry>()
                .AddSingleton<IRegistry>(localMachineRegistry)
                .AddSingleton<IPolicyDataSelector>(registryPolicyDataSelector)
                .AddSingleton<IUpdateDataSelector, PreferVersionHigherThanLocalCriticalProfileSelector>()
                .AddSingleton<IProfileSelector, ProfileSelector>()
                .AddSingleton<IMessenger>(WeakReferenceMessenger.Default)
                .AddSingleton<IDispatcherService>(dispatcherInstance)
                .AddSingleton<IFileSystemManager, FileSystemManager>()
                .AddSingleton<IFileSystem>(fileSystem)
                .AddSingleton<ITaskConsumer>(tasksAccessor)
                .AddSingleton<IDeleteTaskConsumer>(deleteTasksAccessor)
                .AddSingleton<IDriverRecord>(driverRecord)
                // {Singeleton}Driver Info
                .AddSingleton<IEnumerable<IDriverFilter>>(driverFilter)
                .AddSingleton<IMachineInfo>(machineInfoModel)
                // {Singleton}Server Info
                .AddSingleton<ISystemInfo>(systemInfo)
                .AddSingleton<IBehaviorConfig, BehaviorConfig>()
                .AddSingleton<IServerRepackDrivers>(ServerRepackDeviceModel)
                //Client updatable data setting
                .AddSingleton<IUpdateCheckable, DriverChecker>()
                .AddSingleton<IRefilterDriver, RefilterDriver>()
                .AddSingleton<IUpdateKBCheckable, WindowsKBChecker>()
                .AddSingleton<IWindowsUpdate, WindowsUpdater>()
                .AddSingleton<DriverCommandMessengerDialogService<DialogMessageType>>()
                .AddSingleton<IDialogMessageService<DialogMessageType>, DriverCommandMessengerDialogService<DialogMessageType>>()
                .AddSingleton<IOperationSystem, WindowsOperator>()
                // client file method
                .AddSingleton<IFileStream<AppSettings>, JsonFileStream<AppSettings>>()
                .AddSingleton<IFileStream<TutorialInfo>, JsonFileStream<TutorialInfo>>()
                .AddSingleton<IAppSettingsService, AppSettingService>()
                .AddSingleton<IPovidableITSettingTypeForEncryptor, CompositionEncryptor>()
                .AddSingleton<IToastManager, WindowsToastManager>()
                // Server Url
                .AddSingleton<AppQueryUrl>(appQueryUrl)
                .AddSingleton<DriverQueryUrl>(driverQueryUrl)
                .AddSingleton<IAppUpdateQuery, AppServerQueryService>()
                .AddSingleton<IUpdateRequestSearcher, AppRequestSearcher>()
                // server service
                .AddSingleton<IServerQueryService>(serverQueryService)
                .AddSingleton<IToastTitleAndContent, ToastTitleAndContent>()
                .AddSingleton<IRepositoryParameter>(repository)
                .AddSingleton<IToastNotificationFactory, ToastNotificationFactory>()
                // Background service
                .AddSingleton<DalneLia.Service.IService, WindowsService>()
                //Presentation
                .AddSingleton<UpdatableTargetManagerViewModel>()
                .AddSingleton<UpdatableAndCancelDriverSelectionViewModel>()
                .AddSingleton<UpdatableAndCancelWindowsKBSelectionViewModel>()
                .AddSingleton<UpdatableHistoryViewModel>()
                .AddSingleton<FeedbackViewModel>()
                .AddSingleton<StatusViewModel>()
                .AddSingleton<SystemInfoViewModel>()
                .AddSingleton<SettingsViewModel>()
                .AddSingleton<CustomizedSettingViewModel>()
                .AddSingleton<StartupViewModel>()
                .AddSingleton<IConnection>(methodCalledNamedpipedController)
                .AddSingleton<FileWatcherViewModel>()
                .AddSingleton<ISelfUpdater, SelfUpdater>()
                .AddSingleton<ISelfUpdateManager, SelfUpdateManager>()
                .AddSingleton<SelfUpdateViewModel>()
                .AddSingleton<IWindowsTrayIcon, WindowsTrayIcon>()
                .AddSingleton<UpdatingStatusViewModel>()
                .AddSingleton<FixDriversViewModel>()
                .AddSingleton<IDriverFilter, RemoteHardwareDriverFilter>()
                .AddSingleton<IStatusRepositoryService, StatusRepositoryService>();
            // Stand-ins handed in through PlatformServices replace the Windows classes above (the
            // last registration wins).
            if (PlatformServices.ToastManager != null) serviceCollection.AddSingleton(PlatformServices.ToastManager);
            // The service type is inferred from the declared type of the PlatformServices
            // property, so this replaces the earlier tray-icon entry only when that type matches
            // the interface registered above.
            if (PlatformServices.TrayIcon != null) serviceCollection.AddSingleton(PlatformServices.TrayIcon);
            // Same override rule, applied to the background-service registration.
            if (PlatformServices.Service != null) serviceCollection.AddSingleton(PlatformServices.Service);
            // No validation is requested, so a missing constructor dependency surfaces on first
            // resolution, most often in the constructor's discards, where it is logged.
            return serviceCollection.BuildServiceProvider();
        }
    }
}
