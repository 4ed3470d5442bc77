namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    ///     0 (default) : "Idle"
    ///     1 ：`removing`
    ///     2 ：`finished`
    /// </summary>
    public enum FixState
    {
        /// <summary>
        /// The summary lists three states, but the enum also has Failed = 3.
        /// </summary>
        Idle = 0,
        Removing = 1,
        Finished = 2,
        Failed = 3,
        Pending = 4
    }
}
