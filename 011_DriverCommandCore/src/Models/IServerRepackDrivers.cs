using DriverCommand.Core.Models.ServerCommunication;
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public interface IServerRepackDrivers
    {
        /// <summary>
        /// Get all driver information of the corresponding model from the server
        /// </summary>
        public IList<DriverDetailResponse> GetServerDriverList(AllTypesQuery allTypesQuery);

        /// <summary>
        /// Get single firmware information of the corresponding model from the server
        /// </summary>
        public DriverDetailResponse GetServerFirmwareList(AllTypesQuery allTypesQuery);
    }
}
