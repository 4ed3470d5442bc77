/*
 * Loads and saves the app settings in appSettings.json under the program-data folder, and attaches
 * the IT behaviour setting that file points to. ReadLastSettings starts from defaults and replaces
 * them with the stored file when it exists. It then resolves ITSettingsPath through
 * TryParseITSetting, falling back to the default IT setting when the path is missing or parsing
 * fails. SyncCurentSettings writes the settings back to the same file.
 */
using DalneLia.IO;
using DriverCommand.Core.Kernel.Parameter;
using NLog;
using System;
using System.IO;
using System.IO.Abstractions;

namespace DriverCommand.Core.Models.Settings
{
    public class AppSettingService : IAppSettingsService
    {
        private readonly ILogger _logger;
        private readonly IBehaviorConfig _behaviorConfig;
        private readonly IFileStream<AppSettings> _appSettingsStream;
        private readonly IFileSystem _fileSystem;
        private readonly string _appSettingFilePath =
            Path.Combine(PathParameter.AppProgramDataPath, "appSettings.json");

        public AppSettingService(IBehaviorConfig behaviorConfig, IFileStream<AppSettings> appSettingsStream,
            IFileSystem fileSystem, ILogger logger)
        {
            _behaviorConfig = behaviorConfig;
            _appSettingsStream = appSettingsStream;
            _fileSystem = fileSystem;
            _logger = logger;
        }

        public AppSettings ReadLastSettings()
        {
            // Defaults are set first, so a missing file or a read failure still returns usable
            // settings with the default IT setting.
            var settings = new AppSettings();
            settings.UpdateBehaviorSettings = ITSetting.GetDefaultSetting();
            try
            {
                if (_fileSystem.File.Exists(_appSettingFilePath))
                {
                    settings = _appSettingsStream.ReadFile(_appSettingFilePath);
                    settings.UpdateBehaviorSettings = TryParseITSetting(settings.ITSettingsPath, out var behaviorConfig, true)
                        ? behaviorConfig
                        : ITSetting.GetDefaultSetting();
                }
            }
            catch (Exception ex)
            {
                // Any exception, from reading or from parsing, is logged as a warning, and
                // whatever settings had been built so far are returned.
                _logger.Warn(ex, "Cannot get app settings correctly.");
            }
            return settings;
        }

        public bool TryParseITSetting(string jsonFilePath, out ITSetting setting, bool isInitializing = false)
        {
            // This check uses System.IO.File directly rather than the injected file system, so it
            // always looks at the real disk.
            if (File.Exists(jsonFilePath))
            {
                return _behaviorConfig.TryParseITSetting(jsonFilePath, out setting, isInitializing);
            }
            // A missing file resets the behaviour config and returns the default setting with
            // false, so callers can tell that no file was used.
            _behaviorConfig.ResetITSetting();
            setting = ITSetting.GetDefaultSetting();
            return false;
        }

        public void SyncCurentSettings(AppSettings appSettings)
        {
            // Overwrites the file at the fixed settings path with the given settings.
            _appSettingsStream.WriteFile(appSettings, _appSettingFilePath);
        }
    }
}
