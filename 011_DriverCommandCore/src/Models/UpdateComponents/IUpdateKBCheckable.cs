using System.Collections.Generic;
using IxmeNix.Kernel;
using DriverCommand.Core.Models.Settings;

namespace DriverCommand.Core.Models.UpdateComponents
{
    /// <summary>
    /// KB更新 Check 能力的抽象介面（擴充用）
    /// </summary>
    /// <remarks>
    /// <para>
    /// 透過這個抽象，實作類別必須實作以下行為：
    ///    - 取得伺服器連線狀態
    ///    - 取得需要被更新的項目清單
    /// </para>
    /// </remarks>
    public interface IUpdateKBCheckable
    {
        /// <summary>
        /// 取得伺服器連線的狀態
        /// </summary>
        /// <returns>伺服器連線的狀態</returns>
        ConnectionStatus GetServerStatus();

        /// <summary>
        /// 透過 Windows KB 取得需要更新的項目清單
        /// </summary>
        /// <returns>一個需要被更新的 Windows KB 清單</returns>
        IList<UpdatableWindowsKB> GetUpdateTask(IList<ServerCommunication.KBDetailResponse> responses);

        /// <summary>
        /// 讀取更新配置
        /// </summary>
        /// <param name="settings">更新配置</param>
        void ReadITSettings(ITSetting settings);

        /// <summary>
        /// Get Windows KB detail response.
        /// </summary>
        IList<ServerCommunication.KBDetailResponse> GetWindowsKBDetailResponse();
    }
}
