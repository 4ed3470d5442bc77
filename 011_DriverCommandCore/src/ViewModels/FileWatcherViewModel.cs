/*
 * Watches the application's program data folder for the file named by
 * MobileDeviceManagementFileName and for the ITSettings entry, and keeps SettingsViewModel in step
 * with both. A created or changed settings file is loaded through TryToChangeITSettings. Deleting
 * that file or the ITSettings entry resets settings through InitializeSettings. Before either
 * action, if a config file was in effect, pending updates for the selected drivers are cancelled
 * through the driver manager's command. The constructor attaches the handlers and starts both
 * watchers.
 */
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.Watcher;
using DriverCommand.Core.ViewModels.UpdateComponents;
using CommunityToolkit.Mvvm.ComponentModel;
using NLog;
using System.IO;
using System.IO.Abstractions;

namespace DriverCommand.Core.ViewModels
{
    public class FileWatcherViewModel : ObservableRecipient
    {
        private readonly IFileWatcher _mDMSettingConfigWatcher;
        private readonly IFileWatcher _iTSettingsFolderWatcher;

        private readonly ILogger _logger;
        private readonly IFileSystem _fileSystem;
        private readonly UpdatableTargetManagerViewModel _driverManagerVM;
        private readonly SettingsViewModel _settingsVM;

        public FileWatcherViewModel(ILogger logger, IFileSystem fileSystem, UpdatableTargetManagerViewModel driverManagerVM, SettingsViewModel settingsVM)
        {
            _logger = logger;
            _fileSystem = fileSystem;
            _driverManagerVM = driverManagerVM;
            _settingsVM = settingsVM;

            // Both watchers share the same root folder; each one narrows its events by its Filter.
            _mDMSettingConfigWatcher = new FileWatcher(Kernel.Parameter.PathParameter.AppProgramDataPath)
            {
                Filter = Kernel.Parameter.PathParameter.MobileDeviceManagementFileName
            };

            _iTSettingsFolderWatcher = new FileWatcher(Kernel.Parameter.PathParameter.AppProgramDataPath)
            {
                Filter = Kernel.Parameter.PathParameter.ITSettings
            };

            // Handlers are attached before Start, so events raised as soon as watching begins are
            // not lost.
            RegisterEvent();
            Start();
        }

        public void Start()
        {
            _mDMSettingConfigWatcher.Start();
            _iTSettingsFolderWatcher.Start();
            _logger.Trace("Start Watch" + _mDMSettingConfigWatcher.Filter + " and " + _iTSettingsFolderWatcher.Filter);
        }

        public void Stop()
        {
            _mDMSettingConfigWatcher.Stop();
            _iTSettingsFolderWatcher.Stop();
            _logger.Trace("Stop Watch" + _mDMSettingConfigWatcher.Filter + " and " + _iTSettingsFolderWatcher.Filter);
        }

        /// <summary>
        /// Disposes both watchers. The class does not implement IDisposable, so the owner must call
        /// this explicitly.
        /// </summary>
        public void Dispose()
        {
            _mDMSettingConfigWatcher.Dispose();
            _iTSettingsFolderWatcher.Dispose();
        }

        private void RegisterEvent()
        {
            _mDMSettingConfigWatcher.FileChanged += OnFileChanged;
            _iTSettingsFolderWatcher.FileChanged += OnFolderDeleted;
        }

        private void OnFileChanged(object sender, FileChangedEventArgs e)
        {
            var _fileNameStr = _fileSystem.Path.GetFileName(e.FullPath);
            // Acts only when the file sits directly in ITSettingsFolderPath with exactly the
            // expected name; a file with the same name in another folder is ignored.
            if (_fileSystem.Path.GetDirectoryName(e.FullPath) == Kernel.Parameter.PathParameter.ITSettingsFolderPath
                && _fileNameStr == Kernel.Parameter.PathParameter.MobileDeviceManagementFileName)
            {
                switch (e.ChangeType)
                {
                    case WatcherChangeTypes.Created:
                    case WatcherChangeTypes.Changed:
                        // IsConfigFileExist is read before reloading, so it tells whether a config
                        // was in effect before this change.
                        if (_settingsVM.IsConfigFileExist)
                        {
                            CancelUpdateSelectedDrivers();
                        }
                        // The changed file's own path is passed, so its new content is what gets
                        // loaded.
                        _settingsVM.TryToChangeITSettings(e.FullPath, true);
                        // The logged IsConfigFileExist is read after the reload, so it shows the
                        // new state.
                        _logger.Trace($"{e.ChangeType} : {e.FullPath}, and IsConfigFileExist: {_settingsVM.IsConfigFileExist}");
                        break;
                    case WatcherChangeTypes.Deleted:
                        if (_settingsVM.IsConfigFileExist)
                        {
                            CancelUpdateSelectedDrivers();
                        }
                        _settingsVM.InitializeSettings();
                        _logger.Trace($"{e.ChangeType} : {e.FullPath}, and IsConfigFileExist: {_settingsVM.IsConfigFileExist}");
                        break;
                }
            }
        }

        private void OnFolderDeleted(object sender, FileChangedEventArgs e)
        {
            // Only deletions count here; other change types for the ITSettings entry are ignored.
            if (e.ChangeType == WatcherChangeTypes.Deleted)
            {
                if (_settingsVM.IsConfigFileExist)
                {
                    CancelUpdateSelectedDrivers();
                }
                _settingsVM.InitializeSettings();
                _logger.Trace($"{e.ChangeType} : {e.FullPath}, and IsConfigFileExist: {_settingsVM.IsConfigFileExist}");
            }
        }

        private void CancelUpdateSelectedDrivers()
        {
            // Skips the command when no updatable drivers are listed; otherwise it passes the
            // targets that GetTargets returns for UpdatableDriverViewModel.
            if (_driverManagerVM.UpdatableDrivers.Count > 0)
            {
                _driverManagerVM.CancelUpdateSelectedTargets.Execute(_driverManagerVM.UpdatableDrivers.GetTargets<UpdatableDriverViewModel>());
            }
        }
    }
}
