namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    ///     Driver detection mechanism
    /// </summary>
    public enum MechanismCategory
    {
        /// <summary>
        /// The lowercase names match the detection field names used in the package data.
        /// </summary>
        reg_key = 0,
        hw_id = 1,
        inf = 2,
        BIOS = 3
    }
}
