using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using DalneLia.Infrastructure;
using DalneLia.Service;
using DalneLia.TrayIcon;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Encryptor;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.Models;
using DriverCommand.ViewModels;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using Stubs.Windows.Registry;
using WindowsAppUILibrary.Dialog;
using Xunit;
using ITaskConsumer = DriverCommand.Core.Models.Update.ITaskConsumer;

namespace DriverCommand.Tests
{
    /// <summary>
    /// The app's composition root as the app starts it, with this machine's stand-ins for what only
    /// Windows has. Its static fields read the stand-ins once, so one locator serves every test.
    /// </summary>
    public class ViewModelLocatorTests
    {
        private static readonly InMemoryRegistry Registry = new();
        private static readonly IToastManager Toasts = Fake.Of<IToastManager>();
        private static readonly Lazy<ViewModelLocator> Shared = new(() =>
        {
            // the Windows version key every Windows machine has
            Registry.SetValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", "22631");
            PlatformServices.LocalMachineRegistry = Registry;
            PlatformServices.CurrentUserRegistry = new InMemoryRegistry();
            PlatformServices.Infrastructure = Fake.Of<IInfrastructure>();
            PlatformServices.Dispatcher = new SyncDispatcher();
            PlatformServices.ToastManager = Toasts;
            PlatformServices.TrayIcon = Fake.Of<IWindowsTrayIcon>();
            PlatformServices.Service = Fake.Of<IService>();
            return new ViewModelLocator();
        });

        [Fact]
        public void Locator_BuildsItsServices_AndHandsOutViewModelsWiredToEachOther()
        {
            var locator = Shared.Value;
            Assert.All(typeof(ViewModelLocator).GetProperties(), p => Assert.NotNull(p.GetValue(locator)));

            // a dialog a view model raises reaches the channel MainWindow listens on
            DialogMessage shown = null;
            var window = new object();
            locator.Messsenger.Register<object, DialogMessage, string>(window, MessengerDialogService<DialogMessageType>.ShowMessageToken, (_, m) => shown = m);
            var message = new DialogMessage("title", "content", "ok");
            locator.DialogService.ShowMessage(message);
            locator.Messsenger.UnregisterAll(window);
            Assert.Same(message, shown);
        }

        [Fact]
        public void DownloadFolderAndCheckFrequency_AreSaved_AndReachTheStatusAndDownloads()
        {
            var locator = Shared.Value;
            var log = LogManager.CreateNullLogger();
            var dir = Directory.CreateTempSubdirectory().FullName;
            var policy = Path.Combine(dir, "policy.config");
            const string json = "{\"auto_check_frequency\":\"Monthly\",\"update_behavior\":\"NotifyOnly\",\"day\":3,\"time\":\"10:00\",\"type\":\"Customized\",\"category\":[\"Audio\"],\"severity\":[\"HIGH\"],\"windows_kb_severity\":[\"EXTRA HIGH\"],\"windows_kb_category\":[]}";
            File.WriteAllText(policy, json + new CompositionEncryptor(log).Sign(json));
            var downloadRoot = UpdatableTargetViewModel.DownloadRootPath;
            NamedpipeHelper.HasValidService = false;
            try
            {
                locator.SettingsPresentaion.InitializeSettings();
                locator.SettingsPresentaion.ChangeDownloadRootPath.Execute(dir);
                Assert.Equal(dir, UpdatableTargetViewModel.DownloadRootPath);

                // the policy file an administrator hands in, taken without a prompt as at start-up
                locator.SettingsPresentaion.TryToChangeITSettings(policy, true);

                var saved = locator.Services.GetService(typeof(IAppSettingsService)) as IAppSettingsService;
                var settings = saved.ReadLastSettings();
                Assert.Equal(dir, settings.DownloadRootPath);
                Assert.Equal(AutomaticCheckFrequency.Monthly, settings.UpdateBehaviorSettings.AutoCheckFrequency);
            }
            finally
            {
                // each settings message starts a status check of its own
                SpinWait.SpinUntil(() => !locator.StatusPresentation.IsChecking, 10000);
                NamedpipeHelper.HasValidService = true;
                UpdatableTargetViewModel.DownloadRootPath = downloadRoot;
                Directory.Delete(dir, true);
                File.Delete(Path.Combine(PathParameter.ITSettingsFolderPath, "policy.config"));
                File.Delete(Path.Combine(PathParameter.AppProgramDataPath, "appSettings.json"));
            }
        }

