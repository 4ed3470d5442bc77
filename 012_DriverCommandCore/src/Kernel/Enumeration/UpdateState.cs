namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum UpdateState
    {
        /// <summary>
        /// Numeric order follows the flow from Idle through download and install to an end state.
        /// </summary>
        Idle = 0,
        ReadyToDownload = 1,
        Downloading = 2,
        ReadyToInstall = 3,
        Installing = 4,
        Finished = 5,
        Unfinished = 6,
        Failed = 7
    }
}
