using System;
using System.Linq;
using DalneLia.CCSystem.Extensions;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.UI.LocalizationStrings;
using Microsoft.UI.Xaml.Data;

namespace DriverCommand.UI.Converters
{
    /// <summary>
    /// Texts shown for a device's update state; the error descriptions are the ones the FAQ page
    /// lists for each code.
    /// </summary>
    public class DeviceStatusToViewConverter : IValueConverter
    {
        public static string GetDisplayStringFromUpdateErrorCode(UpdateErrorCode errorCode)
        {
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

        /// <summary>
        /// A DeviceStatus gives the text named by the parameter (Title, Content, Cta,
        /// ErrorDescriptionTitle, ErrorDescription, GraphicWarning); an error code its description,
        /// none for NoError; no status yet the loading title; any other value its own text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return value switch
            {
                DeviceStatus status => GetDisplayStringFromStatus(status, parameter as string),
                UpdateErrorCode errorCode => errorCode == UpdateErrorCode.NoError ? string.Empty : GetDisplayStringFromUpdateErrorCode(errorCode),
                null => parameter as string == "Title" ? Resources.Loading : string.Empty,
                _ => value.ToString()
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The warning decides first, as in CallToActionFactory; with no warning the update CTA does.
        /// </summary>
        private static string GetDisplayStringFromStatus(DeviceStatus status, string part)
        {
            var errors = status.HappenedErrors;
            var (title, content, cta) = status.Warning switch
            {
                WarningCTA.NoInternet => (Resources.CtaNotConnectToInternet, Resources.CtaPleaseConnectAndTryAgain, Resources.Retry),
                WarningCTA.InvalidServer or WarningCTA.ResolveServerAddressFail or WarningCTA.ConnectSelfServerTimeout =>
                    (Resources.CtaServerCantBeReached, Resources.CtaServerIsntResponding, Resources.Retry),
                WarningCTA.NeedToRestart => (Resources.CtaRestartToApplyTitle, Resources.CtaRestartToApplyHint, Resources.CtaRestartButton),
                WarningCTA.UpdateError => (Resources.ErrorOccurred,
                    Resources.ErrorCode + ": " + string.Join(", ", errors.Select(errorCode => errorCode.EnumToHexString(8))), Resources.Retry),
                WarningCTA.InvalidDatabase => (Resources.ErrorOccurred, Resources.DatabaseError, string.Empty),
                WarningCTA.InvalidLocalService => (Resources.ErrorOccurred, Resources.WithoutService, string.Empty),
                WarningCTA.InsufficientDriveSpaceBeforeDownload => (Resources.ErrorOccurred, Resources.SpaceIsNotEnough, string.Empty),
                WarningCTA.DeviceModelUnsupported => (Resources.ErrorOccurred, Resources.ErrorContentNotSupportedModel, string.Empty),
                WarningCTA.InvalidFirmwareFormat => (Resources.ErrorOccurred, Resources.UnexpectedError, string.Empty),
                _ => status.UpdateCTA switch
                {
                    DeviceCTA.UpToDate => (Resources.CtaIsUpToDate, Resources.CtaKeepUpToDate, Resources.CtaCheckUpdate),
                    DeviceCTA.AutoUpdate => (Resources.CtaYouHaveNewUpdates, Resources.CtaContentAutoUpdate, Resources.UpdateNow),
                    DeviceCTA.NotifyOnly or DeviceCTA.UpdateAvailable => (Resources.CtaYouHaveNewUpdates, Resources.CtaContentManualUpdate, Resources.UpdateNow),
                    _ => (Resources.Loading, string.Empty, string.Empty)
                }
            };
            var hasErrors = status.Warning == WarningCTA.UpdateError;

            return part switch
            {
                "Title" => title,
                "Content" => content,
                "Cta" => cta,
                "ErrorDescriptionTitle" => hasErrors ? Resources.ErrorDescription : string.Empty,
                "ErrorDescription" => !hasErrors ? string.Empty :
                    errors.Count > 1 ? Resources.MultipleErrorTitle : GetDisplayStringFromUpdateErrorCode(errors[0]),
                "GraphicWarning" => status.IsUpdatingGraphicsDriver ? Resources.GraphicDriverUpdateWarningContent : string.Empty,
                _ => string.Empty
            };
        }
    }
}
