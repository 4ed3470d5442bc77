/*
 * Lists disk drives through WMI and turns those whose interface type is in a supported list into
 * UsbData entries. There are two modes: one entry per drive letter, or one entry per disk with its
 * volumes joined. Both listing methods walk from Win32_DiskDrive to the related
 * Win32_DiskPartition objects and then to each partition's Win32_LogicalDisk objects. They read
 * properties through an extension that throws when a property is missing. The constructor
 * subscribes to WMI volume and removal events, and each event rebuilds the chosen list and hands
 * it to DeviceChanged subscribers.
 */
namespace DalneLia.Infrastructure {
    using DalneLia.CCSystem.Extensions;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Management;

    public static class ManagementBaseObjectExtension
    {
        /// <summary>
        /// Reads the property named by the enum member's name; a null property throws
        /// ArgumentException, which the listing methods catch to skip the whole drive.
        /// </summary>
        public static string GetDiskDriveValue(this ManagementBaseObject obj, Win32DiskDriveKey key)
        {
            if (obj[key.ToString()] == null)
            {
                throw new ArgumentException($"WmiObject Access Error => ({key.ToString()}) ,{obj.ToString()}");
            }
            else
            {
                return obj[key.ToString()].ToString();
            }
        }

        public static ManagementObjectCollection WmiGetRelate(this ManagementObject obj, WmiQueryPath key)
        {
            // Follows WMI associations to the related objects of the class named by the enum
            // member.
            return obj.GetRelated(key.ToString());
        }
    }

    public class UsbData {
        public UsbData(uint realIndex, string name, ulong size, string partition, string interfaceType) {
            RealIndex = realIndex;
            Label = name;
            // Size arrives in bytes and is stored in gigabytes, rounded to one decimal place.
            DeviceSize = Math.Round(((double)size).BytesToGigabytes(),1);
            LogicPartitionLabel = partition;
            InterfaceType = interfaceType;
        }

        public string LogicPartitionLabel { get; }
        public uint RealIndex { get; }
        public double DeviceSize { get; }
        public string Label { get; }
        public string InterfaceType { get; }

        public override string ToString() {
            return $"USB device name: {Label}, Logic disk name: {LogicPartitionLabel}, Interface type: {InterfaceType}";
        }
    }

    public class UsbManager : IUsbManager
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private List<DiskInterfaceType> _supported = new List<DiskInterfaceType>();
        public event Action<IList<UsbData>> DeviceChanged;
        /// <summary>
        /// Bytes per gigabyte, 1024 cubed or 1073741824; only GetSingleDeviceList uses it, for
        /// per-volume sizes.
        /// </summary>
        private static readonly double _byteToGiga = 1024.0 * 1024.0 * 1024.0;

        /// <summary>
        /// Subscribing here means events can arrive before anyone attaches to DeviceChanged; the
        /// null-conditional invoke then only does the rescan.
        /// </summary>
        public UsbManager(List<DiskInterfaceType> supportedInterface, bool isSingle = false) {
            _supported = supportedInterface;
            SubscribeUsbAddAndRemoveEvents(isSingle);
        }

        /// <summary>
        /// Produces one UsbData per logical disk, so a drive with two lettered partitions yields
        /// two entries that share index, model and size, and a drive with no lettered partition
        /// yields none.
        /// </summary>
        public IList<UsbData> GetDeviceList() {
            var deviceList = new List<UsbData>();
            var managementClass = new ManagementClass("Win32_Diskdrive");
            foreach (ManagementObject result in managementClass.GetInstances())
            {
                try
                {
                    var interfaceType = result.GetDiskDriveValue(Win32DiskDriveKey.InterfaceType);

                    if (CheckDeviceType(interfaceType)) {
                        var modelName = result.GetDiskDriveValue(Win32DiskDriveKey.Model); //USB device name
                        var deviceSize = result.GetDiskDriveValue(Win32DiskDriveKey.Size); // USB disk size

                        _logger.Info("Start to list all USB device.");
                        foreach (ManagementObject childResult in result.WmiGetRelate(WmiQueryPath.Win32_DiskPartition)) //32_diskpartition
                        {
                            var disk = childResult.GetDiskDriveValue(Win32DiskDriveKey.DeviceID); // Corresponding to the real number of diskIndex
                            var usbData = UsbDiskInfoSplit(disk); //Split a string containing digits from the UsbData string
                            foreach (var subResult in childResult.WmiGetRelate(WmiQueryPath.Win32_LogicalDisk))   //Win32_LogicalDisk
                            {
                                var volume = subResult.GetDiskDriveValue(Win32DiskDriveKey.Name);
                                // usbData[0] is the disk index taken from the partition DeviceID,
                                // and the size passed is the whole drive's size, not the volume's.
                                UsbData usbPartitionData = new UsbData(Convert.ToUInt32(usbData[0]), modelName, Convert.ToUInt64(deviceSize), volume, interfaceType);
                                _logger.Trace($"Detect USB {usbPartitionData}");

                                // Entries are added as they are built, so if a later read on the
                                // same drive throws, the entries already added for that drive stay
                                // in the list.
                                deviceList.Add(usbPartitionData);
                            }
                        }
                    }
                }
                catch (Exception) {
                    //Suppress this exception.
                    continue;
                }
            }

            return deviceList;
        }

