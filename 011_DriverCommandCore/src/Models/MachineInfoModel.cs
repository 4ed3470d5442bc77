/*
 * Collects facts about the local machine. Model names, BIOS fields, an OS label and a device icon
 * path come from the infrastructure, registry and server services, and each is cached per instance
 * the first time it is asked for. Device and problem-device lists are fetched fresh on every call
 * over a service connection and deserialized from JSON. GetMachineInfo fills its cache one key at
 * a time, and the icon path relies on the cached project name. The list methods block the caller
 * until the async query finishes, and return empty collections when the service is unavailable or
 * any step fails.
 */
using DalneLia.Hardware.Models;
using DalneLia.Infrastructure;
using DalneLia.Network;
using DalneLia.Registry;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.ServerCommunication;
using NLog;
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using IxmeNix.Kernel;

namespace DriverCommand.Core.Models
{
    public class MachineInfoModel : IMachineInfo
    {
        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly IWinNTRegistry _registry;
        private readonly IServerQueryService _serverQueryService;
        private readonly IInfrastructure _infrastructure;
        private readonly IDownloader _downloader;
        private readonly IFileSystem _fileSystem;
        private readonly Utilities.IConnection _connection;

        // '(64-bit)' or '(32-bit)'
        private static readonly string osBit = Environment.Is64BitOperatingSystem ? "(64-bit)" : "(32-bit)";

        /// <summary>
        /// Cache for GetMachineInfo results. Entries are never refreshed, so a stored value,
        /// including a fallback icon path, stays for the object's lifetime.
        /// </summary>
        private Dictionary<MachineInfoType, string> _machineInfoRecord = new Dictionary<MachineInfoType, string>();

        public MachineInfoModel(IWinNTRegistry registry,
            IServerQueryService serverQueryService,
            IInfrastructure infrastructure,
            IDownloader downloader,
            IFileSystem fileSystem,
            Utilities.IConnection connection)
        {
            _registry = registry;
            _serverQueryService = serverQueryService;
            _infrastructure = infrastructure;
            _downloader = downloader;
            _fileSystem = fileSystem;
            _connection = connection;
        }

        /// <summary>
        /// Returns the cached value if there is one; otherwise it computes the value for one of the
        /// six handled types, stores it, and reads it back from the cache.
        /// </summary>
        public string GetMachineInfo(MachineInfoType type)
        {
            if (_machineInfoRecord.ContainsKey(type))
            {
                return _machineInfoRecord[type];
            }

            switch (type)
            {
                case MachineInfoType.ProjectName:
                    _machineInfoRecord[type] = _infrastructure.GetDevicePrimaryModelName();
                    _logger.Info("Get device project name " + _machineInfoRecord[type]);
                    break;
                case MachineInfoType.ModelName:
                    _machineInfoRecord[type] = _infrastructure.GetDeviceSecondModelName();
                    _logger.Info("Get device model name " + _machineInfoRecord[type]);
                    break;
                case MachineInfoType.BIOSVersion:
                    _machineInfoRecord[type] = _infrastructure.GetBiosInformation("SMBIOSBIOSVersion");
                    break;
                case MachineInfoType.HardwareNumber:
                    _machineInfoRecord[type] = _infrastructure.GetBiosInformation("SerialNumber");
                    break;
                case MachineInfoType.Os:
                    _machineInfoRecord[type] = GetOSVersion() + " " + osBit;
                    break;
                // The icon lookup calls back into this method for ProjectName, which is cached
                // under its own key before the Icon entry is written.
                case MachineInfoType.Icon:
                    _machineInfoRecord[type] = GetDeviceIcon();
                    break;
            }

            return _machineInfoRecord[type];
        }


        public IList<Device> GetDeviceList()
        {
            _logger.Debug("GetDeviceList");
            List<Device> localDevices = new List<Device>();

            // Runs the async query on a thread-pool task and blocks on Wait so the method can stay
            // synchronous. GetDeviceProperties catches every exception, so Wait has nothing to
            // rethrow from it.
            Task.Run(async () =>
            {
                localDevices = await GetDeviceProperties();
            }).Wait();
            _logger.Debug("GetDeviceList End");
            return localDevices;
        }

