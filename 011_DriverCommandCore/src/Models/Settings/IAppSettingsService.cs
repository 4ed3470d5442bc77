/*
 * Declares the settings contract: read the last AppSettings, parse an ITSetting file from a path,
 * and sync the current AppSettings.
 */
using DriverCommand.Core.Models.Encryptor;

namespace DriverCommand.Core.Models.Settings
{
    /// <summary>
    /// 程式配置的解析器
    /// </summary>
    public interface IAppSettingsService
    {
        AppSettings ReadLastSettings();

        bool TryParseITSetting(string filePath, out ITSetting setting, bool isInitializing = false);

        void SyncCurentSettings(AppSettings appSettings);
    }
}
