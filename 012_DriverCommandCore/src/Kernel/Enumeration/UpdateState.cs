/*
 * Lists the stages an update item passes through, from idle to finished or failed.
 */
namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum UpdateState
    {
        /// <summary>
        /// Numeric order is not stage order, such as DownloadBegin 18 against Downloading 2, so
        /// compare states by name rather than with &lt; or &gt;.
        /// </summary>
        Idle = 0,
        ReadyToDownload = 1,
        Downloading = 2,
        ReadyToInstall = 3,
        Installing = 4,
        Finished = 5,
        Unfinished = 6,
        Failed = 7,
        Updating = 8,
        Waiting = 9,
        Paused = 10,
        NoVersion = 11,
        Unavailable = 12,
        Unsupported = 13,
        Update_failed_restart_path_exist = 14,
        Queueing = 15,
        UpdatablePackage = 16,
        CancellationRequest = 17,
        DownloadBegin = 18,
        UpdateEnd = 19
    }
}
