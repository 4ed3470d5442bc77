/*
 * Names the warning shown to the user after a check or update, covering network, server, service,
 * disk, certificate, device support and restart cases.
 */
namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum WarningCTA
    {
        /// <summary>
        /// AllRight is zero, so an unset warning means no problem.
        /// </summary>
        AllRight = 0,
        NoInternet = 1,
        InvalidServer = 2,
        InvalidLocalService = 3,
        NotFinished = 4,
        NoMatchedDrivers = 5,
        UpdateError = 6,
        InsufficientDriveSpaceBeforeDownload = 7,
        InvalidDatabase = 8,
        RemoteCertificateInvalid = 9,
        RemoteCertificateInvalidBecauseTime = 10,
        NeedToRestart = 11,
        NotSupportedWin10 = 12,
        InvalidFirmwareFormat = 13,
        LOCATION_RESTRICT = 14,
        DeviceModelUnsupported = 15,
        ResolveServerAddressFail = 16,
        ConnectSelfServerTimeout = 17,
        /// <summary>
        /// Values 18 to 24 share the Warning_ prefix and name a next step for the user, such as
        /// retrying a download, mount or install.
        /// </summary>
        Warning_CheckInternetState = 18,
        Warning_CheckServerState = 19,
        Warning_RetryDownload = 20,
        Warning_CheckWindowsBITSService = 21,
        Warning_RetryMount = 22,
        Warning_RetryInstall = 23,
        Warning_InvalidSeverConnection = 24,
        EthernetCheck = 25,
        NetWorkValidation = 26,
        CloseSoftwareAndRelease = 27,
        CloseSoftwareAndRelease_MultiTasker = 28,
        StoreError = 29,
        /// <summary>
        /// UpToDate and ManualUpdateAvailable are not faults but share this enum with the errors.
        /// </summary>
        UpToDate = 30,
        UnableToUpdateDriver = 31,
        ServerInterrupt = 32,
        ManualUpdateAvailable = 33
    }
}
