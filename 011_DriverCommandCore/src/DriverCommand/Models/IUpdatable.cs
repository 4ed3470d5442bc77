using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Models
{
    /// <summary>
    /// 可更新的物件
    /// </summary>
    public interface IUpdatable
    {
        #region Properties
        /// <summary>
        /// 物件名稱
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 下載連結
        /// </summary>
        string PackageDownloadLink { get; }

        /// <summary>
        /// 檔案大小
        /// </summary>
        double FileSize { get; }

        /// <summary>
        /// 優先順序
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 版本
        /// </summary>
        string Version { get; }

        /// <summary>
        /// 產品代號
        /// </summary>
        string ProductCode { get; }

        /// <summary>
        /// 是否被取消下載
        /// </summary>
        bool IsCanceled { get; }

        /// <summary>
        /// 從網路上下載下來的檔案
        /// </summary>
        string DownloadFullFilePath { get; }

        /// <summary>
        /// 下載進度
        /// </summary>
        int DownloadProgress { get; }

        /// <summary>
        /// 任務的調度狀態
        /// </summary>
        UpdateState StateAcquirement { get; }

        /// <summary>
        /// 獲得任務更新時的錯誤代號
        /// </summary>
        UpdateErrorCode ErrorCode { get; }

        #endregion

        #region Command
        /// <summary>
        /// 下載更新程式
        /// </summary>
        void Download();

        /// <summary>
        /// 驗證更新程式
        /// </summary>
        /// <returns>驗證的結果</returns>
        bool Validate();

        /// <summary>
        /// 暫停下載
        /// </summary>
        void Pause();

        /// <summary>
        /// 恢復下載，並順便更新狀態
        /// </summary>
        /// <param name="needUpdateState">是否更新狀態</param>
        void Resume(bool needUpdateState = true);

        /// <summary>
        /// 安裝更新程式
        /// </summary>
        void Install();

        /// <summary>
        /// 取消下載
        /// </summary>
        void CancelDownload();

        /// <summary>
        /// 設定為更新失敗立即中斷
        /// </summary>
        void SetUpdateFailed(UpdateErrorCode errorCode);

        /// <summary>
        /// 更新 Updatable 的狀態
        /// </summary>
        /// <param name="updateState">要設定的更新狀態</param>
        void SetUpdateState(UpdateState updateState);
        #endregion
    }
}
