using DriverCommand.Core.Kernel.Parameter;

namespace DriverCommand.Core.Models.SelfUpdate
{
    /// <summary>
    /// 執行自動更新的操作
    /// </summary>
    public interface ISelfUpdater
    {
        /// <summary>
        /// 更新自己本身
        /// </summary>
        /// <remarks>
        /// 更新會有兩種方式：
        ///    第一種是單機版使用，直接透過寫 batch 方式更新
        ///    第二種是企業版使用，透過寫事件方式更新
        /// </remarks>
        /// <param name="selfUpdateFileInfo">自動更新檔案相關資訊</param>
        void UpdateItself(SelfUpdateFileInfo selfUpdateFileInfo);
    }
}
