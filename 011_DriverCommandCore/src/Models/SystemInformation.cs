/*
 * Holds the machine's identity strings and the list of drivers the machine supports, each with its
 * installed version. The constructor reads identity values from IMachineInfo. When a saved
 * device-info file marks the model as supported, it also builds Devices from the driver
 * repository, matched against local hardware IDs, registry values and INF data.
 * RefreshLocalDevices replaces that state from a fresh server response: it decides support, has
 * each filter turn the responses into drivers, rewrites the repository and the device-info file,
 * then sorts and publishes the list.
 */
using DalneLia.Hardware.Models;
using DalneLia.Infrastructure;
using DalneLia.IO;
using DalneLia.Registry;
using DalneLia.Repository;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Utilities;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DriverCommand.Core.Models
{
    public class SystemInformation
    {
        /// <summary>
        /// RefreshLocalDevices concatenates the results of these filters without removing
        /// duplicates, so a driver produced by two filters appears twice.
        /// </summary>
        private readonly IEnumerable<IDriverFilter> _selectors;
        private readonly ILogger _logger;
        private readonly IMachineInfo _machineInfoModel;
        private readonly IRepositoryParameter _repository;
        private readonly IRegistry _registry;
        /// <summary>
        /// Reads and writes the device-info file at PathParameter.DeviceInfoFilePath, which is the
        /// flag the constructor uses to decide support before any server response is handled.
        /// </summary>
        private readonly IFileStream<DeviceInformation> _fileStream;
        /// <summary>
        /// Supplies the local INF list that LoadDeviceFromDb matches INF-based entries against.
        /// </summary>
        private readonly IConnection _connection;

        public SystemInformation(IMachineInfo machineInfo, 
                                IEnumerable<IDriverFilter> selectors, 
                                IServerRepackDrivers serverRepackDrivers,
                                ILogger logger,
                                IRepositoryParameter repository,
                                IRegistry registry, 
                                IFileStream<DeviceInformation> fileStream,
                                IConnection connection)
        {
            _selectors = selectors;
            _machineInfoModel = machineInfo;
            _repository = repository;
            _logger = logger;
            _registry = registry;
            _fileStream = fileStream;
            _connection = connection;

            // Identity values are read once here, and this class never changes them afterwards.
            ProjectName = _machineInfoModel.GetMachineInfo(MachineInfoType.ProjectName);
            ModelName = _machineInfoModel.GetMachineInfo(MachineInfoType.ModelName);
            BiosVersion = _machineInfoModel.GetMachineInfo(MachineInfoType.BIOSVersion);
            HardwareNumber = _machineInfoModel.GetMachineInfo(MachineInfoType.HardwareNumber);
            DeviceIcon = _machineInfoModel.GetMachineInfo(MachineInfoType.Icon);

            DeviceInformation deviceInfo = fileStream.ReadFile(PathParameter.DeviceInfoFilePath);
            // A null result from ReadFile counts as unsupported, and in that case Devices stays
            // null until RefreshLocalDevices assigns it.
            IsSupported = deviceInfo != null && deviceInfo.IsModelSupported;

            if (IsSupported)
            {
                var devices = LoadDeviceFromDb();

                devices.Sort(); // priority sorting.
                Devices = devices;

                _logger.Debug("SupportedDriver saved completely.");
            }
        }

        public string ProjectName { get; private set; }
        public string ModelName { get; private set; }
        public string HardwareNumber { get; private set; }
        public string BiosVersion { get; private set; }
        public IList<SupportedDriver> Devices { get; private set; }
        public string DeviceIcon { get; private set; }
        public bool IsSupported { get; private set; }

        public void RefreshLocalDevices(IList<DriverDetailResponse> responses)
        {
            var dataSource = new List<SupportedDriver>();
            // Support is recomputed from the responses alone and replaces the value derived from
            // the file in the constructor.
            IsSupported = CheckIfSupported(responses);

            if (IsSupported)
            {
                foreach (var selector in _selectors)
                {
                    dataSource.AddRange(selector.FilterSupportedDriver(responses)); // categorize to build supportedDriver for InfDriver and software driver
                }
                
                // Rewriting the repository and then the file lets the next construction load these
                // drivers from the database instead of waiting for the server.
                RefreshSupportedDriver(dataSource);
                RecordTheDeviceIsSupported();

                _logger.Debug("SupportedDriver not saved completely.");
            }

            // When unsupported, dataSource is still empty here, so Devices becomes an empty list
            // rather than keeping the previous entries.
            dataSource.Sort();
            Devices = dataSource;
        }

        /// <summary>
        /// Replaces the repository contents by deleting every stored record one at a time, then
        /// inserting the new list as a batch.
        /// </summary>
        public void RefreshSupportedDriver(IList<SupportedDriver> latestSupportedDrivers)
        {
            try
            {
                var repoSupportedDriverList = _repository.GetRepositoryForSupportedDriver();
                foreach (var existed in repoSupportedDriverList.Read())
                {
                    repoSupportedDriverList.Delete(existed);
                }
                repoSupportedDriverList.Create(latestSupportedDrivers.ToList());
            }
            catch (Exception ex)
            {
                // Any exception from reading, deleting or creating is logged at debug level and
                // swallowed, so callers get no signal, and the repository can be left with records
                // deleted but the new list not inserted.
                _logger.Debug(ex, "Cannot refresh supported driver list.");
            }
        }

        /// <summary>
        /// Determine whether the server has a supported model.
        /// </summary>
        private bool CheckIfSupported(IList<DriverDetailResponse> responses)
        {
            var biosResponse = responses.Where(response => response.Category == DriverCategory.Firmware).ToList();
            // Example: one firmware response alone gives false, and no responses give false; one
            // non-firmware response, or a firmware response plus any other, gives true.
            if (responses.Count == 1 && biosResponse.Count == 1)
                return false;

            return responses.Count != 0;
        }

        private void RecordTheDeviceIsSupported()
        {
            if (IsSupported)
            {
                var deviceInfo = new DeviceInformation { IsModelSupported = true };
                // Writes the same flag the constructor reads, so later constructions load Devices
                // from the repository.
                _fileStream.WriteFile(deviceInfo, PathParameter.DeviceInfoFilePath, false);
                _logger.Debug("Record the device is supported model.");
            }
        }

        private List<SupportedDriver> LoadDeviceFromDb()
        {
            var dataSource = new List<SupportedDriver>();
            // Records whose RemoteDriverName is the literal "IsInsertSuccessful" are excluded from
            // matching.
            var supportedDrivers = _repository.GetRepositoryForSupportedDriver().Read()
                        .Where(x => x.RemoteDriverName != "IsInsertSuccessful");
            var deviceList = _machineInfoModel.GetDeviceList();

            foreach (var supportedDriver in supportedDrivers)
            {
                if (supportedDriver.Mechanism == MechanismCategory.hw_id)
                {
                    foreach (Device device in deviceList)
                    {
                        // Both hardware ID lists are sorted before comparison, so order does not
                        // matter, but every ID and its count must match; e.g. device {B, A}
                        // matches entry {A, B}, while {A, B, C} does not.
                        if (device.HardwareIDs.OrderBy(e => e).SequenceEqual(supportedDriver.Hw_id.OrderBy(e => e)))
                        {
                            dataSource.Add(new SupportedDriver
                            {
                                Category = supportedDriver.Category,
                                LocalDriverName = supportedDriver.LocalDriverName,
                                RemoteDriverName = supportedDriver.RemoteDriverName,
                                Hw_id = supportedDriver.Hw_id,
                                Version = device.Driver.Version
                            });

                            // Only the first matching device supplies the version, and an entry
                            // with no matching device is left out of the result.
                            break;
                        }
                    }
                    continue;
                }
                else if (supportedDriver.Mechanism == MechanismCategory.reg_key)
                {
                    // An entry with an empty registry key is logged and left out.
                    if (string.IsNullOrEmpty(supportedDriver.Reg_key))
                        _logger.Warn("[LoadDeviceFromDb] " + supportedDriver.DisplayName + "'s registry key can not be null.");
                    else
                    {
                        // The version is whatever registry value is read at the entry's Reg_key.
                        dataSource.Add(new SupportedDriver
                        {
                            Category = supportedDriver.Category,
                            LocalDriverName = supportedDriver.LocalDriverName,
                            RemoteDriverName = supportedDriver.RemoteDriverName,
                            Hw_id = supportedDriver.Hw_id,
                            Version = RegisterHelper.GetValueFromReg(supportedDriver.Reg_key)
                        });

                        _logger.Trace("Can load supportedDriver with valid Regkey.");
                    }
                        
                }
                else
                {
                    // Entries neither hw_id nor reg_key are taken as INF-based and
                    // need at least one INF name.
                    if (supportedDriver.Inf.Count <= 0)
                        _logger.Warn("Inf software driver [$" + supportedDriver.DisplayName + "] doesn't has valid inf list.");
                    else
                    {
                        List<DriverInformation> driverInfInfo = _connection.LocalInfInfo;
                        // A null LocalInfInfo is treated as an empty list, so no INF entry can
                        // match.
                        List<string> realDriverName = driverInfInfo?.Select(inf => inf.DriverName).ToList() ?? new List<string>();
                        // Names are compared ignoring case; e.g. a local "Net.inf" matches a
                        // listed "net.inf".
                        var realInfDriverName = realDriverName.Intersect(supportedDriver.Inf, StringComparer.OrdinalIgnoreCase);

                        if (realInfDriverName.Any())
                        {
                            // The version comes from the local INF entry whose name equals the
                            // first matched name.
                            dataSource.Add(new SupportedDriver
                            {
                                Category = supportedDriver.Category,
                                LocalDriverName = supportedDriver.LocalDriverName,
                                RemoteDriverName = supportedDriver.RemoteDriverName,
                                Hw_id = supportedDriver.Hw_id,
                                Version = driverInfInfo.Find(x => x.DriverName == realInfDriverName.First()).Version
                            });
                        }
                    }
                }
            }

            // The result is unsorted; the constructor sorts it before publishing.
            return dataSource;
        }
    }
}
