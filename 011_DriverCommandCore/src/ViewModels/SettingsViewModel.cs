/*
 * Holds the app's settings state for the settings screen: it loads the last saved settings,
 * imports IT setting files, changes the download root path and tells the rest of the app about
 * each change. One AppSetting object is shared by every method. InitializeSettings swaps it out
 * for the saved one, and after that the object is changed in place and saved through
 * SyncCurentSettings. Importing a file parses it, copies it into the IT settings folder, stores
 * its new path and sends AppSetting through the messenger. UI change notices go through the
 * dispatcher, so property updates reach bindings by that route.
 */
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Settings;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using NLog;
using System;
using System.IO.Abstractions;


namespace DriverCommand.Core.ViewModels
{
    public class SettingsViewModel : ObservableRecipient
    {
        #region Variable

        private readonly IAppSettingsService _appSettingsService;

        private readonly IDispatcherService _dispatcher;

        private readonly IFileSystem _fileSystem;

        private readonly ILogger _logger;

        private readonly string _iTSettingsFolderPath = PathParameter.ITSettingsFolderPath;

        /// <summary>
        /// Imported files whose names start with this prefix are not copied into the settings
        /// folder.
        /// </summary>
        private readonly string _customSetting = "CustomSetting";

        //Set mdm path
        private readonly string _mdmSettingPath = System.IO.Path.Combine(PathParameter.ITSettingsFolderPath, PathParameter.MobileDeviceManagementFileName);

        /// <summary>
        /// Backing field for ITSettingsTypeInfo; OrganizeITSettingInfos sets it only when the
        /// stored settings path points to a file that exists.
        /// </summary>
        ITSetting _itSettingsTypeInfo;

        #endregion Variable

        #region Property

        /// <summary>
        /// InitializeSettings replaces this object. Any call made before that acts on this default
        /// instance.
        /// </summary>
        public AppSettings AppSetting { get; private set; } = new();

        public string AppVersion { get; private set; } = AppParameter.AppVersion;

        #endregion Property

        #region Constructor

        public SettingsViewModel(IAppSettingsService appSettingsService, IFileSystem fileSystem, CommunityToolkit.Mvvm.Messaging.IMessenger messenger, IDispatcherService dispatcher, ILogger logger) : base(messenger)
        {
            _appSettingsService = appSettingsService;
            _fileSystem = fileSystem;
            _dispatcher = dispatcher;
            _logger = logger;

            // The folder is created here so the import copy always has an existing target.
            if (!_fileSystem.Directory.Exists(_iTSettingsFolderPath))
            {
                _fileSystem.Directory.CreateDirectory(_iTSettingsFolderPath);
            }

            SetupCommand();
        }

        #endregion Constructor

        #region Command

        public RelayCommand<string> ChangeDownloadRootPath { get; private set; }

        /// <summary>
        /// Depends on ITSettingsPath returning "" when the stored file is missing, so a deleted
        /// file counts as no config.
        /// </summary>
        public bool IsConfigFileExist => !string.IsNullOrEmpty(ITSettingsPath);

        /// <summary>
        /// True for Customized settings or when no config file exists. For example, a stored path
        /// to a deleted file turns this on whatever the type.
        /// </summary>
        public bool EnableCustomSetting => AppSetting.UpdateBehaviorSettings.Type == ITSettingType.Customized || !IsConfigFileExist;

        #endregion Command

        #region Setter

        public string Licenses { get; private set; }

        /// <summary>
        /// Get DownaloadRootPath
        /// </summary>
        public string DownaloadRootPath => AppSetting.DownloadRootPath;

        /// <summary>
        /// Get ITSettingsPath
        /// </summary>
        public string ITSettingsPath => _fileSystem.File.Exists(AppSetting.ITSettingsPath) ? _fileSystem.Path.GetFileName(AppSetting.ITSettingsPath) : "";

        /// <summary>
        /// OnPropertyChanged() with no argument uses the caller's name, so it raises
        /// ITSettingsTypeInfo.
        /// </summary>
        public ITSetting ITSettingsTypeInfo { get => _itSettingsTypeInfo; set { _itSettingsTypeInfo = value; _dispatcher.Dispatch(() => OnPropertyChanged()); } }

        /// <summary>
        /// Writes straight into AppSetting and saves it at once, so the checkbox state survives a
        /// restart.
        /// </summary>
        public bool KeepDriverFileIsChecked { get => AppSetting.KeepDriverFileOrNot; set { AppSetting.KeepDriverFileOrNot = value; _appSettingsService.SyncCurentSettings(AppSetting); _dispatcher.Dispatch(() => OnPropertyChanged()); } }

        #endregion Setter

        #region Method

        public void InitializeSettings()
        {
            _logger.Trace("Initialize APP settings.");

            AppSetting = _appSettingsService.ReadLastSettings();

            // When an MDM settings file is in the folder, it overrides the saved IT settings at
            // startup.
            if (_fileSystem.File.Exists(_mdmSettingPath))
            {
                // The path equals _mdmSettingPath, so the delete check in the next call leaves the
                // file in place.
                TryToChangeITSettings(_mdmSettingPath, true);
            }

            NotifySettingsChanged();
            _logger.Trace($" APP settings is initialized: {JsonConvert.SerializeObject(AppSetting)}");
        }

