using System.Collections.Generic;
using IxmeNix.Kernel;
using DriverCommand.Core.Models.Settings;

namespace DriverCommand.Core.Models
{
    public interface IUpdateCheckable
    {
        /// <summary>
        /// Get connection status from API level settings
        /// </summary>
        public ConnectionStatus GetServerStatus();

        /// <summary>
        /// Get available update tasks form the responses
        /// </summary>
        /// <param name="responses">API responses</param>
        /// <returns>Available Update Tasks</returns>
        public IList<UpdatableDriver> GetUpdateTask(IList<DriverDetailResponse> responses);

        /// <summary>
        /// Get available update tasks form the responses
        /// </summary>
        /// <returns>Available Update Tasks</returns>
        public IList<UpdatableDriver> GetUpdateTask();

        /// <summary>
        /// Get drivers download with DriverDetailResponse
        /// </summary>
        public IList<DriverDetailResponse> GetDriverDetailResponse();
        /// <summary>
        /// read and set Driver Settings
        /// </summary>
        public void ReadITSettings(ITSetting settings);
    }
}
