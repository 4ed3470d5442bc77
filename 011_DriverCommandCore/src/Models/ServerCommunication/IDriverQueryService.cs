using System.Collections.Generic;

namespace DriverCommand.Core.Models.ServerCommunication
{
    /// <summary>
    /// Provide Driver Query Service
    /// </summary>
    public interface IDriverQueryService
    {
        /// <summary>
        /// 獲得最新的所有類型的驅動或韌體(Type)
        /// </summary>
        /// <param name="allTypesQuery">查詢最新驅動及韌體所需條件</param>
        /// <returns>類型及其由小到大排序的裝置硬體編號串列</returns>
        Dictionary<string, List<int>> GetLatestDriversTypes(AllTypesQuery allTypesQuery);

        /// <summary>
        /// 獲得特定驅動及韌體的詳細資訊
        /// </summary>
        /// <param name="certainIdsQuery">查詢所需條件</param>
        /// <returns>包含特定驅動及韌體詳細資訊的串列</returns>
        List<DriverDetailResponse> GetDriversWithCertainIds(CertainIdsQuery certainIdsQuery);

        /// <summary>
        /// 獲取最新的韌體
        /// </summary>
        /// <param name="allTypesQuery">查詢所需條件</param>
        /// <returns>最新的韌體</returns>
        DriverDetailResponse GetLatestFirmware(AllTypesQuery allTypesQuery);
    }
}
