using DriverCommand.Models;

namespace DriverCommand.Core.Models.SelfUpdate
{
    /// <summary>
    /// 自我更新器
    /// </summary>
    public interface ISelfUpdateManager
    {
        /// <summary>
        /// 執行自我更新的工作
        /// </summary>
        /// <param name="task">自我更新的任務</param>
        void DoSelfUpdate(IUpdatable task);
    }
}
