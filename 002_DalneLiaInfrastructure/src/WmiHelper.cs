/*
 * Reads Win32_ComputerSystem, Win32_BIOS and Win32_PnPSignedDriver through System.Management, and
 * starts WQL event watchers for UsbManager. It parallels the CIM reads in MmiHelper but has no
 * retry or exception handling, so WMI errors reach the caller.
 */
using DalneLia.Infrastructure;
using NLog;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.ExceptionServices;

namespace DalneLia.Infrastructure
{
    public static class WmiHelper {

        public static bool CheckWmiComputerSystemField(string field, string key) {
            var isMatch = false;
            var managementClass = new ManagementClass("Win32_ComputerSystem");

            foreach (var manage in managementClass.GetInstances())
            {
                // Substring match on the property's string form; a null property value throws
                // NullReferenceException.
                if (((ManagementObject)manage)[field].ToString().Contains(key))
                {
                    isMatch = true;
                    break;
                }
            }

            return isMatch;
        }

        public static IEnumerable<string> GetDeviceModelNames(string field)
        {
            // Only the first instance is read. If none exists, item is null and the indexing below
            // throws.
            var item = (new ManagementClass("Win32_ComputerSystem").GetInstances().OfType<ManagementObject>()).FirstOrDefault();
            var stringlist = new List<string>();

            // Array-valued properties are flattened into one entry per element; any other value
            // becomes a single string.
            if (item[field] is string[] strings) {
                foreach (var str in strings) {
                    stringlist.Add(str);
                }
            } else {
                stringlist.Add(item[field].ToString());
            }

            return stringlist;
        }


        public static IEnumerable<string> GetBiosInformation(string field)
        {
            var objClass = new ManagementClass("Win32_BIOS");
            var item = (objClass.GetInstances().OfType<ManagementObject>()).FirstOrDefault();
            var stringlist = new List<string>();

            // Same first-instance rule and array flattening as the model lookup, applied to
            // Win32_BIOS.
            if (item[field] is string[] strings)
            {
                foreach (var str in strings)
                {
                    stringlist.Add(str);
                }
            }
            else
            {
                stringlist.Add(item[field].ToString());
            }

            return stringlist;
        }

        public static List<DriverInformation> GetDriverInfs()
        {
            var driverliset = new List<DriverInformation>();
            var Query = "SELECT DeviceName, DriverVersion FROM Win32_PnPSignedDriver WHERE DeviceName<>null AND DriverVersion<>null";
            var moc = new ManagementObjectSearcher(Query).Get();

            foreach (var item in moc)
            {
                // The "as string" casts give null for non-string values, and that null then goes
                // into DriverInformation.
                var deviceName = item["DeviceName"] as string;
                var driverVer = item["DriverVersion"] as string;
                var tempDriverInfo = new DriverInformation(deviceName, driverVer);

                // Deduplicates by name and version through DriverInformation.Equals.
                if (!driverliset.Contains(tempDriverInfo))
                {
                    driverliset.Add(tempDriverInfo);
                }
            }
            return driverliset;
        }

        internal static void SubscribeWqlEvent(string wqlQuery, EventArrivedEventHandler eventArrived) {
            var query = GetWqlEventQuery(wqlQuery);
            // Each call creates its own watcher, attaches the handler and starts it; events begin
            // arriving once Start runs.
            var watcher = new ManagementEventWatcher();
            watcher.EventArrived += new EventArrivedEventHandler(eventArrived);
            watcher.Query = query;
            watcher.Start();
        }

        private static WqlEventQuery GetWqlEventQuery(string query) {
            return new WqlEventQuery(query);
        }
    }
}
