/*
 * Supplies localized strings straight from XAML markup: a page sets Key to one of the KeyEnum
 * members and gets back the string stored under that member's name, optionally run through a value
 * converter. One ResourceLoader, built once by the static constructor, serves every instance.
 * Lookup is by name, so each KeyEnum member needs a resource entry spelled the same way, and the
 * members' numeric order plays no part.
 */
using System;
using System.Text;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Data;
using Microsoft.Windows.ApplicationModel.Resources;

namespace DriverCommand.UI.LocalizationStrings
{
    /// <summary>
    /// Declares to the XAML parser that ProvideValue yields a string, so the extension can be used
    /// where a string property is expected.
    /// </summary>
    [MarkupExtensionReturnType(ReturnType = typeof(string))]
    public class ResourcesExtension : MarkupExtension
    {
        /// <summary>
        /// Static and shared by all instances; it is set once in the static constructor, which runs
        /// before any instance is used, and is never reassigned here.
        /// </summary>
        private static ResourceLoader _resourceLoader;

        static ResourcesExtension()
        {
            // MRT Core's loader of the "Resources" map in the app's resources.pri: the app is
            // unpackaged, and lookups do not depend on which window or thread the markup is parsed for.
            _resourceLoader = new ResourceLoader();
        }
        /// <summary>
        /// Each member name except __Undefined is passed to the resource loader verbatim, so
        /// renaming a member changes the resource it reads, and spellings here must match the
        /// resource names exactly.
        /// </summary>
        public enum KeyEnum
        {
            /// <summary>
            /// __Undefined is the first member and so has value 0, the default of Key; markup that
            /// never sets Key therefore resolves to an empty string rather than a lookup.
            /// </summary>
            __Undefined, SetupTitle, InstallContent, SetupNextButton,
            SetupCloseButton, UninstallContent, ToastFeedbackTitle, ToastFeedbackContent, ToastGoToFeedback,
            ToastInstalling, ToastRestartAndInstall, BriveriaDriverCommandNotification, ToastYouNAvailableItems,
            ToastRebootWillBeRequired, ToastPostponeUpdateNHrs, ToastUpdateNow, ToastRemindMeLater, PostponeUpdate,
            UpdateNow, ToastRemindMeInNHrs, ToastDownloadingTitle, ToastDownloadingContent,
            ToastIsNearlyUpToDateAndWillReboot, ToastDoYouWantToDeleteInstallFiles,
            DialogForceUpdateTitle, Update, Quit, DialogNewVesionAvailable, DialogUpdateLater,
            Downloading, DialogAppWillRestart, DialogCancelUpdates, Ok, Close,
            DialogAreYouSureToPauseUpdate, DialogPressOkToPauseWhenNoUpdatedDriver,
            DialogPauseUpdating, DialogContinueUpdating, DialogPressOkToPause, TrayIconToolTip,
            DialogIsNearlyUpToDate, DialogUpdatingIsGoingToFinish, DialogClearAndReboot, DialogRebootingOnly,
            ImportedInvalidITSettingTitle, ImportedInvalidITSettingContent, ImportedValidITSettingTitle, ImportedValidITSettingContent,
            SendNPSFailedTitle, SendNPSFailedContent, SendNPSFailedTooManyRequestsTitle, SendNPSFailedTooManyRequestsContent,
            CtaKeepUpToDate, CtaPleaseCheckLastestUpdates, CtaCheckUpdate, CtaNotConnectToInternet, CtaPleaseConnectAndTryAgain, Retry,
            CtaServerCantBeReached, CtaServerIsntResponding, CtaYouHaveNewUpdates, CtaContentManualUpdate, CtaIsUpToDate,
            CtaIsUnderRegularUpdate, CtaContentAutoUpdate, RemainingDownloadTime, ErrorOccurred, ErrorTitle, ErrorCode,
            ErrorDescription, MultipleErrorTitle, UnexpectedError, DataIsCorrupted, SpaceIsNotEnough, UnableToUpdateDriver, ErrorContentNotSupportedModel,
            Faq, Welcome, Feedback, MainPage, SystemInformation, HardwareInformation, ModelName, SerialNumber, BIOSVersion, LastUpdatedTime,
            DriverList, AvailableUpdates, Urgent, Recommend, ToastInstallingContent, UpdateAll, Category, DriverName, Severity, Version, Cancel,
            Pause, Optional, Loading, Installing, Waiting, Completed, Resume, UpdateHistory, Type, UpdateHistoryEmpty, Settings,
            AppVersion, ThirdPartyLicenses, LicenseFile, DownloadPath, CustomizedSettingsImport, Change, Import,
            Unfavorable, Favorable, LetUsKnowHowWeCanHelpYou, Submit, WithoutService, UnableToConnectInternet, ConnectionTimeout,
            Hour, RebootSelection, DialogReumeTitle, DialogReumeContent, OpenAppToUpdate, Repair, Uninstall, DialogResumeTitle,
            DialogResumeContent, DialogPressUpdateKeepToDate, DialogCannotLeaveHint, 
            FailureInstallHeader, FailureUninstallHeader, FailureRepairHeader, FailureDesription, FailureHyperlinkLogText,
            ConfirmCancelMessage,
            SuccessInstallHeader, ProgressHeader, ProgressLabel, OverallProgressPackageText, DialogContinueUpdateInBackground, CannotFindFileSpecified,
            CreateDesktopShortcut, Launch, TutorialTitle, SuccessRepairHeader, SuccessUninstallHeader, RuntimeNotInstallHint,
            RemoteCertificateInvalid, RemoteCertificateInvalidBecauseTime, Rebooting, TakeSomeTimeToReboot, DownloadingInBackground, Hours,
            RemoteCertificateInvalidContent, RemoteCertificateInvalidBecauseTimeContent, GraphicDriverUpdateWarningTitle, GraphicDriverUpdateWarningContent,
            BlockShutdownReason, ConfigType, UpdateFrequency, UpdateBehavior, UpdateDriver, UpdateSeverity, UpdateCategory, ConfigEdit, CustomizedSettings,
            SettingMethod, ImportConfig, CustomSetting, UpdateSettings, Behavior, UpdateFilters, ResetToDefault, DatabaseError, AppSupportBRIVERIAProduct,
            SelectADay, SelectADate, Tutorial, Skip, ImportYourConfigFile, GoToSettings, FeedbackForRatingButton,
            Comment, WindowsKB, Low, Normal, High, ExtraHigh, ManualUpdatesOnly, Weekly, Monthly, DownloadInstall, NotifyOnly, SelectAll,
            Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Apply, AvailableDateHint, DeviceStoppedHintText,
            CriticalUpdate, DefinitionUpdate, FeaturePack, SecurityUpdate, Tool, UpdateForWinKB, ServicingStackUpdates, Chipset, Graphics, USB,
            CardReader, Bluetooth, Audio, Camera, Networking, BiometricAuthemtication, PointingDevice, SoftwareAndUtility, AllowPause, UpdatedToLatestVersion, Name,
            KBNumber, Error, Back, Title, PauseTitle, PauseContent, DialogRebootAfterDriverInstalledTitle,
            DialogRebootAfterDriverInstalledContent, DialogRebootAfterDriverInstalledHint, DialogRestartNow, DialogRestartLater, KeepDownloadedDriverFiles,
            CtaRestartToApplyTitle, CtaRestartToApplyHint, CtaRestartButton, DialogUpdatePausedTitle, DialogUpdatePausedContent,
            DialogUpdatePausedTime, DialogConfirm, Succeeded, Failed, Status,
            ToastHour, ToastMinute, ToastSecond, ToastLeft, InstallingNetworkDriver, OptimizingNetworkDriver, NetworkDriverOptimizationComplete,
            Firmware, ReinstallandUpdate, SelectDrivers, ReinstallDriversHint, ReinstallingDrivers, CtaReinstallDriversHint, ReinstallationStatus,
            ReinstallDriversDialogHint, CtaNotSupportWin10Hint, Removing
        };

