using DriverCommand.Core.ViewModels;
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public interface IRefilterDriver
    {
        /// <summary>
        /// In order to make the driver be detected again after "recover",
        /// the server driver list is re-filtered and it is determined whether the driver has been installed by comparing the hardware id or sub-hardware id
        /// </summary>
        public IList<DriverDetailResponse> IsRecovered(List<UpdatableDriverViewModel> updatableDriverViewModel);
    }
}
