using System;

namespace DriverCommand.Core.Models.Watcher
{
    /// <summary>
    /// 檔案監控
    /// </summary>
    public interface IFileWatcher : IDisposable
    {
        #region Properties.
        /// <summary>
        /// 檔案監控路徑
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// 檔案監控格式
        /// </summary>
        string Filter { get; set; }

        /// <summary>
        /// 判斷檔案監控是否包含子資料夾
        /// </summary>
        bool IncludeSubdirectories { get; set; }
        #endregion

        #region Public Methods.
        /// <summary>
        /// 啟動檔案監控
        /// </summary>
        void Start();

        /// <summary>
        /// 關閉檔案監控
        /// </summary>
        void Stop();

        /// <summary>
        /// 當檔案經過變更時
        /// </summary>
        event EventHandler<FileChangedEventArgs> FileChanged;

        /// <summary>
        /// 當檔案經過重新命名時
        /// </summary>
        event EventHandler<FileRenamedEventArgs> FileRenamed;
        #endregion
    }
}
