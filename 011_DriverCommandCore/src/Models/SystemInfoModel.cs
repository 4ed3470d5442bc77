/*
 * Creates a fresh SystemInformation for each request, passing in all the injected services, so no
 * state carries over between calls.
 */
using System.Collections.Generic;

using DalneLia.Service;
using DalneLia.UI.Interface;
using DalneLia.Registry;
using DalneLia.IO;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Utilities;

namespace DriverCommand.Core.Models
{
 public class SystemInfoModel : ISystemInfo
 {
  private readonly IMachineInfo _machineInfo;
  private readonly IEnumerable<IDriverFilter> _selectors;
  private readonly IServerRepackDrivers _serverRepackDrivers;
  private readonly NLog.ILogger _logger;

  private readonly IRepositoryParameter _repository;
  private readonly IRegistry _registry;
  private readonly IFileStream<DeviceInformation> _fileStream;
  private IConnection _connection;

  public SystemInfoModel(IMachineInfo machineInfo,
   IEnumerable<IDriverFilter> selectors, IServerRepackDrivers serverRepackDrivers, 
   NLog.ILogger logger,
   IRepositoryParameter repository, IRegistry registry, IFileStream<DeviceInformation> fileStream, IConnection connection)
  {
   _machineInfo = machineInfo;
   _selectors = selectors;
   _serverRepackDrivers = serverRepackDrivers;
   _logger = logger;

   _repository = repository;
   _registry = registry;
   _fileStream = fileStream;
   _connection = connection;
  }

  /// <summary>
  /// Local devices are refreshed against the given driver responses only when the list is non-null.
  /// With null, the information comes back without that refresh. An empty list still triggers it.
  /// </summary>
  public SystemInformation GetSystemInformation(IList<DriverDetailResponse> driverResponses)
  {
   SystemInformation information = new SystemInformation(_machineInfo ,_selectors, _serverRepackDrivers, _logger, _repository, _registry, _fileStream, _connection);
   if (driverResponses != null)
   {
    information.RefreshLocalDevices(driverResponses);
   }
   return information;
  }
 }
}
