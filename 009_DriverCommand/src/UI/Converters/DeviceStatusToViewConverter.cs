/*
 * Turns an update error code into the localized message that a device shows when its update fails,
 * through one static lookup.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.UI.LocalizationStrings;

namespace DriverCommand.UI.Converters
{
    /// <summary>
    /// Texts shown for a device's update state; the error descriptions are the ones the FAQ page
    /// lists for each code.
    /// </summary>
    public class DeviceStatusToViewConverter
    {
        public static string GetDisplayStringFromUpdateErrorCode(UpdateErrorCode errorCode)
        {
            // Each listed code has its own resource text; for example, ConnectionTimeOut gives
            // Resources.ConnectionTimeout. Any other value, including a number cast to the enum
            // that names no member, gets the generic unexpected-error text. The method is static,
            // so callers need no instance of the class.
            return errorCode switch
            {
                UpdateErrorCode.UnableToConnectToTheInternet => Resources.UnableToConnectInternet,
                UpdateErrorCode.ConnectionTimeOut => Resources.ConnectionTimeout,
                UpdateErrorCode.DownloadedDataCorrupted => Resources.DataIsCorrupted,
                UpdateErrorCode.InsufficientHardDriveSpace => Resources.SpaceIsNotEnough,
                UpdateErrorCode.UnableToUpdateDriver => Resources.UnableToUpdateDriver,
                UpdateErrorCode.CannotFindFileSpecified => Resources.CannotFindFileSpecified,
                UpdateErrorCode.RemoteCertificateInvalid => Resources.RemoteCertificateInvalid,
                UpdateErrorCode.RemoteCertificateInvalidBecauseTime => Resources.RemoteCertificateInvalidBecauseTime,
                UpdateErrorCode.DeviceNotSupported => Resources.ErrorContentNotSupportedModel,
                UpdateErrorCode.CannotFindService => Resources.WithoutService,
                UpdateErrorCode.DatabaseError => Resources.DatabaseError,
                UpdateErrorCode.NotSupportedWin10 => Resources.CtaNotSupportWin10Hint,
                _ => Resources.UnexpectedError
            };
        }
    }
}