        public void TryToChangeITSettings(string settingsFilePath, bool doNotPromptResult = false)
        {
            // Runs before parsing, so the MDM file is deleted even if the chosen file then fails
            // to parse.
            DeleteMDMWhenExistInFolderAndUserChoseAnotherSetting(settingsFilePath);

            if (_appSettingsService.TryParseITSetting(settingsFilePath, out ITSetting itSetting, doNotPromptResult))
            {
                AppSetting.UpdateBehaviorSettings = itSetting;

                SetupImportedSettings(settingsFilePath);

                Messenger.Send(AppSetting, MessageTokenParameter.RemoveUpdatableTargetToken);

                NotifySettingsChanged();
            }
        }

        /// <summary>
        /// Same flow as TryToChangeITSettings, but it passes false to the parser, skips
        /// NotifySettingsChanged and returns whether parsing worked.
        /// </summary>
        public bool TryToChangeITSettingsByCommand(string settingsFilePath)
        {
            DeleteMDMWhenExistInFolderAndUserChoseAnotherSetting(settingsFilePath);

            if (_appSettingsService.TryParseITSetting(settingsFilePath, out ITSetting itSetting, false))
            {
                AppSetting.UpdateBehaviorSettings = itSetting;

                SetupImportedSettings(settingsFilePath);

                Messenger.Send(AppSetting, MessageTokenParameter.RemoveUpdatableTargetToken);

                return true;
            }

            return false;
        }
        private void DeleteMDMWhenExistInFolderAndUserChoseAnotherSetting(string settingsFilePath)
        {
            // A null path, no MDM file, or choosing the MDM file itself leaves the MDM file
            // untouched.
            if (settingsFilePath != null && _fileSystem.File.Exists(_mdmSettingPath) && settingsFilePath != _mdmSettingPath)
            {
                _fileSystem.File.Delete(_mdmSettingPath);
                _logger.Trace($"Found MDMSetting is exist in itsetting folder and delete it when user chose another setting");
            }
        }
        #endregion Method
        #region While DownloadRootPath changed refersh page
        private void SetupCommand()
        {
            ChangeDownloadRootPath = new RelayCommand<string>(x => ChangeDownloadRootSettings(x));
        }

        private void ChangeDownloadRootSettings(string downloadFolderPath)
        {
            AppSetting.DownloadRootPath = downloadFolderPath;

            _appSettingsService.SyncCurentSettings(AppSetting);

            // Only the download path binding is refreshed; the other properties do not depend on
            // it.
            _dispatcher.Dispatch(() => OnPropertyChanged(nameof(DownaloadRootPath)));

            // Sent without a token, unlike the import path, which also sends with
            // RemoveUpdatableTargetToken.
            Messenger.Send(AppSetting);
        }
        #endregion While DownloadRootPath changed refersh page

        #region While for setting
        private void SetupImportedSettings(string settingsFilePath)
        {
            CreateDirectory(_iTSettingsFolderPath);

            var importedITSettingsFilerName = _fileSystem.Path.GetFileName(settingsFilePath);

            var sourceFilePath = _fileSystem.Path.GetFileName(settingsFilePath);

            var destSettingsFilePath = _fileSystem.Path.Combine(_iTSettingsFolderPath, sourceFilePath);

            // The copy is skipped for prefixed files or when the source is already in the folder.
            // For example, the MDM file at its own path makes destSettingsFilePath equal
            // settingsFilePath.
            if (!importedITSettingsFilerName.StartsWith(_customSetting) && settingsFilePath != destSettingsFilePath)
            {
                try
                {
                    // Overwrites an existing file of the same name in the folder.
                    _fileSystem.File.Copy(settingsFilePath, destSettingsFilePath, true);
                    _logger.Trace($"Setting named : {importedITSettingsFilerName} will be copied from SourcePath= {settingsFilePath} to DestinationPath= {destSettingsFilePath}.");
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, $"Can not Copy config file correctly from SourcePath= {settingsFilePath} to DestinationPath= {destSettingsFilePath}.");
                    // Rethrown, so ITSettingsPath is neither changed nor saved, though the caller
                    // has already set UpdateBehaviorSettings.
                    throw;
                }
            }

            // For prefixed files this points into the folder even though no copy was made there.
            AppSetting.ITSettingsPath = destSettingsFilePath;

            _appSettingsService.SyncCurentSettings(AppSetting);
        }
        private void CreateDirectory(string folderPath)
        {
            if (!_fileSystem.Directory.Exists(folderPath))
            {
                _fileSystem.Directory.CreateDirectory(folderPath);
            }
        }
        #endregion Private
        #region Notify
        private void NotifySettingsChanged()
        {
            // All of the UI need to be udpated when settings are changed.
            _dispatcher.Dispatch(() =>
            {
                // These three are all computed from AppSetting and the file system, so they must
                // be raised by hand.
                OnPropertyChanged(nameof(ITSettingsPath));
                OnPropertyChanged(nameof(IsConfigFileExist));
                OnPropertyChanged(nameof(EnableCustomSetting));
            });

            // Runs after the dispatch call, so ITSettingsTypeInfo raises its own notice
            // separately.
            OrganizeITSettingInfos();

            Messenger.Send(AppSetting);
        }

        private void OrganizeITSettingInfos()
        {
            // With no existing settings file, the earlier ITSettingsTypeInfo value stays as it
            // was.
            if (string.IsNullOrEmpty(ITSettingsPath))
            {
                return;
            }

            ITSettingsTypeInfo = AppSetting.UpdateBehaviorSettings;
        }
        #endregion Notify
    }
}
