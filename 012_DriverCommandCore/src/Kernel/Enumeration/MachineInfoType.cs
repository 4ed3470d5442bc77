namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    ///     An enumeration type which was defined to calss SystemRepository's getMachineInfo Method
    /// </summary>
    public enum MachineInfoType
    {
        /// <summary>
        /// These are implicit values starting at 0, so the order is significant.
        /// </summary>
        ProjectName,
        ModelName,
        BIOSVersion,
        HardwareNumber,
        OsVersion,
        Os,
        Icon,
        BIOSRelease
    }
}
