using DalneLia.UI.Interface.Dialog;
using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using Windows.UI.Notifications;
using Windows.Data.Xml.Dom;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Encryptor;
using DalneLia.Security.Cryptography;
using DalneLia;
using DriverCommand.Core.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.Settings;
using CommunityToolkit.Mvvm.Messaging;

namespace DriverCommand.Core.Models.Notification
{
    /// <summary>
    /// Toast message
    /// </summary>
    public interface IToastNotificationFactory
    {
        /// <summary>
        /// 創建 Toast
        /// </summary>
        /// <param name="statusToastMessage">裝置狀態 Toast Messages</param>
        /// <returns>Toast Notification</returns>
        ToastNotification CreateToast(DeviceStatusToastMessage statusToastMessage);

        /// <summary>
        /// 創建 Toast
        /// </summary>
        /// <param name="toastMessage">Toast Messages</param>
        /// <param name="toastScenario">Toast 的狀態</param>
        /// <param name="withToastBodyAction">指定是否顯示 Toast 的按鈕</param>
        /// <returns>Toast Notification</returns>
        ToastNotification CreateToast(ToastMessage toastMessage, ToastScenario toastScenario = ToastScenario.Default, bool withToastBodyAction = false, bool canClearToastHistory = true);

        /// <summary>
        /// 創建 Toast
        /// </summary>
        /// <param name="dialogMsg">Dialog Messages</param>
        /// <param name="withToastBodyAction">指定是否顯示 Toast 的按鈕</param>
        /// <param name="expiresOnReboot">指定是否要在重開機後失效</param>
        /// <returns>Toast Notification</returns>
        ToastNotification CreateToast(DialogMessage dialogMsg, bool withToastBodyAction = false, bool expiresOnReboot = false, bool canClearToastHistory = true);

        /// <summary>
        /// 創建 Toast
        /// </summary>
        /// <param name="downloadProgressData">驅動下載進度資料</param>
        /// <param name="isDeterminate">指定進度條是否是顯示目前真實的驅動下載進度</param>
        /// <param name="isPause">指定驅動下載是否為暫停狀態，當驅動程式正在下載時，Toast 的按鈕會有 "暫停下載" 的按鈕、當驅動程式下載暫停時顯示的 Toast 是 "恢復下載" 的按鈕。</param>
        /// <param name="toastScenario">Toast 的模式</param>
        /// <returns>Toast Notification</returns>
        ToastNotification CreateToast(DownloadProgressData downloadProgressData, bool isDeterminate = false, bool isPause = false, ToastScenario toastScenario = ToastScenario.Default);
    }
}
