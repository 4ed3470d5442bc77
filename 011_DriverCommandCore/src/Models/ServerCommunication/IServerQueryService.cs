using System.Collections.Generic;
using DriverCommand.Core.Models.Settings;

namespace DriverCommand.Core.Models.ServerCommunication
{
    /// <summary>
    /// Extends IDriverQueryService, so any implementer must also answer the driver and firmware
    /// queries, alongside token, device icon and feedback calls to the server.
    /// </summary>
    public interface IServerQueryService : IDriverQueryService
    {
        /// <summary>
        /// 自伺服器獲得 Token
        /// </summary>
        /// <param name="authentication">驗證資訊：包含帳號密碼及發行商</param>
        /// <returns>Token</returns>
        string GetToken(Authentication authentication);

        #region Device Icon
        /// <summary>
        /// 獲得ICON清單(Key：Local路徑、Value：ICON Link)
        /// </summary>
        /// <returns>ICON 清單</returns>
        Dictionary<string, string> GetDeviceIcon(IconQuery iconQuery);
        #endregion

        #region Feedback
        /// <summary>
        /// 回報使用者回饋至伺服器
        /// </summary>
        /// <param name="feedback">使用者回饋類別</param>
        void SendingFeedbackToServer(UserFeedback feedback);
        #endregion
    }
}
