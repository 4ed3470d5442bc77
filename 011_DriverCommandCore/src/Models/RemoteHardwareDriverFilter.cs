/*
 * Decides which server driver packages apply to this machine. Only hardware-ID and BIOS packages
 * are kept. Firmware packages are compared with the numeric tail of the local BIOS version; every
 * other package is matched against the local device list, using hardware IDs or compatible IDs
 * listed under the current OS label. Matching devices are judged by IsUpdatable, and
 * FoundUpdatableDriver keeps only the highest server version for the same hardware ID list. A
 * single results list is created per call and passed into the helpers, which add to it and replace
 * entries in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneLia.Hardware.Models;
using DriverCommand.Core.Kernel.Enumeration;
using NLog;

namespace DriverCommand.Core.Models
{
	public class RemoteHardwareDriverFilter : IDriverFilter
	{
		private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

		private readonly IMachineInfo _machineInfo;

		public RemoteHardwareDriverFilter(IMachineInfo machineInfo)
		{
			_machineInfo = machineInfo;
		}

		/// <summary>
		/// Filter the input collection with given criterion.
		/// </summary>
		/// <param name="repackResponses">The response collection.</param>
		/// <returns>The list after given filtering criterion.</returns>
		public IList<DriverDetailResponse> Filter(IList<DriverDetailResponse> repackResponses)
		{
			// Runs the full matching and returns only each match's RemoteResponse, dropping the
			// device pairing. Exceptions from matching, such as an unparsable firmware version,
			// reach the caller.
			return FilterSupportedDriver(repackResponses).Select(x => x.RemoteResponse).ToList();
		}

		/// <summary>
		/// Only hardware-ID and BIOS packages are considered; each yields at most one match, and
		/// duplicate hardware IDs keep the highest version.
		/// </summary>
		public IList<SupportedDriver> FilterSupportedDriver(IList<DriverDetailResponse> repackResponses)
		{
			var matchingDrivers = new List<SupportedDriver>();
			// Fetched once per call. GetDeviceList yields an empty list on failure, and then only
			// firmware packages can match.
			var localDevices = _machineInfo.GetDeviceList();
			_logger.Trace($"local devices count: {localDevices.Count}");

			var serverHardwareList = SeizeServerHardwareList(repackResponses);

			foreach (var x in serverHardwareList)
			{
				// Since firmware can't filter through hwID, we need to check BIOS every time.
				if (x.Category == DriverCategory.Firmware)
				{
					var fullBiosVersion = _machineInfo.GetMachineInfo(MachineInfoType.BIOSVersion);
					// Keeps the text after the last dot, so "1.05.312" gives "312". With no dot,
					// LastIndexOf returns -1 and the whole string is used.
					var localBIOSVersion = fullBiosVersion.Substring(fullBiosVersion.LastIndexOf('.') + 1);
					// The bool result is ignored; a parse failure inside is rethrown and aborts
					// the whole filter.
					FoundUpdatableFirmware(x, localBIOSVersion, matchingDrivers);
					continue;
				}

				foreach (var y in localDevices)
				{
					// The Os label selects the ID list to use. A package with no list for this
					// label is never paired with any device.
					if (x.Hw_id.ContainsKey(_machineInfo.GetMachineInfo(MachineInfoType.Os)))
					{
						// Case-insensitive intersection. A true result from FoundUpdatableDriver
						// ends the device loop, so each package is paired with at most one device.
						var hardwareID = y.HardwareIDs.Intersect(x.Hw_id[_machineInfo.GetMachineInfo(MachineInfoType.Os)], StringComparer.OrdinalIgnoreCase);
						if (FoundUpdatableDriver(x, y, hardwareID, matchingDrivers))
						{
							break;
						}

						// Compatible IDs are tried only after the hardware IDs fail for this
						// device.
						var compatibleID = y.CompatibleIDs.Intersect(x.Hw_id[_machineInfo.GetMachineInfo(MachineInfoType.Os)], StringComparer.OrdinalIgnoreCase);

						if (FoundUpdatableDriver(x, y, compatibleID, matchingDrivers))
						{
							break;
						}

						// Specially add card hw id easily if local device has matching usb id
						if (y == localDevices.Last() && ResponseContainsUSBHwId(x))
						{
							_logger.Trace($"[Add] usb related driver: {x.DriverName}");

							matchingDrivers.Add(new SupportedDriver(device: y, response: x));
						}

					}
				}
			}
			_logger.Info(matchingDrivers.Count);
			return matchingDrivers;
		}

		private bool FoundUpdatableDriver(DriverDetailResponse response, Device device, IEnumerable<string> sameID, List<SupportedDriver> matchingDrivers)
		{
			if (IsUpdatable(response, device, sameID))
			{
				// An existing match counts as a duplicate when its ID list equals this device's
				// hardware IDs in the same order. Any and First run this lazy query before Remove
				// changes the list.
				var duplicatedHWIdDrivers = matchingDrivers.Where(x => x.Hw_id.SequenceEqual(device.HardwareIDs));

				_logger.Trace($"Remote DriverName: {response.DriverName}; local DriverName: {device.Driver.Name}");

				if (duplicatedHWIdDrivers.Any())
				{
					var driver = duplicatedHWIdDrivers.First();
					if (new System.Version(response.Version) > new System.Version(driver.MatchRemoteVersion))
					{
						_logger.Debug($"[Add] Update Hardware Driver if it exists");
						matchingDrivers.Remove(driver);
						matchingDrivers.Add(new SupportedDriver(device: device, response: response));
					}
					else
					{
						_logger.Trace($"Response driver version: {response.Version} is not higher than match driver version: {driver.MatchRemoteVersion}");
					}
				}
				else
				{
					_logger.Debug($"[Add] Update Hardware Driver");

					matchingDrivers.Add(new SupportedDriver(device: device, response: response));
				}

				// Returns true whenever IsUpdatable accepts, even if an existing higher version
				// kept this match out, so the caller still stops scanning devices.
				return true;
			}
			return false;
		}

		private bool IsServerDriverVersionHigher(System.Version serverRepackDriverVersion, System.Version installedDriverVersion)
		{
			// Strictly greater; equal versions are not treated as an update.
			return serverRepackDriverVersion > installedDriverVersion;
		}

		private IEnumerable<DriverDetailResponse> SeizeServerHardwareList(IList<DriverDetailResponse> repackResponses)
		{
			// Lazy filter; packages with any other mechanism never reach matching.
			return repackResponses.Where(x => x.Mechanism == MechanismCategory.hw_id || x.Mechanism == MechanismCategory.BIOS);
		}

		/// <summary>
		///     for cardreader, hardware category.
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		private bool ResponseContainsUSBHwId(DriverDetailResponse response)
		{
			// Indexes by the OS label with no key check; the only caller runs this after
			// ContainsKey has confirmed the key.
			foreach (var id in response.Hw_id[_machineInfo.GetMachineInfo(MachineInfoType.Os)])
			{
				// Case-sensitive "USB" substring test. Because the category check sits inside the
				// loop, a package of another category scans every ID and then returns false.
				if (id.Contains("USB") && response.Category == DriverCategory.Card_Reader)
				{
					_logger.Debug("response hw_id contains usb and type is card reader");
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///     Add repair for Firmware category
		///     local comparison: BIOS version
		///     remotecomparison: Hw_id
		///     need to be add after hardware category filter
		/// </summary>
		private bool FoundUpdatableFirmware(DriverDetailResponse response, string localBIOSVersion, List<SupportedDriver> matchingDrivers)
		{
			try
			{
				// Firmware versions compare as whole integers, so server "313" over local "312"
				// adds an entry. Non-numeric text throws and is rethrown after logging.
				if (int.Parse(response.Version) > int.Parse(localBIOSVersion))
				{
					_logger.Debug("Update Firmware if local version is lower");
					matchingDrivers.Add(new SupportedDriver(response.Name_eng, localBIOSVersion, response, true));
					return true;
				}
				else
				{
					_logger.Debug("Don't update Firmware because local version is higher");
					return false;
				}
			}
			catch (System.Exception)
			{
				_logger.Debug("BIOS compare version failed.");
				throw;
			}
		}

		protected virtual bool IsUpdatable(DriverDetailResponse response, Device device, IEnumerable<string> realHardwareID)
		{
			if (realHardwareID.Any())
			{
				_logger.Trace($"realHardwareID.Any: {response.DriverName}");
				if (string.IsNullOrEmpty(device.Driver.Version))
				{
					_logger.Debug($"Cannot find version but HWid matchs: ");
					_logger.Trace($"Remote DriverName: {response.DriverName}; local DriverName: {device.Driver.Name}");
					return true;
				}

				if (!string.IsNullOrEmpty(device.Driver.InfPath) && !device.Driver.InfPath.Contains(@"oem"))
				{
					_logger.Debug($"InfPath is not oem: ");
					_logger.Trace($"Remote DriverName: {response.DriverName}; local DriverName: {device.Driver.Name}");
					return true;
				}

				if (IsServerDriverVersionHigher(new System.Version(response.Version), new System.Version(device.Driver.Version)))
				{
					_logger.Debug($"Update Hardware Driver if local version is lower");
					_logger.Trace($"Remote DriverName: {response.DriverName}; local DriverName: {device.Driver.Name}");
					return true;
				}

				if (string.IsNullOrEmpty(device.Driver.InfPath))
				{
					_logger.Debug($"InfPath is empty or null: ");
					_logger.Trace($"Remote DriverName: {response.DriverName}; local DriverName: {device.Driver.Name}");
					return true;
				}
			}

			return false;
		}
	}
}
