using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models.Settings
{
    /// <summary>
    /// 行為配置
    /// </summary>
    public interface IBehaviorConfig
    {
        /// <summary>
        /// 取得自動檢查頻率
        /// </summary>
        /// <returns>自動檢查頻率</returns>
        AutomaticCheckFrequency GetCheckFrequency();

        /// <summary>
        /// 獲得 CTA
        /// </summary>
        /// <returns>CTA</returns>
        UpdateBehavior GetCTA();

        /// <summary>
        /// 獲得應用程式的行為
        /// </summary>
        /// <returns>應用程式的行為</returns>
        AppBehavior GetAppBehavior();

        /// <summary>
        /// 判斷是否是用機器本地時間
        /// </summary>
        /// <returns>是否是用機器本地時間</returns>
        bool GetIsLocalTime();

        /// <summary>
        /// 嘗試解析 ITSetting
        /// </summary>
        /// <param name="jsonFilePath">ITSetting 檔案路徑</param>
        /// <param name="setting">解析出的 ITSetting</param>
        /// <param name="isInitializing">是否為初始化階段</param>
        /// <returns>是否解析成功</returns>
        bool TryParseITSetting(string jsonFilePath, out ITSetting setting, bool isInitializing = false);

        /// <summary>
        /// 重設 ITSetting
        /// </summary>
        void ResetITSetting();
    }
}
