namespace DriverCommand.Core.Kernel.Enumeration
{
    /// <summary>
    /// Key type passed to MachineKeyHelper as an int. The helper numbers them 0 UserProgramData,
    /// 1 UserAppData, 2 ProgramData; the local database's container is the UserAppData one.
    /// </summary>
    public enum MachineKeyType
    {
        LocalDB = 1
    }
}
