/*
 * Answers machine-detail queries partly with fixed strings and partly from BIOS data and a
 * downloaded icon. GetMachineInfo caches each answer per MachineInfoType in a dictionary for the
 * lifetime of the object. The BIOS release and the hardware number take the first value that
 * MmiHelper returns. The icon comes from GetDeviceIcon, which in turn calls GetMachineInfo for the
 * project name, so that name is cached too. Both device lists are deserialized from a JSON file in
 * the Configs folder beside the entry assembly.
 */
using DalneLia.Hardware.Models;
using DalneLia.Infrastructure;
using DalneLia.Network;
using DalneLia.Registry;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.ServerCommunication;
using Flurl;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DriverCommand.Core.Models
{
    public class FakeMachineInfoModel : IMachineInfo
    {
        private static NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IRegistry _registry;
        private readonly IServerQueryService _serverQueryService;
        /// <summary>
        /// Filled lazily by GetMachineInfo. Once an entry is set it is never recomputed, and this
        /// includes a fallback icon path.
        /// </summary>
        private Dictionary<MachineInfoType, string> _machineInfoRecord = new();

        public FakeMachineInfoModel(IRegistry registry, IServerQueryService serverQueryService)
        {
            _registry = registry;
            _serverQueryService = serverQueryService;
        }

        public string GetMachineInfo(MachineInfoType type)
        {
            if (_machineInfoRecord.ContainsKey(type))
            {
                return _machineInfoRecord[type];
            }

            switch (type)
            {
                case MachineInfoType.ProjectName:
                    _machineInfoRecord[type] = "B9400CBA";
                    _logger.Info("Get device project name " + _machineInfoRecord[type]);
                    break;
                case MachineInfoType.BIOSVersion:
                    _machineInfoRecord[type] = "B9400CBA";
                    break;
                case MachineInfoType.BIOSRelease:
                    IEnumerable<string> biosRelease = MmiHelper.GetBiosInformation("SMBIOSBIOSVersion");
                    // First() throws InvalidOperationException when no BIOS value comes back, and
                    // nothing is cached in that case.
                    _machineInfoRecord[type] = biosRelease.First();
                    break;
                case MachineInfoType.HardwareNumber:
                    IEnumerable<string> serialNumber = MmiHelper.GetBiosInformation("SerialNumber");
                    _machineInfoRecord[type] = serialNumber.First();
                    break;
                case MachineInfoType.Os:
                    _machineInfoRecord[type] = "Windows 11 (64-bit)";
                    break;
                case MachineInfoType.OsVersion:
                    _machineInfoRecord[type] = "Windows 11 (64-bit)";
                    break;
                case MachineInfoType.Icon:
                    _machineInfoRecord[type] = GetDeviceIcon();
                    break;
            }

            // A type with no case in the switch above leaves no entry, so this lookup throws
            // KeyNotFoundException.
            return _machineInfoRecord[type];
        }

        public IList<Device> GetDeviceList()
        {
            // Resolves the file against the entry assembly's folder rather than the working
            // directory. A missing file makes File.ReadAllText throw.
            var path = Path.Combine(Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName, "Configs\\FakeB7LocalDrivers.json");
            return JsonConvert.DeserializeObject<List<Device>>(File.ReadAllText(path));
        }

        public Dictionary<string, int> GetProblemDeviceList()
        {
            var path = Path.Combine(Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName, "Configs\\FakeB7LocalDrivers.json");
            return JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(path));
        }

        private string GetDeviceIcon()
        {
            var iconFullPath = Path.Combine(PathParameter.AppProgramDataPath, "DeviceIcon.png");

            var iconQuery = new IconQuery();
            iconQuery.field = "img_url";
            // Goes through GetMachineInfo, so the project name is read from the cache or cached on
            // first use.
            iconQuery.name = GetMachineInfo(MachineInfoType.ProjectName);

            // If the icon is exist, don't need to download it again.
            if (File.Exists(iconFullPath) == false)
            {
                // A thrown query error, a null response, a response without img_url, or an
                // exception from the download all end in the catch. The catch returns a packaged
                // default asset URI instead of the file path, and GetMachineInfo then caches that
                // URI, so this object never retries.
                try
                {
                    var iconResponse = _serverQueryService.GetDeviceIcon(iconQuery);
                    if (iconResponse != null && iconResponse.ContainsKey("img_url"))
                    {
                        var imageUrl = iconResponse["img_url"];
                        var downloader = new Downloader();
                        downloader.Download(imageUrl, iconFullPath);
                    }
                    else
                    {
                        throw new ArgumentException("Cannot find image url or not contains key image url", nameof(iconResponse));
                    }
                }
                catch (Exception)
                {
                    iconFullPath = "ms-appx:///UI/Assets/DeviceDefault.png";
                }
            }

            return iconFullPath;
        }
    }
}