        /// <summary>
        /// Produces one UsbData per disk index, with LogicPartitionLabel holding every volume of
        /// that disk joined by plus signs, for example (E: 7.5 GB FAT32) + (F: 2 GB NTFS).
        /// </summary>
        public IList<UsbData> GetSingleDeviceList() {

            var deviceList = new List<UsbData>();
            var managementClass = new ManagementClass("Win32_Diskdrive");
            foreach (ManagementObject result in managementClass.GetInstances()) {
                try {
                    var interfaceType = result.GetDiskDriveValue(Win32DiskDriveKey.InterfaceType);

                    if (CheckDeviceType(interfaceType)) {
                        var modelName = result.GetDiskDriveValue(Win32DiskDriveKey.Model); //USB device name
                        var deviceSize = result.GetDiskDriveValue(Win32DiskDriveKey.Size); // USB disk size

                        _logger.Info("Start to list all USB device.");
                        Dictionary<string, string> LogicalDiskDic = new Dictionary<string, string>();
                        foreach (ManagementObject childResult in result.WmiGetRelate(WmiQueryPath.Win32_DiskPartition)) //32_diskpartition
                        {
                            var disk = childResult.GetDiskDriveValue(Win32DiskDriveKey.DeviceID); // Corresponding to the real number of diskIndex
                            var usbData = UsbDiskInfoSplit(disk); //Split a string containing digits from the UsbData string
                            
                            foreach (var subResult in childResult.WmiGetRelate(WmiQueryPath.Win32_LogicalDisk))   //Win32_LogicalDisk
                            {
                                _logger.Info("Win32_LogicalDisk exists.");
                                var volume = subResult.GetDiskDriveValue(Win32DiskDriveKey.Name);
                                var logicalFile = subResult.GetDiskDriveValue(Win32DiskDriveKey.FileSystem);
                                var size = subResult.GetDiskDriveValue(Win32DiskDriveKey.Size);

                                if (!LogicalDiskDic.ContainsKey(usbData[0]))
                                {
                                    // The volume size is bytes divided by 1073741824 and rounded
                                    // to two places, so 8053063680 bytes becomes 7.5 and the text
                                    // reads (E: 7.5 GB FAT32).
                                    LogicalDiskDic.Add(usbData[0], "(" + volume + " " + (Math.Round(Convert.ToUInt64(size) / _byteToGiga, 2)).ToString() + " GB" + " " + logicalFile + ")");
                                }
                                else
                                {
                                    LogicalDiskDic[usbData[0]] = LogicalDiskDic[usbData[0]] + " + " + "(" + volume + " " + (Math.Round(Convert.ToUInt64(size) / _byteToGiga, 2)).ToString() + " GB" + " " + logicalFile + ")";
                                }
                              
                            }
                        }
                        // Entries are added only after all partitions have been read, so an
                        // exception anywhere on a drive drops that whole drive and logs the error.
                        foreach (var item in LogicalDiskDic)
                        {
                            UsbData usbData = new UsbData(Convert.ToUInt32(item.Key), modelName, Convert.ToUInt64(deviceSize), item.Value, interfaceType);
                            deviceList.Add(usbData);
                        }
                    }
                }
                catch (Exception e) {
                    _logger.Error("Get UsbData Error: " + e);
                    continue;
                }
            }

            return deviceList;
        }


        private string[] UsbDiskInfoSplit(string s) {
            // Strips the words, hash signs and spaces from a partition DeviceID and splits on the
            // comma, so Disk #1, Partition #0 becomes [1, 0]; element 0 is the disk index.
            return s.Replace("Disk", "").Replace("Partition", "").Replace("#", "").Replace(" ", "").Split(',');
        }

        private bool CheckDeviceType(string interfaceType) {
            // Text that does not parse as a DiskInterfaceType is treated as unsupported.
            if (Enum.TryParse<DiskInterfaceType>(interfaceType, out DiskInterfaceType driveType)) {
                return _supported.Contains(driveType);
            }

            return false;
        }

        private void SubscribeUsbAddAndRemoveEvents(bool isSingle) {

            EventArrivedEventHandler eventHandler;

            // The flag picks which listing method every handler runs, so subscribers receive
            // either per-volume or per-disk lists.
            if (isSingle)
            {
                eventHandler = new EventArrivedEventHandler(delegate (object sender, EventArrivedEventArgs e) {
                    DeviceChanged?.Invoke(GetSingleDeviceList());
                });
            }
            else
            {
                eventHandler = new EventArrivedEventHandler(delegate (object sender, EventArrivedEventArgs e) {
                    DeviceChanged?.Invoke(GetDeviceList());
                });
            }

            //Monitor universal disk plugging
            WmiHelper.SubscribeWqlEvent("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = 2", eventHandler);
            //Monitor non-universal disk hot plugging
            WmiHelper.SubscribeWqlEvent("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'", eventHandler);
            // All three queries share one handler, so an event of any kind triggers a full rescan
            // and a DeviceChanged call with the complete current list; WITHIN 2 makes WMI poll for
            // the deletion events every two seconds.
            WmiHelper.SubscribeWqlEvent("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_SCSIController'", eventHandler);
        }
    }
}
