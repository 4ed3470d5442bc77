namespace IxmeNix.Kernel
{
    /// <summary>
    /// Outcome of one update task, reported with UpdateDone/UpdateError and stored by name as the
    /// product's last update result.
    /// </summary>
    public enum UpdateResult
    {
        Success,
        SoftwareUpdated,
        UnknownResult,
        Error,
        UnExpectError,
        UpdateFailed,
        InstallDependeceFailed,
        NoNetwork,
        HttpError,
        WebOperationTimeout,
        WebOtherProblem,
        NoSpace
    }
}
