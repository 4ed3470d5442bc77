using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Net.Http;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using DalneLia.IO;
using DalneLia.Registry;
using DalneLia.Service;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Encryptor;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels;
using IxmeNix.Kernel;
using Microsoft.Data.Sqlite;
using NLog;
using Xunit;

namespace DriverCommand.Tests
{
    public class StatusTests
    {
        /// <summary>The repack server as the checker sees it: its connection state and the drivers it offers.</summary>
        private class Server : IUpdateCheckable
        {
            public ConnectionStatus Status;
            public List<UpdatableDriver> Updates = new();
            public ConnectionStatus GetServerStatus() => Status;
            // as the checker's fetch, it fails without a connection
            public IList<DriverDetailResponse> GetDriverDetailResponse() => Status == ConnectionStatus.Success
                ? new List<DriverDetailResponse> { Drivers.Response(41, DriverCategory.Audio) } : throw new HttpRequestException();
            public IList<UpdatableDriver> GetUpdateTask(IList<DriverDetailResponse> responses) => Updates;
            public IList<UpdatableDriver> GetUpdateTask() => Updates;
            public void ReadITSettings(ITSetting settings) { }
        }

        [Theory]
        [InlineData(ConnectionStatus.Success, 0, WarningCTA.AllRight, DeviceCTA.UpToDate, false)]
        [InlineData(ConnectionStatus.Success, 1, WarningCTA.AllRight, DeviceCTA.AutoUpdate, true)]
        [InlineData(ConnectionStatus.CannotConnectNetwork, 0, WarningCTA.NoInternet, DeviceCTA.UpToDate, false)]
        [InlineData(ConnectionStatus.CannotConnectNetwork, 1, WarningCTA.NoInternet, DeviceCTA.UpToDate, false)]
        [InlineData(ConnectionStatus.CannotConnectServer, 1, WarningCTA.InvalidServer, DeviceCTA.UpToDate, false)]
        public void CheckingStatus_GivesTheWarningAndCallToAction(ConnectionStatus server, int updates, WarningCTA warning, DeviceCTA cta, bool autoUpdates)
        {
            var log = LogManager.CreateNullLogger();
            var dispatcher = new SyncDispatcher();
            var messenger = new WeakReferenceMessenger();
            var actions = new List<MessageActionType>();
            messenger.Register<MessageAction>(actions, (_, m) => actions.Add(m.Type));
            var dialogMessages = new List<string>();
            messenger.Register<string[]>(dialogMessages, (_, m) => dialogMessages.Add(m[0]));
            var checker = new Server { Status = server };
            if (updates > 0)
                checker.Updates.Add(new UpdatableDriver(Drivers.Response(41, DriverCategory.Audio)));
            var connection = Fake.Of<IConnection>((nameof(IConnection.CheckConnectess), _ => System.Threading.Tasks.Task.FromResult(true)),
                // the service fails to install an offline driver
                (nameof(IConnection.ConnectServiceAsyncWithArgs), a => (ServiceType)a[0] == ServiceType.UPDATE_REPOADB
                    ? System.Threading.Tasks.Task.FromException<string>(new IOException()) : System.Threading.Tasks.Task.FromResult<string>(null)));
            var dialogs = Fake.Of<IDialogMessageService<DialogMessageType>>();
            // a model the app has not seen yet, with a network adapter lacking its driver
            var machine = Fake.Of<IMachineInfo>((nameof(IMachineInfo.GetProblemDeviceList), _ => new Dictionary<string, int> { ["Wi-Fi"] = 28 }));
            var repository = new RepositoryParameter();
            var startup = new StartupViewModel(log, new FileSystem(), messenger,
                Fake.Of<IService>(("IsServiceInstalled", _ => true), ("IsServiceRunning", _ => true)), connection, Fake.Of<IFileStream<TutorialInfo>>());
            startup.InitializeServiceStatus();
            var systemInfo = new SystemInfoViewModel(new SystemInfoModel(machine, new List<IDriverFilter>(), null, log,
                Fake.Of<IRepositoryParameter>(), Fake.Of<IRegistry>(), Fake.Of<IFileStream<DeviceInformation>>(), connection), dispatcher);
            var status = new StatusViewModel(dialogs, checker, Fake.Of<IUpdateKBCheckable>(), Fake.Of<IToastManager>(),
                new BehaviorConfig(new CompositionEncryptor(log), dialogs, log, new FileSystem(), connection), dispatcher, messenger,
                Fake.Of<IToastNotificationFactory>(), Fake.Of<IToastTitleAndContent>(), new StatusRepositoryService(repository),
                connection, repository, systemInfo, startup, machine, Fake.Of<IDriverRecord>(), new FileSystem())
            { IsValidDatabase = true };
            try
            {
                status.UpdateStatus(true);

                Assert.True(SpinWait.SpinUntil(() => !status.IsChecking, 10000));
                Assert.Equal(warning, status.Status.Warning);
                Assert.Equal(cta, status.Status.UpdateCTA);
                Assert.Equal(autoUpdates, actions.Contains(MessageActionType.AutoUpdate));
                // with no internet the network driver shipped with the app is installed
                Assert.Equal(warning == WarningCTA.NoInternet, Fake.CallsOf(connection).Any(c => c.Name == nameof(IConnection.UnzipOfflineDriver)));
                // and its installing dialog closes even when an offline install fails
                Assert.Equal(warning == WarningCTA.NoInternet && updates > 0, dialogMessages.Contains("CloseNoButtonDialog"));
            }
            finally
            {
                SqliteConnection.ClearAllPools();
                File.Delete(repository.DbContext.DbPath);
                if (warning == WarningCTA.NoInternet)
                    File.Delete(AppParameter.OfflineInstalledPath);
            }
        }
    }
}
