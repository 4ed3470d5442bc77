/*
 * Supplies a fixed, in-memory set of six driver detail responses in place of a real server query,
 * then returns them ordered by severity. Five entries describe hardware drivers by lists of
 * hardware IDs stored under a single OS label. One entry describes a software driver through a
 * registry value path. Several entries share hardware IDs and three share a name, so callers that
 * deduplicate or pick the highest version see overlapping candidates. The query argument is never
 * read, and the firmware lookup always returns null.
 */
using System.Collections.Generic;
using System.Linq;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.ServerCommunication;

namespace DriverCommand.Core.Models
{
	public class FakeServerRepackDriversModel : IServerRepackDrivers
	{
		/// <summary>
		/// Every call builds new response objects, so a caller may change the returned list without
		/// affecting later calls.
		/// </summary>
		public IList<DriverDetailResponse> GetServerDriverList(AllTypesQuery allTypesQuery)
		{
			var responses = new List<DriverDetailResponse>();
			var temp = new DriverDetailResponse();
			var hwids = new[]
			{
				 "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0294",
				 "INTELAUDIO\\FUNC_01&VEN_10EC&DEV_0668",
				 "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0274",
				 "USB\\ROOT_HUB30",
			};

			var temp_winid = new List<string>() { };
			temp_winid.AddRange(hwids);

			// The key has the form GetMachineInfo(MachineInfoType.Os) produces on 64-bit Windows
			// 10, which is the key the hardware filter looks up, so on any other OS label that
			// filter skips these entries.
			temp.Hw_id.Add("Windows 10 (64-bit)", temp_winid);
			temp.Name_eng = "hardwareTest USB";

			temp.Severity = DriverSeverity.HIGH;
			temp.Link = "https://dl.example/images/sccm/Audio_DTS_CC_Realtek_Z_V10000.0.9257.1_25318_ef828e0c.zip";
			temp.Id = 1;
			temp.Size = 102400000;

			var softwareResponse = new DriverDetailResponse();
			softwareResponse.Name_eng = "softwareTest";
			softwareResponse.Severity = DriverSeverity.MEDIUM;
			softwareResponse.Link = "https://dl.example/images/sccm/Audio_DTS_CC_Realtek_Z_V20000.0.9257.1_25318_ef828e0c.zip";
			// This entry sets no hardware IDs, only a registry path whose last segment is the
			// value name, as RegisterHelper.GetValueFromReg splits it.
			softwareResponse.Reg_key = "SOFTWARE\\BRIVERIA\\BRIVERIABatteryHealthCharging\\DisplayVersion";
			softwareResponse.Id = 2;
			softwareResponse.Size = 102400000;

			var epsonResponse = new DriverDetailResponse();
			var hwids2 = new[]
			{
				 "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0274",
				 "Root\\EpsonIddDriver"
			};

			var temp_winid2 = new List<string>() { };
			temp_winid2.AddRange(hwids2);

			epsonResponse.Hw_id.Add("Windows 10 (64-bit)", temp_winid2);
			epsonResponse.Name_eng = "hardwareTest EPSON";

			epsonResponse.Severity = DriverSeverity.LOW;
			epsonResponse.Link = "https://dl.example/images/sccm/Audio_DTS_CC_Realtek_Z_V60000.0.9257.1_25318_ef828e0c.zip";
			epsonResponse.Id = 3;
			epsonResponse.Size = 102400000;

			// Same hardware IDs and name as the previous entry; only id, link and severity differ.
			var secondEpsonResponse = new DriverDetailResponse();
			var hwids4 = new[]
			{
				 "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0274",
				 "Root\\EpsonIddDriver"
			};

			var temp_winid4 = new List<string>() { };
			temp_winid4.AddRange(hwids4);

			secondEpsonResponse.Hw_id.Add("Windows 10 (64-bit)", temp_winid4);
			secondEpsonResponse.Name_eng = "hardwareTest EPSON";

			secondEpsonResponse.Severity = DriverSeverity.LOW;
			secondEpsonResponse.Link = "https://dl.example/drivers/sccm/Bluetooth_CC_Realtek_Z_V7000.9.1038.3002_24045_e300bccc.zip";
			secondEpsonResponse.Id = 4;
			secondEpsonResponse.Size = 102400000;

			var thirdEpsonResponse = new DriverDetailResponse();
			var hwids5 = new[]
			{
				 "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0275",
				 "Root\\EpsonIddDriver"
			};

			var temp_winid5 = new List<string>() { };
			temp_winid5.AddRange(hwids5);

			thirdEpsonResponse.Hw_id.Add("Windows 10 (64-bit)", temp_winid5);
			thirdEpsonResponse.Name_eng = "hardwareTest EPSON";

			thirdEpsonResponse.Severity = DriverSeverity.LOW;
			thirdEpsonResponse.Link = "https://dl.example/drivers/sccm/Bluetooth_CC_Realtek_Z_V8000.9.1038.3002_24045_e300bccc.zip";
			thirdEpsonResponse.Id = 5;
			thirdEpsonResponse.Size = 102400000;

			var fourthEpsonResponse = new DriverDetailResponse();
			var hwids6 = new[]
			{
				 "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0276",
				 "Root\\EpsonIddDriver"
			};

			var temp_winid6 = new List<string>() { };
			temp_winid6.AddRange(hwids6);

			fourthEpsonResponse.Hw_id.Add("Windows 10 (64-bit)", temp_winid6);
			fourthEpsonResponse.Name_eng = "hardwareTest EPSON";

			fourthEpsonResponse.Severity = DriverSeverity.MEDIUM;
			fourthEpsonResponse.Link = "https://dl.example/drivers/sccm/Bluetooth_CC_Realtek_Z_V9000.9.1038.3002_24045_e300bccc.zip";
			fourthEpsonResponse.Id = 6;
			fourthEpsonResponse.Size = 102400000;

			responses.Add(temp);
			responses.Add(softwareResponse);
			responses.Add(epsonResponse);
			responses.Add(secondEpsonResponse);
			responses.Add(thirdEpsonResponse);
			responses.Add(fourthEpsonResponse);

			// OrderBy sorts ascending by the enum's underlying value and is stable, so entries of
			// equal severity keep the order they were added in.
			responses = responses.OrderBy(x => x.Severity).ToList();

			return responses;
		}

		/// <summary>
		/// Returns null for any query, so callers must handle a missing firmware response.
		/// </summary>
		public DriverDetailResponse GetServerFirmwareList(AllTypesQuery allTypesQuery)
		{
			return null;
		}
	}
}