        /// <summary>
        /// Set from markup, for example Key=Weekly; the XAML parser converts the member name text
        /// to the enum value.
        /// </summary>
        public KeyEnum Key { get; set; }

        /// <summary>
        /// Optional; when null, ProvideValue returns the looked-up string unchanged.
        /// </summary>
        public IValueConverter Converter { get; set; }
        /// <summary>
        /// Passed untouched as the parameter argument of Converter.Convert, and ignored when
        /// Converter is null.
        /// </summary>
        public object ConverterParameter { get; set; }

        /// <summary>
        /// Called by the XAML parser when the markup is loaded, giving the value once rather than
        /// setting up a binding that updates. It first resolves the string, then hands it to
        /// Converter if one is set.
        /// </summary>
        protected override Object ProvideValue()
        {
            string result;
            // Skips the loader for the default key, so an unset Key yields an empty string instead
            // of a lookup of the name "__Undefined".
            if (Key == KeyEnum.__Undefined)
                result = "";
            else
                result = _resourceLoader.GetString(Key.ToString());

            // The converter receives the resolved string, not the Key enum, so it must accept a
            // string value.
            if (Converter != null)
            {
                // targetType is fixed to string and language is passed as null; whatever object
                // the converter returns becomes the markup value, so it need not be a string.
                return Converter.Convert(result, typeof(string), ConverterParameter, null);
            }

            return result;
        }
    }
}
