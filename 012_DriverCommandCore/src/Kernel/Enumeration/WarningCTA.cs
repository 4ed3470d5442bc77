namespace DriverCommand.Core.Kernel.Enumeration
{
    public enum WarningCTA
    {
        /// <summary>
        /// AllRight is 0, so an unset warning reads as no warning.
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
        InvalidFirmwareFormat = 13
    }
}
