using System.Collections.Generic;
using DalneLia;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.Encryptor;
using DalneLia.Security.Cryptography;
using CommunityToolkit.Mvvm.ComponentModel;

namespace DriverCommand.Core.Models.Notification
{
    /// <summary>
    /// Toast Title 與 Toast Contents 的匯出
    /// </summary>
    public interface IToastTitleAndContent
    {
        /// <summary>
        /// 使用者回饋的內文
        /// </summary>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastFeedbackText();

        /// <summary>
        /// 自動更新通知內容
        /// </summary>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastSelfUpdateText();

        /// <summary>
        /// 重開機更新的內容
        /// </summary>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastRebootText();

        /// <summary>
        /// 安裝中內容
        /// </summary>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastInstallingText();

        /// <summary>
        /// 獲得更新失敗的 Toast
        /// </summary>
        /// <remarks>
        /// 組出完整、友善 Toast 字串
        /// </remarks>
        /// <param name="happenedErrors">發生的錯誤</param>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastErrorText(List<UpdateErrorCode> happenedErrors);

        /// <summary>
        /// 未完成驅動提示 Toast
        /// </summary>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastUnfinishedHintText();

        /// <summary>
        /// 安裝顯卡驅動程式的內容
        /// </summary>
        /// <returns>給 Toast 用的文字</returns>
        ToastMessage GetToastInstallingGraphicsDriver();
    }
}