        /// <summary>
        /// Get YB Device
        /// </summary>
        /// <returns>
        /// List YB Device
        /// </returns>
        public Dictionary<string, int> GetProblemDeviceList()
        {
            _logger.Debug("GetProblemDevices");
            Dictionary<string, int> localDevices = new Dictionary<string, int>();

            // Uses the same blocking pattern as GetDeviceList, and returns the string-to-integer
            // dictionary as the service serialized it.
            Task.Run(async () =>
            {
                localDevices = await GetProblemDevices();
            }).Wait();
            _logger.Debug("GetProblemDeviceList End");
            return localDevices;
        }

        private string GetOSVersion()
        {
            // Only tells Windows 11 apart from everything else; any other result of the registry
            // check is labelled Windows 10.
            if (_registry.IsWindows11())
            {
                return $"Windows 11";
            }

            return $"Windows 10";
        }

        private async Task<List<Device>> GetDeviceProperties()
        {
            try
            {
                // Without a valid service, no connection is attempted and an empty list is
                // returned rather than null.
                if (Utilities.NamedpipeHelper.HasValidService == true)
                {
                    var response = await _connection.ConnectServiceAsyncWithArgs(ServiceType.INF_DeviceList);
                    // The reply must be a JSON array of Device objects. A malformed reply throws,
                    // lands in the catch below, and also yields an empty list.
                    return System.Text.Json.JsonSerializer.Deserialize<List<Device>>(response);
                }
                _logger.Warn("Cannot get device properties because the service is not valid");
                return new List<Device>();
            }
            catch
            {
                _logger.Warn("Cannot get device list correctly.");
                return new List<Device>();
            }
        }

        private async Task<Dictionary<string, int>> GetProblemDevices()
        {
            try
            {
                if (Utilities.NamedpipeHelper.HasValidService == true)
                {
                    // Same protocol as GetDeviceProperties; the request type selects the
                    // problem-device reply, a JSON object of string keys to integers.
                    var response = await _connection.ConnectServiceAsyncWithArgs(ServiceType.INF_DeviceProblem);
                    return System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(response);
                }
                _logger.Warn("Cannot get YB device because the service is not valid");
                return new Dictionary<string, int>();
            }
            catch
            {
                _logger.Warn("Cannot get YB device correctly.");
                return new Dictionary<string, int>();
            }
        }

        private string GetDeviceIcon()
        {
            // A previously downloaded icon in the program-data folder is reused. If that file
            // exists, no server query or download happens and this path is returned.
            string defaultImagePath = System.IO.Path.Combine(PathParameter.AppProgramDataPath, "DeviceIcon.png");

            var query = new IconQuery();
            query.field = "img_url";
            // Filled before the existence check, so the project name is resolved and cached even
            // when the local file is reused.
            query.name = GetMachineInfo(MachineInfoType.ProjectName);
            if (!_fileSystem.File.Exists(defaultImagePath))
            {
                try
                {
                    var iconResponse = _serverQueryService.GetDeviceIcon(query);
                    if (iconResponse != null && iconResponse.ContainsKey("img_url"))
                    {
                        string imgUrl = iconResponse["img_url"];

                        _downloader.Download(imgUrl, defaultImagePath);
                    }
                    else
                    {
                        // Thrown only to send a missing server answer into the same fallback as a
                        // network or download failure.
                        throw new ArgumentException("Cannot find image url or not contains key image url", nameof(iconResponse));
                    }
                }
                catch (Exception)
                {
                    // Any failure swaps in a packaged default image URI. Because GetMachineInfo
                    // caches the result, later calls keep returning it instead of retrying.
                    defaultImagePath = "ms-appx:///UI/Assets/DeviceDefault.png";
                }
            }

            return defaultImagePath;
        }

    }
}
