/*
 * Maps updatable view models back to stored driver detail records by numeric id, skips firmware,
 * and passes the recovered records through the injected filter.
 */
using System.Linq;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.ViewModels;
using NLog;
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
	public class RefilterDriver : IRefilterDriver
	{
		private static NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

		private readonly IDriverFilter _driverFilter;
		private readonly IRepositoryParameter _repository;

		public RefilterDriver(IDriverFilter driverFilter, IRepositoryParameter repository)
		{
			_driverFilter = driverFilter;
			_repository = repository;
		}

		public IList<DriverDetailResponse> IsRecovered(List<UpdatableDriverViewModel> updatableDriverViewModel)
		{
			var sdkDriver = _repository.GetRepositoryForDetailResponse().Read().ToList();

			_logger.Trace($"Read driver detail from db count: {sdkDriver.Count}");

			IList<DriverDetailResponse> serverResult = new List<DriverDetailResponse>();

			foreach (var d in updatableDriverViewModel)
			{
				// int.Parse throws on a non-numeric product code, which aborts the whole call.
				var repackID = int.Parse(d.Driver.ProductCode);
				var matchDrivers = sdkDriver
					.Where(x => x.Id == repackID)
					.ToList();

				// Only the first stored record with this id is examined: if it is firmware, the id
				// is skipped even when later records with that id are not firmware.
				foreach (var x in matchDrivers)
				{
					if (x.Category == DriverCategory.Firmware)
					{
						break;
					}

					_logger.Trace($"Recovered driver name: {x.DriverName}, driver version: {x.Version}");

					serverResult.Add(x);
					break;
				}
			}

			// filter driver.
			return _driverFilter.Filter(serverResult);
		}
	}
}
