using System.Collections.Generic;
using DriverCommand.Core.Models.ServerCommunication;

namespace DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update
{
    /// <summary>
    /// Windows Update
    /// </summary>
    public interface IWindowsUpdate
    {
        /// <summary>
        /// 平均下載速度
        /// </summary>
        double DownloadAverageSpeed { get; set; }

        /// <summary>
        /// 估計的剩餘時間
        /// </summary>
        double EstimatedDownloadTimeRemaining { get; set; }

        /// <summary>
        /// 尚需下載的檔案大小
        /// </summary>
        double DownloadSizeRemaining { get; set; }
        /// <summary>
        /// 獲得 Windows KB 的詳細資料
        /// </summary>
        /// <returns>Windows KB 的詳細資料</returns>
        List<KBDetailResponse> GetWindowsKBDetail();

        /// <summary>
        /// 下載 Windows KB
        /// </summary>
        /// <param name="windowsKBTitle">Windows KB Title</param>
        void DownloadWindowsKB(string windowsKBTitle);

        /// <summary>
        /// 安裝 Windows KB
        /// </summary>
        /// <param name="windowsKBTitle">Windows KB Title</param>
        void InstallWindowsKB(string windowsKBTitle);

        /// <summary>
        /// 獲得更新剩餘時間
        /// </summary>
        /// <param name="windowsKBTitle">Windows KB Title</param>
        /// <returns>Estimated Download Time Remaining</returns>
        DownloadRemainingInfos GetRemainingTime(string windowsKBTitle);
    }
}
