/*
 * Member names are used as text: DiskInterfaceType is parsed from WMI InterfaceType, and the
 * others become WMI property or class names, so renaming breaks queries.
 */
namespace DalneLia.Infrastructure
{
    public enum DiskInterfaceType
    {
        USB = 0,
        SCSI = 1
    }

    public enum Win32DiskDriveKey
    {
        InterfaceType = 0,
        DeviceID,
        Size,
        Model,
        Name,
        FileSystem
    }

    public enum WmiQueryPath
    {
        Win32_DiskPartition,
        Win32_LogicalDisk
    }
}
