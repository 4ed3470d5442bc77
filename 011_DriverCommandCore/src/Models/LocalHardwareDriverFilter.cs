/*
 * Relaxes the hardware filter: any overlap between device and response IDs makes a driver
 * updatable, with no version or INF path checks.
 */
using System.Collections.Generic;
using System.Linq;
using DalneLia.Hardware.Models;

namespace DriverCommand.Core.Models
{
	public class LocalHardwareDriverFilter : RemoteHardwareDriverFilter
	{
		public LocalHardwareDriverFilter(IMachineInfo machineInfo) : base(machineInfo) { }

		protected override bool IsUpdatable(DriverDetailResponse response, Device device, IEnumerable<string> realHardwareID)
		{
			return realHardwareID.Any();
		}
	}
}