        [Fact]
        public void UpdateHistory_ListsWhatTheAppRecorded()
        {
            var locator = Shared.Value;
            var repository = (IRepositoryParameter)locator.Services.GetService(typeof(IRepositoryParameter));
            var driver = new UpdatableDriver(Drivers.Response(51, DriverCategory.Bluetooth)) { State = UpdateState.Finished };
            driver.AcceptedTime = driver.ProccessTime = driver.UpdatedTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var history = new UpdatableHistory(driver);
            repository.GetRepositoryForUpdatableHistory().Create(history);
            try
            {
                locator.UpdatableHistoryPresentation.InitializeHistoryList();

                var today = locator.UpdatableHistoryPresentation.HistoryList.UpdateHistories.First();
                Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), today.UpdateTime);
                Assert.Contains(today.UpdatedTargets, x => x.ID == 51);
            }
            finally
            {
                repository.GetRepositoryForUpdatableHistory().Delete(history);
            }
        }

        [Fact]
        public void PausedUpdates_AreResumed_WhenTheUpdateToastIsClicked()
        {
            var locator = Shared.Value;
            var repository = (IRepositoryParameter)locator.Services.GetService(typeof(IRepositoryParameter));
            var drivers = repository.GetUpdateRepository<UpdatableDriver>();
            // paused as the app leaves a driver when it shows the update toast
            var driver = new UpdatableDriver(Drivers.Response(52, DriverCategory.Camera)) { State = UpdateState.Idle, IsPause = true, AcceptedTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            drivers.Create(driver);
            try
            {
                var status = locator.StatusPresentation;
                status.UpdateStatus();
                Assert.True(SpinWait.SpinUntil(() => !status.IsChecking, 10000));
                var onActivated = Fake.CallsOf(Toasts).Where(c => c.Name == "add_OnActivated")
                    .Select(c => (Action<ToastAction, ToastArguments>)c.Args[0]).Last(h => h.Target == status);

                onActivated(ToastAction.Update, new ToastArguments());

                Assert.False(repository.GetUpdateRepository<UpdatableDriver>().Read(x => x.ID == 52).IsPause);
            }
            finally
            {
                drivers.Delete(drivers.Read(x => x.ID == 52));
            }
        }

        [Fact]
        public void PauseResume_PausesADownloadingDriver_AndAsksWhenToContinue()
        {
            var locator = Shared.Value;
            var repository = (IRepositoryParameter)locator.Services.GetService(typeof(IRepositoryParameter));
            // a download server that never answers keeps the driver downloading
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var response = Drivers.Response(53, DriverCategory.Networking);
            response.Link = $"http://127.0.0.1:{((IPEndPoint)server.LocalEndpoint).Port}/{response.Link}";
            repository.GetRepositoryForDetailResponse().Create(response);
            var driver = new UpdatableDriverViewModel(locator.TaskConsumer, locator.Dispatcher, new UpdatableDriver(response), DeviceCTA.Update,
                repository, locator.Logger, Toasts, locator.ToastFactory, locator.ToastTitleAndContent, locator.ServiceConnector);
            var manager = locator.UpdatableDataPresentaion;
            var drivers = manager.UpdatableDrivers;
            // the app's texts (the dialogs') load on Windows only
            var dialogs = Fake.Of<IDialogMessageService<DialogMessageType>>((nameof(IDialogMessageService<DialogMessageType>.CreateDialogMessage), _ => new DialogMessage("", "", "")));
            var pauseResume = new UpdatingStatusViewModel(dialogs, locator.Dispatcher, locator.Logger, locator.StatusPresentation,
                locator.DriverSelectionPresentation, locator.WindowsKBSelectionPresentation, manager).PauseResume;
            var status = locator.StatusPresentation;
            status.UpdateStatus();
            Assert.True(SpinWait.SpinUntil(() => !status.IsChecking, 10000));
            manager.UpdatableDrivers = new List<UpdatableDriverViewModel> { driver };
            try
            {
                manager.UpdateAllTargets();
                Assert.True(SpinWait.SpinUntil(() => driver.State == UpdateState.Downloading && manager.IsUpdating, 10000));

                pauseResume.Execute(null);

                Assert.True(driver.IsPause);
                Assert.Contains(Fake.CallsOf(dialogs), c => c.Name == "ShowMessage" && ((DialogMessage)c.Args[0]).Token == "CancelUpdateAndSelectWhenToContinue");
            }
            finally
            {
                driver.Cancel.Execute(null);
                SpinWait.SpinUntil(() => !manager.IsUpdating, 10000);
                manager.UpdatableDrivers = drivers;
                repository.GetRepositoryForDetailResponse().Delete(response);
                server.Stop();
            }
        }

        [Fact]
        public void UpdatesAfterABatchWithAnError_EndWithTheRebootDialog_AndRecordTheirDriverOnce()
        {
            var locator = Shared.Value;
            var consumer = Fake.Of<ITaskConsumer>(("get_" + nameof(ITaskConsumer.IsFinished), _ => true));
            var dialogs = Fake.Of<IDialogMessageService<DialogMessageType>>((nameof(IDialogMessageService<DialogMessageType>.CreateDialogMessage), _ => new DialogMessage("", "", "")));
            // each batch installs the same driver of the repack server
            var response = Drivers.Response(54, DriverCategory.Audio);
            var installed = Fake.Of<IRefilterDriver>((nameof(IRefilterDriver.IsRecovered), _ => new List<DriverDetailResponse> { response }));
            var manager = ActivatorUtilities.CreateInstance<UpdatableTargetManagerViewModel>(locator.Services, consumer, dialogs, installed, new WeakReferenceMessenger());
            void Raise(string name, IUpdatable task) => ((Action<IUpdatable>)Fake.CallsOf(consumer).Last(c => c.Name == "add_" + name).Args[0])(task);
            try
            {
                Raise(nameof(ITaskConsumer.UpdateError), Fake.Of<IUpdatable>(("get_" + nameof(IUpdatable.ErrorCode), _ => UpdateErrorCode.IOException)));
                Assert.DoesNotContain(Fake.CallsOf(dialogs), c => c.Name == "ShowMessage");

                Raise(nameof(ITaskConsumer.UpdateDone), new UpdatableDriverViewModel(new UpdatableDriver(response), null));

                Assert.Contains(Fake.CallsOf(dialogs), c => c.Name == "CreateDialogMessage" && (DialogMessageType)c.Args[0] == DialogMessageType.RebootAfterDriverInstalled);
                Assert.Single(manager.InstalledDriverDictionary.Single().Value.InstalledDriverList);
            }
            finally
            {
                File.Delete(AppParameter.InstalledDriverListPath);
                File.Delete(PathParameter.UpdatedDriverCachePath);
            }
        }

        [Fact]
        public void SelfUpdateQuery_FindsTheVersionOfAProductTheUpdaterInstalled()
        {
            // not an MSI package: the updater registered it under its own key
            var code = IxmeNixTestData.NewProductCode();
            foreach (var (name, value) in new[] { ("DisplayName", "Product"), ("DisplayVersion", "2.0.5"), ("InstallDate", "20240101"), ("Publisher", "BRIVERIA") })
                IxmeNixRegistry.SetValue(Registry, name, value, code);
            var response = new PolicyResponse();
            response.Softwares.Add(new ProfileCandidates
            {
                Profiles = new Collection<Profile> { IxmeNixTestData.Profile(1, code, "2.0.0"), IxmeNixTestData.Profile(2, code, "2.1.0") }
            });
            var selector = (IProfileSelector)Shared.Value.Services.GetService(typeof(IProfileSelector));

            Assert.Equal("2.1.0", selector.Select(QueryType.Self, response).Single().Version);
        }
    }
}
