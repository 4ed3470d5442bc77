namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    ///     Refer from web:
    ///     https://blogs.technet.microsoft.com/waddocs/2016/11/08/optional-quality-update-vs-lp-cab-for-multilanguage-images/
    /// </summary>
    public enum DriverSeverity
    {
        /// <summary>
        /// There are no explicit values, so HIGH is 0. Reordering the members changes stored or
        /// serialized numbers.
        /// </summary>
        HIGH,
        MEDIUM,
        LOW
    }
}
