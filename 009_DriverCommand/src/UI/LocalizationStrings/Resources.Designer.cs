namespace DriverCommand.UI.LocalizationStrings {
    using System;
    
    
    public static class Resources {
        private static Microsoft.Windows.ApplicationModel.Resources.ResourceLoader _resourceLoader;

        static Resources() {
            // MRT Core reads the "Resources" map of the app's resources.pri, as an unpackaged app needs.
            _resourceLoader = new Microsoft.Windows.ApplicationModel.Resources.ResourceLoader();

        }

        public static string SetupTitle {
            get {
                return _resourceLoader.GetString("SetupTitle");
            }
        }

        public static string InstallContent {
            get {
                return _resourceLoader.GetString("InstallContent");
            }
        }

        public static string SetupNextButton {
            get {
                return _resourceLoader.GetString("SetupNextButton");
            }
        }

        public static string SetupCloseButton {
            get {
                return _resourceLoader.GetString("SetupCloseButton");
            }
        }

        public static string UninstallContent {
            get {
                return _resourceLoader.GetString("UninstallContent");
            }
        }

        public static string ToastFeedbackTitle {
            get {
                return _resourceLoader.GetString("ToastFeedbackTitle");
            }
        }

        public static string ToastFeedbackContent {
            get {
                return _resourceLoader.GetString("ToastFeedbackContent");
            }
        }

        public static string ToastGoToFeedback {
            get {
                return _resourceLoader.GetString("ToastGoToFeedback");
            }
        }

        public static string ToastInstalling {
            get {
                return _resourceLoader.GetString("ToastInstalling");
            }
        }

        public static string ToastRestartAndInstall {
            get {
                return _resourceLoader.GetString("ToastRestartAndInstall");
            }
        }

        public static string BriveriaDriverCommandNotification {
            get {
                return _resourceLoader.GetString("BriveriaDriverCommandNotification");
            }
        }

        public static string ToastYouNAvailableItems {
            get {
                return _resourceLoader.GetString("ToastYouNAvailableItems");
            }
        }

        public static string ToastRebootWillBeRequired {
            get {
                return _resourceLoader.GetString("ToastRebootWillBeRequired");
            }
        }

        public static string ToastPostponeUpdateNHrs {
            get {
                return _resourceLoader.GetString("ToastPostponeUpdateNHrs");
            }
        }

        public static string ToastUpdateNow {
            get {
                return _resourceLoader.GetString("ToastUpdateNow");
            }
        }

        public static string ToastRemindMeLater {
            get {
                return _resourceLoader.GetString("ToastRemindMeLater");
            }
        }

        public static string PostponeUpdate {
            get {
                return _resourceLoader.GetString("PostponeUpdate");
            }
        }

        public static string UpdateNow {
            get {
                return _resourceLoader.GetString("UpdateNow");
            }
        }

        public static string ToastRemindMeInNHrs {
            get {
                return _resourceLoader.GetString("ToastRemindMeInNHrs");
            }
        }

        public static string ToastDownloadingTitle {
            get {
                return _resourceLoader.GetString("ToastDownloadingTitle");
            }
        }

        public static string ToastDownloadingContent {
            get {
                return _resourceLoader.GetString("ToastDownloadingContent");
            }
        }

        public static string ToastIsNearlyUpToDateAndWillReboot {
            get {
                return _resourceLoader.GetString("ToastIsNearlyUpToDateAndWillReboot");
            }
        }

        public static string ToastDoYouWantToDeleteInstallFiles {
            get {
                return _resourceLoader.GetString("ToastDoYouWantToDeleteInstallFiles");
            }
        }

        public static string DialogForceUpdateTitle {
            get {
                return _resourceLoader.GetString("DialogForceUpdateTitle");
            }
        }

        public static string Update {
            get {
                return _resourceLoader.GetString("Update");
            }
        }

        public static string Quit {
            get {
                return _resourceLoader.GetString("Quit");
            }
        }

        public static string DialogNewVesionAvailable {
            get {
                return _resourceLoader.GetString("DialogNewVesionAvailable");
            }
        }

        public static string DialogUpdateLater {
            get {
                return _resourceLoader.GetString("DialogUpdateLater");
            }
        }

        public static string Downloading {
            get {
                return _resourceLoader.GetString("Downloading");
            }
        }

        public static string DialogAppWillRestart {
            get {
                return _resourceLoader.GetString("DialogAppWillRestart");
            }
        }

        public static string DialogCancelUpdates {
            get {
                return _resourceLoader.GetString("DialogCancelUpdates");
            }
        }

        public static string Ok {
            get {
                return _resourceLoader.GetString("Ok");
            }
        }

        public static string Close {
            get {
                return _resourceLoader.GetString("Close");
            }
        }

        public static string DialogAreYouSureToPauseUpdate {
            get {
                return _resourceLoader.GetString("DialogAreYouSureToPauseUpdate");
            }
        }

        public static string DialogPressOkToPauseWhenNoUpdatedDriver {
            get {
                return _resourceLoader.GetString("DialogPressOkToPauseWhenNoUpdatedDriver");
            }
        }

        public static string DialogPauseUpdating {
            get {
                return _resourceLoader.GetString("DialogPauseUpdating");
            }
        }

        public static string DialogContinueUpdating {
            get {
                return _resourceLoader.GetString("DialogContinueUpdating");
            }
        }

        public static string DialogPressOkToPause {
            get {
                return _resourceLoader.GetString("DialogPressOkToPause");
            }
        }

        public static string TrayIconToolTip {
            get {
                return _resourceLoader.GetString("TrayIconToolTip");
            }
        }

        public static string DialogIsNearlyUpToDate {
            get {
                return _resourceLoader.GetString("DialogIsNearlyUpToDate");
            }
        }

        public static string DialogUpdatingIsGoingToFinish {
            get {
                return _resourceLoader.GetString("DialogUpdatingIsGoingToFinish");
            }
        }

        public static string DialogClearAndReboot {
            get {
                return _resourceLoader.GetString("DialogClearAndReboot");
            }
        }

        public static string DialogRebootingOnly {
            get {
                return _resourceLoader.GetString("DialogRebootingOnly");
            }
        }

        public static string ImportedInvalidITSettingTitle {
            get {
                return _resourceLoader.GetString("ImportedInvalidITSettingTitle");
            }
        }

        public static string ImportedInvalidITSettingContent {
            get {
                return _resourceLoader.GetString("ImportedInvalidITSettingContent");
            }
        }

        public static string ImportedValidITSettingTitle {
            get {
                return _resourceLoader.GetString("ImportedValidITSettingTitle");
            }
        }

        public static string ImportedValidITSettingContent {
            get {
                return _resourceLoader.GetString("ImportedValidITSettingContent");
            }
        }

        public static string SendNPSFailedTitle {
            get {
                return _resourceLoader.GetString("SendNPSFailedTitle");
            }
        }

        public static string SendNPSFailedContent {
            get {
                return _resourceLoader.GetString("SendNPSFailedContent");
            }
        }

        public static string SendNPSFailedTooManyRequestsTitle {
            get {
                return _resourceLoader.GetString("SendNPSFailedTooManyRequestsTitle");
            }
        }

        public static string SendNPSFailedTooManyRequestsContent {
            get {
                return _resourceLoader.GetString("SendNPSFailedTooManyRequestsContent");
            }
        }

        public static string CtaKeepUpToDate {
            get {
                return _resourceLoader.GetString("CtaKeepUpToDate");
            }
        }

        public static string CtaPleaseCheckLastestUpdates {
            get {
                return _resourceLoader.GetString("CtaPleaseCheckLastestUpdates");
            }
        }

        public static string CtaCheckUpdate {
            get {
                return _resourceLoader.GetString("CtaCheckUpdate");
            }
        }

        public static string CtaNotConnectToInternet {
            get {
                return _resourceLoader.GetString("CtaNotConnectToInternet");
            }
        }

        public static string CtaPleaseConnectAndTryAgain {
            get {
                return _resourceLoader.GetString("CtaPleaseConnectAndTryAgain");
            }
        }

        public static string Retry {
            get {
                return _resourceLoader.GetString("Retry");
            }
        }

        public static string CtaServerCantBeReached {
            get {
                return _resourceLoader.GetString("CtaServerCantBeReached");
            }
        }

        public static string CtaServerIsntResponding {
            get {
                return _resourceLoader.GetString("CtaServerIsntResponding");
            }
        }

        public static string CtaYouHaveNewUpdates {
            get {
                return _resourceLoader.GetString("CtaYouHaveNewUpdates");
            }
        }

        public static string CtaContentManualUpdate {
            get {
                return _resourceLoader.GetString("CtaContentManualUpdate");
            }
        }

        public static string CtaIsUpToDate {
            get {
                return _resourceLoader.GetString("CtaIsUpToDate");
            }
        }

        public static string CtaIsUnderRegularUpdate {
            get {
                return _resourceLoader.GetString("CtaIsUnderRegularUpdate");
            }
        }

        public static string CtaContentAutoUpdate {
            get {
                return _resourceLoader.GetString("CtaContentAutoUpdate");
            }
        }

        public static string RemainingDownloadTime {
            get {
                return _resourceLoader.GetString("RemainingDownloadTime");
            }
        }

        public static string ErrorOccurred {
            get {
                return _resourceLoader.GetString("ErrorOccurred");
            }
        }

        public static string ErrorTitle {
            get {
                return _resourceLoader.GetString("ErrorTitle");
            }
        }

        public static string ErrorCode {
            get {
                return _resourceLoader.GetString("ErrorCode");
            }
        }

        public static string ErrorDescription {
            get {
                return _resourceLoader.GetString("ErrorDescription");
            }
        }

        public static string MultipleErrorTitle {
            get {
                return _resourceLoader.GetString("MultipleErrorTitle");
            }
        }

        public static string UnexpectedError {
            get {
                return _resourceLoader.GetString("UnexpectedError");
            }
        }

        public static string DataIsCorrupted {
            get {
                return _resourceLoader.GetString("DataIsCorrupted");
            }
        }

        public static string SpaceIsNotEnough {
            get {
                return _resourceLoader.GetString("SpaceIsNotEnough");
            }
        }

        public static string UnableToUpdateDriver {
            get {
                return _resourceLoader.GetString("UnableToUpdateDriver");
            }
        }

        public static string ErrorContentNotSupportedModel {
            get {
                return _resourceLoader.GetString("ErrorContentNotSupportedModel");
            }
        }

        public static string Faq {
            get {
                return _resourceLoader.GetString("Faq");
            }
        }

        public static string Welcome {
            get {
                return _resourceLoader.GetString("Welcome");
            }
        }

        public static string Feedback {
            get {
                return _resourceLoader.GetString("Feedback");
            }
        }

        public static string MainPage {
            get {
                return _resourceLoader.GetString("MainPage");
            }
        }

        public static string SystemInformation {
            get {
                return _resourceLoader.GetString("SystemInformation");
            }
        }

        public static string HardwareInformation {
            get {
                return _resourceLoader.GetString("HardwareInformation");
            }
        }

        public static string ModelName {
            get {
                return _resourceLoader.GetString("ModelName");
            }
        }

        public static string SerialNumber {
            get {
                return _resourceLoader.GetString("SerialNumber");
            }
        }

        public static string BIOSVersion {
            get {
                return _resourceLoader.GetString("BIOSVersion");
            }
        }

        public static string LastUpdatedTime {
            get {
                return _resourceLoader.GetString("LastUpdatedTime");
            }
        }

        public static string DriverList {
            get {
                return _resourceLoader.GetString("DriverList");
            }
        }

        public static string AvailableUpdates {
            get {
                return _resourceLoader.GetString("AvailableUpdates");
            }
        }

        public static string Urgent {
            get {
                return _resourceLoader.GetString("Urgent");
            }
        }

        public static string Recommend {
            get {
                return _resourceLoader.GetString("Recommend");
            }
        }

        public static string ToastInstallingContent {
            get {
                return _resourceLoader.GetString("ToastInstallingContent");
            }
        }

        public static string UpdateAll {
            get {
                return _resourceLoader.GetString("UpdateAll");
            }
        }

        public static string Category {
            get {
                return _resourceLoader.GetString("Category");
            }
        }

        public static string DriverName {
            get {
                return _resourceLoader.GetString("DriverName");
            }
        }

        public static string Severity {
            get {
                return _resourceLoader.GetString("Severity");
            }
        }

        public static string Version {
            get {
                return _resourceLoader.GetString("Version");
            }
        }

        public static string Cancel {
            get {
                return _resourceLoader.GetString("Cancel");
            }
        }

        public static string Pause {
            get {
                return _resourceLoader.GetString("Pause");
            }
        }

        public static string Optional {
            get {
                return _resourceLoader.GetString("Optional");
            }
        }

        public static string Loading {
            get {
                return _resourceLoader.GetString("Loading");
            }
        }

        public static string Installing {
            get {
                return _resourceLoader.GetString("Installing");
            }
        }

        public static string Waiting {
            get {
                return _resourceLoader.GetString("Waiting");
            }
        }

        public static string Completed {
            get {
                return _resourceLoader.GetString("Completed");
            }
        }

        public static string Resume {
            get {
                return _resourceLoader.GetString("Resume");
            }
        }

        public static string UpdateHistory {
            get {
                return _resourceLoader.GetString("UpdateHistory");
            }
        }

        public static string Type {
            get {
                return _resourceLoader.GetString("Type");
            }
        }

        public static string UpdateHistoryEmpty {
            get {
                return _resourceLoader.GetString("UpdateHistoryEmpty");
            }
        }

        public static string Settings {
            get {
                return _resourceLoader.GetString("Settings");
            }
        }

        public static string AppVersion {
            get {
                return _resourceLoader.GetString("AppVersion");
            }
        }

        public static string ThirdPartyLicenses {
            get {
                return _resourceLoader.GetString("ThirdPartyLicenses");
            }
        }

        public static string LicenseFile {
            get {
                return _resourceLoader.GetString("LicenseFile");
            }
        }

        public static string DownloadPath {
            get {
                return _resourceLoader.GetString("DownloadPath");
            }
        }

        public static string CustomizedSettingsImport {
            get {
                return _resourceLoader.GetString("CustomizedSettingsImport");
            }
        }

        public static string Change {
            get {
                return _resourceLoader.GetString("Change");
            }
        }

        public static string Import {
            get {
                return _resourceLoader.GetString("Import");
            }
        }

        public static string Unfavorable {
            get {
                return _resourceLoader.GetString("Unfavorable");
            }
        }

        public static string Favorable {
            get {
                return _resourceLoader.GetString("Favorable");
            }
        }

        public static string LetUsKnowHowWeCanHelpYou {
            get {
                return _resourceLoader.GetString("LetUsKnowHowWeCanHelpYou");
            }
        }

        public static string Submit {
            get {
                return _resourceLoader.GetString("Submit");
            }
        }

        public static string WithoutService {
            get {
                return _resourceLoader.GetString("WithoutService");
            }
        }

        public static string UnableToConnectInternet {
            get {
                return _resourceLoader.GetString("UnableToConnectInternet");
            }
        }

        public static string ConnectionTimeout {
            get {
                return _resourceLoader.GetString("ConnectionTimeout");
            }
        }

        public static string Hour {
            get {
                return _resourceLoader.GetString("Hour");
            }
        }

        public static string RebootSelection {
            get {
                return _resourceLoader.GetString("RebootSelection");
            }
        }

        public static string DialogReumeTitle {
            get {
                return _resourceLoader.GetString("DialogReumeTitle");
            }
        }

        public static string DialogReumeContent {
            get {
                return _resourceLoader.GetString("DialogReumeContent");
            }
        }

        public static string OpenAppToUpdate {
            get {
                return _resourceLoader.GetString("OpenAppToUpdate");
            }
        }

        public static string Repair {
            get {
                return _resourceLoader.GetString("Repair");
            }
        }

        public static string Uninstall {
            get {
                return _resourceLoader.GetString("Uninstall");
            }
        }

        public static string DialogResumeTitle {
            get {
                return _resourceLoader.GetString("DialogResumeTitle");
            }
        }

        public static string DialogResumeContent {
            get {
                return _resourceLoader.GetString("DialogResumeContent");
            }
        }

        public static string DialogPressUpdateKeepToDate {
            get {
                return _resourceLoader.GetString("DialogPressUpdateKeepToDate");
            }
        }

        public static string DialogCannotLeaveHint {
            get {
                return _resourceLoader.GetString("DialogCannotLeaveHint");
            }
        }

        public static string FailureInstallHeader {
            get {
                return _resourceLoader.GetString("FailureInstallHeader");
            }
        }

        public static string FailureUninstallHeader {
            get {
                return _resourceLoader.GetString("FailureUninstallHeader");
            }
        }

        public static string FailureRepairHeader {
            get {
                return _resourceLoader.GetString("FailureRepairHeader");
            }
        }

        public static string FailureDesription {
            get {
                return _resourceLoader.GetString("FailureDesription");
            }
        }

        public static string FailureHyperlinkLogText {
            get {
                return _resourceLoader.GetString("FailureHyperlinkLogText");
            }
        }

        public static string ConfirmCancelMessage {
            get {
                return _resourceLoader.GetString("ConfirmCancelMessage");
            }
        }

        public static string SuccessInstallHeader {
            get {
                return _resourceLoader.GetString("SuccessInstallHeader");
            }
        }

        public static string ProgressHeader {
            get {
                return _resourceLoader.GetString("ProgressHeader");
            }
        }

        public static string ProgressLabel {
            get {
                return _resourceLoader.GetString("ProgressLabel");
            }
        }

        public static string OverallProgressPackageText {
            get {
                return _resourceLoader.GetString("OverallProgressPackageText");
            }
        }

        public static string DialogContinueUpdateInBackground {
            get {
                return _resourceLoader.GetString("DialogContinueUpdateInBackground");
            }
        }

        public static string CannotFindFileSpecified {
            get {
                return _resourceLoader.GetString("CannotFindFileSpecified");
            }
        }

        public static string CreateDesktopShortcut {
            get {
                return _resourceLoader.GetString("CreateDesktopShortcut");
            }
        }

        public static string Launch {
            get {
                return _resourceLoader.GetString("Launch");
            }
        }

        public static string TutorialTitle {
            get {
                return _resourceLoader.GetString("TutorialTitle");
            }
        }

        public static string SuccessRepairHeader {
            get {
                return _resourceLoader.GetString("SuccessRepairHeader");
            }
        }

        public static string SuccessUninstallHeader {
            get {
                return _resourceLoader.GetString("SuccessUninstallHeader");
            }
        }

        public static string RuntimeNotInstallHint {
            get {
                return _resourceLoader.GetString("RuntimeNotInstallHint");
            }
        }

        public static string RemoteCertificateInvalid {
            get {
                return _resourceLoader.GetString("RemoteCertificateInvalid");
            }
        }

        public static string RemoteCertificateInvalidBecauseTime {
            get {
                return _resourceLoader.GetString("RemoteCertificateInvalidBecauseTime");
            }
        }

        public static string Rebooting {
            get {
                return _resourceLoader.GetString("Rebooting");
            }
        }

        public static string TakeSomeTimeToReboot {
            get {
                return _resourceLoader.GetString("TakeSomeTimeToReboot");
            }
        }

        public static string DownloadingInBackground {
            get {
                return _resourceLoader.GetString("DownloadingInBackground");
            }
        }

        public static string Hours {
            get {
                return _resourceLoader.GetString("Hours");
            }
        }

        public static string RemoteCertificateInvalidContent {
            get {
                return _resourceLoader.GetString("RemoteCertificateInvalidContent");
            }
        }

        public static string RemoteCertificateInvalidBecauseTimeContent {
            get {
                return _resourceLoader.GetString("RemoteCertificateInvalidBecauseTimeContent");
            }
        }

        public static string GraphicDriverUpdateWarningTitle {
            get {
                return _resourceLoader.GetString("GraphicDriverUpdateWarningTitle");
            }
        }

        public static string GraphicDriverUpdateWarningContent {
            get {
                return _resourceLoader.GetString("GraphicDriverUpdateWarningContent");
            }
        }

        public static string BlockShutdownReason {
            get {
                return _resourceLoader.GetString("BlockShutdownReason");
            }
        }

        public static string ConfigType {
            get {
                return _resourceLoader.GetString("ConfigType");
            }
        }

        public static string UpdateFrequency {
            get {
                return _resourceLoader.GetString("UpdateFrequency");
            }
        }

        public static string UpdateBehavior {
            get {
                return _resourceLoader.GetString("UpdateBehavior");
            }
        }

        public static string UpdateDriver {
            get {
                return _resourceLoader.GetString("UpdateDriver");
            }
        }

        public static string UpdateSeverity {
            get {
                return _resourceLoader.GetString("UpdateSeverity");
            }
        }

        public static string UpdateCategory {
            get {
                return _resourceLoader.GetString("UpdateCategory");
            }
        }

        public static string ConfigEdit {
            get {
                return _resourceLoader.GetString("ConfigEdit");
            }
        }

        public static string CustomizedSettings {
            get {
                return _resourceLoader.GetString("CustomizedSettings");
            }
        }

        public static string SettingMethod {
            get {
                return _resourceLoader.GetString("SettingMethod");
            }
        }

        public static string ImportConfig {
            get {
                return _resourceLoader.GetString("ImportConfig");
            }
        }

        public static string CustomSetting {
            get {
                return _resourceLoader.GetString("CustomSetting");
            }
        }

        public static string UpdateSettings {
            get {
                return _resourceLoader.GetString("UpdateSettings");
            }
        }

        public static string Behavior {
            get {
                return _resourceLoader.GetString("Behavior");
            }
        }

        public static string UpdateFilters {
            get {
                return _resourceLoader.GetString("UpdateFilters");
            }
        }

        public static string ResetToDefault {
            get {
                return _resourceLoader.GetString("ResetToDefault");
            }
        }

        public static string DatabaseError {
            get {
                return _resourceLoader.GetString("DatabaseError");
            }
        }

        public static string AppSupportBRIVERIAProduct {
            get {
                return _resourceLoader.GetString("AppSupportBRIVERIAProduct");
            }
        }

        public static string SelectADay {
            get {
                return _resourceLoader.GetString("SelectADay");
            }
        }

        public static string SelectADate {
            get {
                return _resourceLoader.GetString("SelectADate");
            }
        }

        public static string Tutorial {
            get {
                return _resourceLoader.GetString("Tutorial");
            }
        }

        public static string Skip {
            get {
                return _resourceLoader.GetString("Skip");
            }
        }

        public static string ImportYourConfigFile {
            get {
                return _resourceLoader.GetString("ImportYourConfigFile");
            }
        }

        public static string GoToSettings {
            get {
                return _resourceLoader.GetString("GoToSettings");
            }
        }

        public static string FeedbackForRatingButton {
            get {
                return _resourceLoader.GetString("FeedbackForRatingButton");
            }
        }

        public static string Comment {
            get {
                return _resourceLoader.GetString("Comment");
            }
        }

        public static string WindowsKB {
            get {
                return _resourceLoader.GetString("WindowsKB");
            }
        }

        public static string Low {
            get {
                return _resourceLoader.GetString("Low");
            }
        }

        public static string Normal {
            get {
                return _resourceLoader.GetString("Normal");
            }
        }

        public static string High {
            get {
                return _resourceLoader.GetString("High");
            }
        }

        public static string ExtraHigh {
            get {
                return _resourceLoader.GetString("ExtraHigh");
            }
        }

        public static string ManualUpdatesOnly {
            get {
                return _resourceLoader.GetString("ManualUpdatesOnly");
            }
        }

        public static string Weekly {
            get {
                return _resourceLoader.GetString("Weekly");
            }
        }

        public static string Monthly {
            get {
                return _resourceLoader.GetString("Monthly");
            }
        }

        public static string DownloadInstall {
            get {
                return _resourceLoader.GetString("DownloadInstall");
            }
        }

        public static string NotifyOnly {
            get {
                return _resourceLoader.GetString("NotifyOnly");
            }
        }

        public static string SelectAll {
            get {
                return _resourceLoader.GetString("SelectAll");
            }
        }

        public static string Sunday {
            get {
                return _resourceLoader.GetString("Sunday");
            }
        }

        public static string Monday {
            get {
                return _resourceLoader.GetString("Monday");
            }
        }

        public static string Tuesday {
            get {
                return _resourceLoader.GetString("Tuesday");
            }
        }

        public static string Wednesday {
            get {
                return _resourceLoader.GetString("Wednesday");
            }
        }

        public static string Thursday {
            get {
                return _resourceLoader.GetString("Thursday");
            }
        }

        public static string Friday {
            get {
                return _resourceLoader.GetString("Friday");
            }
        }

        public static string Saturday {
            get {
                return _resourceLoader.GetString("Saturday");
            }
        }

        public static string Apply {
            get {
                return _resourceLoader.GetString("Apply");
            }
        }

        public static string AvailableDateHint {
            get {
                return _resourceLoader.GetString("AvailableDateHint");
            }
        }

        public static string DeviceStoppedHintText {
            get {
                return _resourceLoader.GetString("DeviceStoppedHintText");
            }
        }

        public static string CriticalUpdate {
            get {
                return _resourceLoader.GetString("CriticalUpdate");
            }
        }

        public static string DefinitionUpdate {
            get {
                return _resourceLoader.GetString("DefinitionUpdate");
            }
        }

        public static string FeaturePack {
            get {
                return _resourceLoader.GetString("FeaturePack");
            }
        }

        public static string SecurityUpdate {
            get {
                return _resourceLoader.GetString("SecurityUpdate");
            }
        }

        public static string Tool {
            get {
                return _resourceLoader.GetString("Tool");
            }
        }

        public static string UpdateForWinKB {
            get {
                return _resourceLoader.GetString("UpdateForWinKB");
            }
        }

        public static string ServicingStackUpdates {
            get {
                return _resourceLoader.GetString("ServicingStackUpdates");
            }
        }

        public static string Chipset {
            get {
                return _resourceLoader.GetString("Chipset");
            }
        }

        public static string Graphics {
            get {
                return _resourceLoader.GetString("Graphics");
            }
        }

        public static string USB {
            get {
                return _resourceLoader.GetString("USB");
            }
        }

        public static string CardReader {
            get {
                return _resourceLoader.GetString("CardReader");
            }
        }

        public static string Bluetooth {
            get {
                return _resourceLoader.GetString("Bluetooth");
            }
        }

        public static string Audio {
            get {
                return _resourceLoader.GetString("Audio");
            }
        }

        public static string Camera {
            get {
                return _resourceLoader.GetString("Camera");
            }
        }

        public static string Networking {
            get {
                return _resourceLoader.GetString("Networking");
            }
        }

        public static string BiometricAuthemtication {
            get {
                return _resourceLoader.GetString("BiometricAuthemtication");
            }
        }

        public static string PointingDevice {
            get {
                return _resourceLoader.GetString("PointingDevice");
            }
        }

        public static string SoftwareAndUtility {
            get {
                return _resourceLoader.GetString("SoftwareAndUtility");
            }
        }

        public static string AllowPause {
            get {
                return _resourceLoader.GetString("AllowPause");
            }
        }

        public static string UpdatedToLatestVersion {
            get {
                return _resourceLoader.GetString("UpdatedToLatestVersion");
            }
        }

        public static string Name {
            get {
                return _resourceLoader.GetString("Name");
            }
        }

        public static string KBNumber {
            get {
                return _resourceLoader.GetString("KBNumber");
            }
        }

        public static string Error {
            get {
                return _resourceLoader.GetString("Error");
            }
        }

        public static string Back {
            get {
                return _resourceLoader.GetString("Back");
            }
        }

        public static string Title {
            get {
                return _resourceLoader.GetString("Title");
            }
        }

        public static string PauseTitle {
            get {
                return _resourceLoader.GetString("PauseTitle");
            }
        }

        public static string PauseContent {
            get {
                return _resourceLoader.GetString("PauseContent");
            }
        }

        public static string DialogRebootAfterDriverInstalledTitle {
            get {
                return _resourceLoader.GetString("DialogRebootAfterDriverInstalledTitle");
            }
        }

        public static string DialogRebootAfterDriverInstalledContent {
            get {
                return _resourceLoader.GetString("DialogRebootAfterDriverInstalledContent");
            }
        }

        public static string DialogRebootAfterDriverInstalledHint {
            get {
                return _resourceLoader.GetString("DialogRebootAfterDriverInstalledHint");
            }
        }

        public static string DialogRestartNow {
            get {
                return _resourceLoader.GetString("DialogRestartNow");
            }
        }

        public static string DialogRestartLater {
            get {
                return _resourceLoader.GetString("DialogRestartLater");
            }
        }

        public static string KeepDownloadedDriverFiles {
            get {
                return _resourceLoader.GetString("KeepDownloadedDriverFiles");
            }
        }

        public static string CtaRestartToApplyTitle {
            get {
                return _resourceLoader.GetString("CtaRestartToApplyTitle");
            }
        }

        public static string CtaRestartToApplyHint {
            get {
                return _resourceLoader.GetString("CtaRestartToApplyHint");
            }
        }

        public static string CtaRestartButton {
            get {
                return _resourceLoader.GetString("CtaRestartButton");
            }
        }

        public static string DialogUpdatePausedTitle {
            get {
                return _resourceLoader.GetString("DialogUpdatePausedTitle");
            }
        }

        public static string DialogUpdatePausedContent {
            get {
                return _resourceLoader.GetString("DialogUpdatePausedContent");
            }
        }

        public static string DialogUpdatePausedTime {
            get {
                return _resourceLoader.GetString("DialogUpdatePausedTime");
            }
        }

        public static string DialogConfirm {
            get {
                return _resourceLoader.GetString("DialogConfirm");
            }
        }

        public static string Succeeded {
            get {
                return _resourceLoader.GetString("Succeeded");
            }
        }

        public static string Failed {
            get {
                return _resourceLoader.GetString("Failed");
            }
        }

        public static string Status {
            get {
                return _resourceLoader.GetString("Status");
            }
        }

        public static string ToastHour {
            get {
                return _resourceLoader.GetString("ToastHour");
            }
        }

        public static string ToastMinute {
            get {
                return _resourceLoader.GetString("ToastMinute");
            }
        }

        public static string ToastSecond {
            get {
                return _resourceLoader.GetString("ToastSecond");
            }
        }

        public static string ToastLeft {
            get {
                return _resourceLoader.GetString("ToastLeft");
            }
        }

        public static string InstallingNetworkDriver {
            get {
                return _resourceLoader.GetString("InstallingNetworkDriver");
            }
        }

        public static string OptimizingNetworkDriver {
            get {
                return _resourceLoader.GetString("OptimizingNetworkDriver");
            }
        }

        public static string NetworkDriverOptimizationComplete {
            get {
                return _resourceLoader.GetString("NetworkDriverOptimizationComplete");
            }
        }

        public static string Firmware {
            get {
                return _resourceLoader.GetString("Firmware");
            }
        }

        public static string ReinstallandUpdate {
            get {
                return _resourceLoader.GetString("ReinstallandUpdate");
            }
        }

        public static string SelectDrivers {
            get {
                return _resourceLoader.GetString("SelectDrivers");
            }
        }

        public static string ReinstallDriversHint {
            get {
                return _resourceLoader.GetString("ReinstallDriversHint");
            }
        }

        public static string ReinstallingDrivers {
            get {
                return _resourceLoader.GetString("ReinstallingDrivers");
            }
        }

        public static string CtaReinstallDriversHint {
            get {
                return _resourceLoader.GetString("CtaReinstallDriversHint");
            }
        }

        public static string ReinstallationStatus {
            get {
                return _resourceLoader.GetString("ReinstallationStatus");
            }
        }

        public static string ReinstallDriversDialogHint {
            get {
                return _resourceLoader.GetString("ReinstallDriversDialogHint");
            }
        }

        public static string CtaNotSupportWin10Hint {
            get {
                return _resourceLoader.GetString("CtaNotSupportWin10Hint");
            }
        }

        public static string Removing {
            get {
                return _resourceLoader.GetString("Removing");
            }
        }
    }
}
