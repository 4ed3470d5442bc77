using DalneLia;
using DalneLia.Infrastructure;
using IxmeNix.Kernel;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.UpdateComponents;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DriverCommand.Core.Models.Utilities
{
    /// <summary>
    /// 建立與略管理程式溝通之抽象介面
    /// </summary>
    public interface IConnection
    {

        /// <summary>
        /// 檢查連接狀態
        /// </summary>
        /// <returns>連接成功時回傳 true，否則回覆 false</returns>
        Task<bool> CheckConnectess();

        /// <summary>
        /// 及與略管理程式之狀態
        /// </summary>
        /// <param name="serviceType">略管理程式的服務類型</param>
        /// <param name="args">在開啟略管理程式時所帶的參數</param>
        /// <returns>略管理程式回傳的字串</returns>
        Task<string> ConnectServiceAsyncWithArgs(ServiceType serviceType, params string[] args);

        /// <summary>
        /// 與略管理程式連線
        /// </summary>
        /// <param name="serviceType">連線的服務類型</param>
        Task ConnectServiceAsync(ServiceType serviceType);

        /// <summary>
        /// [工作排程] 設定略管理程式的繼續更新
        /// </summary>
        void SetResumeUpdateScheduledTask(int resumeHour);

        /// <summary>
        /// 移除略管理程式的恢復更新
        /// </summary>
        void RemoveResumeUpdateScheduledTask();

        /// <summary>
        /// [工作排程] 設定略管理程式重新檢查未完成的更新
        /// </summary>
        void SetReCheckUnfinishedScheduledTask();

        /// <summary>
        /// [工作排程] 設定略管理程式的重試更新
        /// </summary>
        void SetRedoScheduledTask();

        /// <summary>
        /// [消手服務] 獲得 Windows KB 的詳細資料
        /// </summary>
        /// <returns>Windows KB 的詳細資料</returns>
        List<KBDetailResponse> GetWindowsKBDetail();

        /// <summary>
        /// [消手服務] 下載 Windows KB
        /// </summary>
        /// <param name="windowsKBTitle">Windows KB Title</param>
        void DownloadWindowsKB(string windowsKBTitle);

        /// <summary>
        /// [消手服務] 安裝 Windows KB
        /// </summary>
        /// <param name="windowsKBTitle">Windows KB Title</param>
        void InstallWindowsKB(string windowsKBTitle);

        /// <summary>
        /// [消手服務] 獲得更新剩餘時間
        /// </summary>
        /// <param name="windowsKBTitle">Windows KB Title</param>
        /// <returns>Download Remaining Time</returns>
        DownloadRemainingInfos GetRemainingTime(string windowsKBTitle);

        /// <summary>
        /// [消手服務] 獲取已安裝軟件 (存在Local端之.inf)
        /// </summary>
        Task GetLocalInfSoftware();

        /// <summary>
        /// [消手服務] Local 端之.inf 即時資訊
        /// </summary>
        List<DriverInformation> LocalInfInfo { get; }

        /// <summary>
        /// [消手服務] 設定重開機要 Run 的應用程式
        /// </summary>
        /// <param name="programName">應用程式名稱</param>
        void RunOnceRestart(string programName);

        /// <summary>
        /// [消手服務] 刪除驅動程式
        /// </summary>
        /// <param name="driverName">驅動檔名稱</param>
        void DeleteDriver(string driverName);


        /// <summary>
        /// [消手服務] 解壓縮離線驅動程式
        /// </summary>
        /// <param name="sourceDir">Source Directory</param>
        /// <param name="desDir">Destination Directory</param>
        Task UnzipOfflineDriver(string sourceDir, string desDir);
    }
}
