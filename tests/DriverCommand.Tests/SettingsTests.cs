using System;
using System.IO;
using System.IO.Abstractions;
using CommunityToolkit.Mvvm.Messaging;
using DalneLia.IO;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Encryptor;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels;
using IxmeNix.Kernel;
using NLog;
using Xunit;

namespace DriverCommand.Tests
{
    public class SettingsTests : IDisposable
    {
        private static readonly ILogger Log = LogManager.CreateNullLogger();
        private readonly string _dir = Directory.CreateTempSubdirectory().FullName;
        private readonly string _policyPath;
        private readonly IConnection _service = Fake.Of<IConnection>();
        private readonly IDialogMessageService<DialogMessageType> _dialogs = Fake.Of<IDialogMessageService<DialogMessageType>>();

        public SettingsTests()
        {
            // an administrator's policy, signed the way the app signs custom settings
            const string json = "{\"auto_check_frequency\":\"Weekly\",\"update_behavior\":\"NotifyOnly\",\"day\":3,\"time\":\"10:00\",\"type\":\"Customized\"}";
            _policyPath = Path.Combine(_dir, "policy.config");
            File.WriteAllText(_policyPath, json + new CompositionEncryptor(Log).Sign(json));
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
            if (Directory.Exists(PathParameter.ITSettingsFolderPath))
            {
                File.Delete(Path.Combine(PathParameter.ITSettingsFolderPath, "policy.config"));
                File.Delete(Path.Combine(PathParameter.ITSettingsFolderPath, PathParameter.MobileDeviceManagementFileName));
            }
            File.Delete(Path.Combine(PathParameter.AppProgramDataPath, "appSettings.json"));
        }

        private AppSettingService NewSettingService() => new(
            new BehaviorConfig(new CompositionEncryptor(Log), _dialogs, Log, new FileSystem(), _service),
            new JsonFileStream<AppSettings>(), new FileSystem(), Log);

        private SettingsViewModel NewSettingsViewModel() =>
            new(NewSettingService(), new FileSystem(), new WeakReferenceMessenger(), new SyncDispatcher(), Log);

        private DialogMessageType LastDialog() =>
            (DialogMessageType)Fake.CallsOf(_dialogs).FindLast(c => c.Name == "CreateDialogMessage").Args[0];

        [Fact]
        public void SavedSettings_AreLoadedAgain_WithTheirPolicy()
        {
            NewSettingService().SyncCurentSettings(new AppSettings { DownloadRootPath = _dir, KeepDriverFileOrNot = true, ITSettingsPath = _policyPath });

            var loaded = NewSettingService().ReadLastSettings();

            Assert.Equal(_dir, loaded.DownloadRootPath);
            Assert.True(loaded.KeepDriverFileOrNot);
            Assert.Equal(UpdateBehavior.NotifyOnly, loaded.UpdateBehaviorSettings.UpdateBehavior);
        }

        [Fact]
        public void SavedSettings_AreKept_WhenADeviceManagementPolicyIsFoundAtStart()
        {
            NewSettingService().SyncCurentSettings(new AppSettings { DownloadRootPath = _dir, KeepDriverFileOrNot = true });
            var settings = NewSettingsViewModel();
            File.Copy(_policyPath, Path.Combine(PathParameter.ITSettingsFolderPath, PathParameter.MobileDeviceManagementFileName), true);

            settings.InitializeSettings();

            Assert.Equal(AutomaticCheckFrequency.Weekly, settings.AppSetting.UpdateBehaviorSettings.AutoCheckFrequency);
            Assert.Equal(_dir, settings.AppSetting.DownloadRootPath);
            Assert.True(settings.AppSetting.KeepDriverFileOrNot);
            Assert.Equal(_dir, NewSettingService().ReadLastSettings().DownloadRootPath);
        }

        [Fact]
        public void SignedPolicy_IsImported_AndItsCheckIsScheduled_ATamperedOne_IsRefused()
        {
            var settings = NewSettingsViewModel();
            settings.InitializeSettings();

            Assert.True(settings.TryToChangeITSettingsByCommand(_policyPath));
            Assert.Equal(DialogMessageType.LoadITSettingSuccessfully, LastDialog());
            Assert.Equal(AutomaticCheckFrequency.Weekly, settings.AppSetting.UpdateBehaviorSettings.AutoCheckFrequency);
            Assert.True(File.Exists(Path.Combine(PathParameter.ITSettingsFolderPath, "policy.config")));
            var schedule = Fake.CallsOf(_service).Find(c => c.Name == nameof(IConnection.ConnectServiceAsyncWithArgs));
            Assert.Equal(ServiceType.RunRssVersionCheckEveryWeek, schedule.Args[0]);
            Assert.Equal(new[] { ScheduleParameter.ScheduledTaskName, "3", "10:00", "True" }, schedule.Args[1]);

            var tampered = Path.Combine(_dir, "tampered.config");
            File.WriteAllText(tampered, File.ReadAllText(_policyPath).Replace("Weekly", "Daily"));
            Assert.False(settings.TryToChangeITSettingsByCommand(tampered));
            Assert.Equal(DialogMessageType.LoadInvalidITSetting, LastDialog());
            Assert.Equal(AutomaticCheckFrequency.Weekly, settings.AppSetting.UpdateBehaviorSettings.AutoCheckFrequency);
        }
    }
}
