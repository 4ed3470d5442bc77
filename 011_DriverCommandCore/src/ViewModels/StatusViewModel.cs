/*
 * Builds and publishes the device update status for both the window and background runs.
 * UpdateStatus creates a fresh StatusBuilder on a new task, adds background or UI components, then
 * assigns Status either directly (first toast-activated build) or on the dispatcher, where
 * unfinished tasks, notifications, auto-update and offline network driver installs follow. Toast
 * activations, AppSettings messages and the CheckStatus command all lead back into this path, and
 * IsChecking marks a build in progress and disables the command. Download, error and restart
 * reports from elsewhere are written into the current Status and surfaced as property changes or
 * toasts. Concurrent offline driver installs share one pending counter that closes the progress
 * dialog when it reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DalneLia.Infrastructure;
using DalneLia.TaskScheduler;
using DalneLia.UI.Interface;
using DalneLia.UI.Interface.Dialog;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.CTA;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels.UpdateComponents;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Toolkit.Uwp.Notifications;
using NLog;
using Windows.UI.Notifications;
using Newtonsoft.Json;

namespace DriverCommand.Core.ViewModels
{
    /// <summary>
    /// As an ObservableRecipient it can use the messenger passed to the base constructor through
    /// Messenger, and it also keeps the same messenger in _messenger.
    /// </summary>
    public class StatusViewModel : ObservableRecipient
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Raises toast activation events; the constructor subscribes OnToastActivated to them.
        /// </summary>
        private readonly IToastManager _toastManager;
        private readonly IUpdateCheckable _updateChecker;
        private readonly IUpdateKBCheckable _updateKBChecker;
        private readonly IToastNotificationFactory _toastNotificationFactory;
        private readonly IToastTitleAndContent _toastTitleAndContent;
        /// <summary>
        /// Used to clean stored errors, reset pause state and report unfinished or failed tasks.
        /// </summary>
        private readonly IStatusRepositoryService _repoService;

        private readonly IConnection _connector;
        private readonly IDriverRecord _driverrecord;

        /// <summary>
        /// Gives per-type update repositories; Resume reads and writes paused targets through it.
        /// </summary>
        private readonly IRepositoryParameter _repo;
        private readonly IDialogMessageService<DialogMessageType> _dialogService;

        /// <summary>
        /// Marshals work to the UI thread; status changes raised from the build task go through it.
        /// </summary>
        private readonly IDispatcherService _dispatcher;
        /// <summary>
        /// Bound command whose action CallToActionFactory picks from the current state;
        /// CanExecuteUpdateStatus decides whether it is enabled.
        /// </summary>
        public RelayCommand CheckStatus { get; }

        private readonly SystemInfoViewModel _systemInfoViewModel;
        private readonly StartupViewModel _startupViewModel;
        private readonly IFileSystem _fileSystem;
        private readonly IMachineInfo _machineInfo;
        /// <summary>
        /// Built from the connector in the constructor rather than injected.
        /// </summary>
        private readonly DriverUpdater _driverUpdater;
        private readonly IMessenger _messenger;
        /// <summary>
        /// Set when the first toast-activated status is applied, so IsToastActivatedFirstTime
        /// returns false for every later build in this process.
        /// </summary>
        private bool _isToastActivated;
        private readonly IBehaviorConfig _behaviorConfig;
        private bool _isChecking;
        /// <summary>
        /// Task of the latest UpdateStatus build; OnToastActivated waits on it in background mode
        /// so toast actions run against a finished status.
        /// </summary>
        private Task _updatStatus;
        /// <summary>
        /// Incremented for each error toast so each one gets its own tag; the third error toast is
        /// tagged ErrorToast3.
        /// </summary>
        private int _countErrorToast;
        /// <summary>
        /// Count of updatable drivers after the remote fetch in the last UI build that had
        /// isReadyToDoAction set; other builds leave the old value, and AutoUpdateIfNeeded reads
        /// it.
        /// </summary>
        public int _updateNetworkDriver;

        public StatusViewModel(IDialogMessageService<DialogMessageType> dialogService,
            IUpdateCheckable updateChecker, IUpdateKBCheckable updateKBChecker, IToastManager toastManager,
            IBehaviorConfig behaviorConfig, IDispatcherService dispatcherController, IMessenger messenger,
            IToastNotificationFactory toastNotificationFactory, IToastTitleAndContent toastTitleAndContent,
            IStatusRepositoryService repoService, IConnection connector, IRepositoryParameter repo, SystemInfoViewModel systemInfoViewModel,
            StartupViewModel startupViewModel, IMachineInfo machineInfo, IDriverRecord driverRecord, IFileSystem fileSystem) : base(messenger)
        {
            // Any exception while wiring is logged and swallowed, so construction returns and
            // fields after the failing step keep their default values.
            try
            {
                _toastNotificationFactory = toastNotificationFactory;
                _toastTitleAndContent = toastTitleAndContent;
                _updateChecker = updateChecker;
                _updateKBChecker = updateKBChecker;
                _behaviorConfig = behaviorConfig;

                _toastManager = toastManager;
                _dispatcher = dispatcherController;
                _systemInfoViewModel = systemInfoViewModel;
                _startupViewModel = startupViewModel;
                _repoService = repoService;
                _connector = connector;
                _repo = repo;
                _toastManager.OnActivated += OnToastActivated;
                _fileSystem = fileSystem;

                _dialogService = dialogService;
                _machineInfo = machineInfo;
                _driverUpdater = new DriverUpdater(_connector);
                _driverrecord = driverRecord;
                _messenger = messenger;
                _logger.Trace("StatusViewModel has registered toast activated event.");
                // Every AppSettings message reapplies the settings and starts a new status build
                // through UpdateSettings.
                _messenger.Register(this, (object _, AppSettings setting) => { UpdateSettings(setting); });
                // Created after all dependencies are assigned, since both the action and
                // CanExecute read them.
                CheckStatus = new RelayCommand(ExecuteAccordingToStatus, CanExecuteUpdateStatus);
                _logger.Trace("Status view model is initialized.");
            }
            catch (Exception e)
            {
                _logger.Error(e, "StatusViewModel cannot been initialized correctly.");
            }
        }

        public bool TheMomentWhenUISwitchToBackground { get; set; }

        /// <summary>
        /// Replaced by each status build; the Update and Set methods below change the current
        /// instance in place and raise a change for Status as a whole.
        /// </summary>
        public DeviceStatus Status { get; private set; }
        public bool IsBackgroundMode { get; set; }
        /// <summary>
        /// When true, background builds only collect unfinished targets, and a NoInternet warning
        /// ends the process.
        /// </summary>
        public bool IsCheckUnfinishedTaskOnly { get; set; }
        /// <summary>
        /// Selects between a full build and the database-only status in UpdateStatus; a build that
        /// throws sets it back to false.
        /// </summary>
        public bool IsValidDatabase { get; set; }
        public bool IsNetworkDriverInstalled { get; set; }
        public bool IsOfflineProcess { get; set; }

        /// <summary>
        /// The setter always goes through the dispatcher, then raises a Status change and
        /// re-evaluates CheckStatus, whose CanExecute returns false while checking.
        /// </summary>
        public bool IsChecking
        {
            get => _isChecking;
            set
            {
                _dispatcher.Dispatch(() =>
                {
                    SetProperty(ref _isChecking, value);
                    OnPropertyChanged(nameof(Status));
                    CheckStatus.NotifyCanExecuteChanged();
                });
            }
        }


        public System.Action CallRestartAction { get; set; }


        private bool _isPause;

        /// <summary>
        /// Read by UpdateDownloadingStatus when it builds the downloading toast.
        /// </summary>
        public bool IsPause
        {
            get => _isPause;
            set
            {
                // Pause can only change while the device is updating or in AutoUpdate or
                // AUTO_PAUSE. Any other state only logs a warning and leaves _isPause untouched.
                var ctaAction = Status.UpdateCTA;
                if (ctaAction == DeviceCTA.Updating || ctaAction == DeviceCTA.AutoUpdate || ctaAction == DeviceCTA.AUTO_PAUSE)
                {
                    _isPause = value;
                    OnPropertyChanged(nameof(IsPause));
                    _logger.Trace("Set _isPause to {0}.", _isPause);
                }
                else
                {
                    _logger.Warn(
                        "App is NOT in Auto Update Config. Should NOT change property 'IsPause'.");
                }
            }
        }

        private bool _isFixing;
        /// <summary>
        /// Number of offline driver installs still running; set before they start and decremented
        /// by RunInstallAndThenDoSomethingAsync.
        /// </summary>
        private int _pendingOfflineInstallCount;
        private bool _isFixedDriversReinstall;

        /// <summary>
        /// While true the CheckStatus command is disabled.
        /// </summary>
        public bool IsFixing
        {
            get => _isFixing;
            set => SetProperty(ref _isFixing, value);
        }

        /// <summary>
        /// Set when a restart marker is found and the fixed-drivers file exists; AutoUpdateIfNeeded
        /// consumes and clears it on a later UI pass.
        /// </summary>
        public bool IsFixedDriversReinstall
        {
            get => _isFixedDriversReinstall;
            set => SetProperty(ref _isFixedDriversReinstall, value);
        }

        /// <summary>
        /// Graphics priority is 1 plus the category's distance past Graphics in the enum.
        /// Graphics itself and any category before it give 1. A category two enum steps
        /// after it gives 3.
        /// </summary>
        public static int GetGraphicsDriverPriority(DriverCategory driverCategory)
        {
            var startIndexOfVgaGroup = DriverCategory.Graphics;
            // Subtracting two enum values gives the difference of their underlying integers, so
            // gaps in the enum numbering also count.
            var delta = driverCategory >= startIndexOfVgaGroup
                ? driverCategory - startIndexOfVgaGroup
                : 0;
            return 1 + delta;
        }

        /// <summary>
        /// IsChecking is set first so the command disables before the build starts; the build
        /// itself runs on a new task stored in _updatStatus, and this method returns at once. The
        /// valid, invalid-database and exception paths each end by clearing IsChecking through
        /// DoUpdateDoneAction.
        /// </summary>
        public void UpdateStatus(bool isReadyToDoAction = false)
        {
            _logger.Trace(
                $"Update device status. Ready to do action immediately is: [{isReadyToDoAction}], IsValidDatabase is: [{IsValidDatabase}].");
            IsChecking = true;
            _updatStatus = Task.Factory.StartNew(() =>
            {
                StatusBuilder statusBuilder = null;
                try
                {
                    statusBuilder = new StatusBuilder(_updateChecker, _updateKBChecker, _behaviorConfig, _repoService, _connector);
                    // The validity flag is put on the builder in every case, so the database-only
                    // status carries it too.
                    statusBuilder.SetIsValidDatadaseStatus(IsValidDatabase);
                    if (IsValidDatabase)
                    {
                        statusBuilder = SetStatusBuilder(isReadyToDoAction, statusBuilder);
                        // Checked before the status is applied, so in unfinished-only mode without
                        // internet the process ends without publishing anything.
                        ExitWhenWarningNoInternetInUnfinishedMode(statusBuilder);
                        DoUpdateStatusAction(statusBuilder);
                        _logger.Trace("Device status has updated.");
                    }
                    else
                    {
                        SetDatabaseStatus(statusBuilder);
                        _logger.Error("Cannot update status correctly.");
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Cannot update status correctly.");
                    // A failed build marks the database invalid, so later calls take the
                    // database-only branch until something sets IsValidDatabase true again.
                    IsValidDatabase = false;
                    statusBuilder.SetIsValidDatadaseStatus(IsValidDatabase);
                    SetDatabaseStatus(statusBuilder);
                }
            });
        }

        /// <summary>
        /// Environment.Exit ends the whole process with code 0, not just this task.
        /// </summary>
        private void ExitWhenWarningNoInternetInUnfinishedMode(StatusBuilder statusBuilder)
        {
            if (statusBuilder.Content.Warning == WarningCTA.NoInternet && IsCheckUnfinishedTaskOnly)
            {
                _logger.Trace(
                    $"Exit with warning: {WarningCTA.NoInternet} and Unfinished mode is {IsCheckUnfinishedTaskOnly}. ");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Errors are cleared before the rebuild so the new status is computed without the old
        /// error records.
        /// </summary>
        public void CleanErrorsAndUpdateStatus()
        {
            CleanErrors();
            UpdateStatus(false);
        }

        private void CleanErrors()
        {
            try
            {
                // Clears the in-memory list, then stored errors for driver and KB targets, then
                // tells recipients to reset target status; a failure at any step is logged and
                // skips the rest.
                Status.HappenedErrors.Clear();

                _repoService.CleanErrorsTask<UpdatableDriver>();
                _repoService.CleanErrorsTask<UpdatableWindowsKB>();

                Messenger.Send(MessageTokenParameter.ResetTargetStatusToken);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Clean error Fail.");
            }
        }

        /// <summary>
        /// Turns a dialog message into a toast with fixed factory flags and shows it.
        /// </summary>
        public void ShowToastFromDialog(DialogMessage dlgMsg)
        {
            _logger.Trace("Show Toast instead. Show from dialog message.");
            var toast = _toastNotificationFactory.CreateToast(dlgMsg, false, false, true);
            _toastManager.Show(toast);
        }

        /// <summary>
        /// Stores the progress on Status, then uses toasts only in background mode with AutoUpdate
        /// settings or an AUTO_PAUSE action. There, isShow shows a new toast, installing progress
        /// switches to the installing toast, and anything else updates the existing downloading
        /// toast; otherwise the downloading toast is removed and the UI refreshed.
        /// </summary>
        public void UpdateDownloadingStatus(DownloadProgressData downloadingProgressData, bool isShow)
        {
            try
            {
                Status.DownloadProgressData = downloadingProgressData;
                if (IsBackgroundMode &&
                    (Status.SettingsCTA == UpdateBehavior.AutoUpdate ||
                     Status.UpdateCTA == DeviceCTA.AUTO_PAUSE))
                {
                    // Blocks the calling thread for two seconds before the unfinished hint is
                    // removed and the progress toast rebuilt.
                    Thread.Sleep(2000);
                    _toastManager.RemoveFromActionCenter(
                        ToastGroupType.UnfinishedHintToast.ToString());
                    var toast = _toastNotificationFactory.CreateToast(downloadingProgressData, true,
                        IsPause);
                    // The DownloadingToast group is what the UI branch below and
                    // PopupInstallingToast remove.
                    toast.Group = ToastGroupType.DownloadingToast.ToString();

                    if (isShow)
                    {
                        _logger.Debug("Show downloading progress toast.");
                        _toastManager.Show(toast);
                    }
                    else if (downloadingProgressData.IsInstalling)
                    {
                        // When installing starts the downloading toast gets one last update, the
                        // scheduled install popup is removed and the installing toast replaces the
                        // downloading one.
                        _toastManager.Update(toast);
                        _toastManager.RemoveFromSchedule(
                            PopupToastType.TOAST_INSTALL.ToString());
                        _logger.Trace("Show installing toast.");
                        PopupInstallingToast();
                    }
                    else
                    {
                        _toastManager.Update(toast);
                    }
                }
                else
                {
                    _toastManager.RemoveFromActionCenter(ToastGroupType.DownloadingToast
                        .ToString());
                    // Raised on the UI thread because this method is called with progress from
                    // outside the dispatcher.
                    _dispatcher.Dispatch(() =>
                    {
                        OnPropertyChanged(nameof(Status));
                    });
                }
            }
            catch (Exception e)
            {
                _logger.Error(
                    "Exception occurred while updating driver downloading status. Exception: " +
                    e.Message);
            }
        }

        /// <summary>
        /// Replaces the error list and raises the change on the calling thread, shows an error
        /// toast only in background mode, then cleans normal errors in storage for both target
        /// types.
        /// </summary>
        public void UpdateErrorStatus(List<UpdateErrorCode> updateErrorCodes)
        {
            try
            {
                Status.HappenedErrors = updateErrorCodes;
                OnPropertyChanged(nameof(Status));
                if (IsBackgroundMode)
                {
                    _logger.Trace(
                        $"Background mode is {IsBackgroundMode} and Show error toast for {string.Join(", ", updateErrorCodes)}");
                    PopupErrorToast();
                }
                CleanNormalError();
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot update error status and popup error toast.");
            }
        }

        /// <summary>
        /// Raises the change on the calling thread, unlike SetNeedToRestart which dispatches it.
        /// </summary>
        public void UpdateInsufficientHardDriveSpaceBeforeDownload()
        {
            Status.InsufficientHardDriveSpaceBeforeDownload = true;
            OnPropertyChanged(nameof(Status));
        }

        public void SetNeedToRestart()
        {
            Status.IsNeedToRestart = true;
            _dispatcher.Dispatch(() => { OnPropertyChanged(nameof(Status)); });
        }

        /// <summary>
        /// Lets other code re-announce IsPause on the UI thread without going through the guarded
        /// setter.
        /// </summary>
        public void RaiseIsPausePropertyChanged()
        {
            _dispatcher.Dispatch(() => { OnPropertyChanged(nameof(IsPause)); });
        }


        /// <summary>
        /// Applies the shared steps, then background or UI components, and finally sorts both
        /// updatable lists with their element types' own ordering; the returned builder is the same
        /// instance passed in.
        /// </summary>
        private StatusBuilder SetStatusBuilder(bool isReadyToDoAction, StatusBuilder statusBuilder)
        {
            _logger.Trace(
                $"Building status in ready to do action is {isReadyToDoAction}.");
            statusBuilder = GetSharedStatusBuilder(statusBuilder);
            if (IsBackgroundMode)
            {
                AppendBackgroudComponents(statusBuilder);
            }
            else
            {
                AppendUiComponents(isReadyToDoAction, statusBuilder);
            }

            statusBuilder.Content.UpdatableDrivers.Sort();
            statusBuilder.Content.UpdatableWindowsKBs.Sort();
            return statusBuilder;
        }

        private StatusBuilder SetInvalidDBStatusBuilder()
        {
            // Produces a builder that carries only the database flag, as UpdateStatus does before
            // it branches.
            var invalidStatusBuilder = new StatusBuilder(_updateChecker, _updateKBChecker, _behaviorConfig, _repoService, _connector);
            invalidStatusBuilder.SetIsValidDatadaseStatus(IsValidDatabase);
            return invalidStatusBuilder;
        }

        private StatusBuilder GetSharedStatusBuilder(StatusBuilder statusBuilder)
        {
            // Steps every full build shares: local service health from the startup view model,
            // settings, and model support from the system info view model.
            statusBuilder
                .SetLocalServiceStatus(_startupViewModel.CanServiceWorkCorrectly)
                .SetSettings()
                .SetCheckModelSupported(_systemInfoViewModel);
            return statusBuilder;
        }

        /// <summary>
        /// Publishes the builder content without notifications, auto-update or dispatcher; the
        /// Status change notification comes from the IsChecking setter that DoUpdateDoneAction
        /// triggers.
        /// </summary>
        private void SetDatabaseStatus(StatusBuilder statusBuilder)
        {
            Status = statusBuilder.Content;
            DoUpdateDoneAction();
        }

        private void AppendUiComponents(bool isReadyToDoAction, StatusBuilder statusBuilder)
        {
            // In UI mode unfinished targets are set with false and unaccepted targets added;
            // remote drivers are fetched only when an action is to follow at once.
            statusBuilder
                .SetReadyToDoActionState(isReadyToDoAction)
                .SetUnfinishedTargets(false)
                .SetUnaccptedTargets();

            if (isReadyToDoAction)
            {
                var st = statusBuilder.SetUpdatableRemoteDrivers(_systemInfoViewModel);
                // With 2 updatable drivers after the fetch and an offline driver file present, the
                // optimizing dialog opens and AutoUpdateIfNeeded later takes the offline path.
                _updateNetworkDriver = st.Content.UpdatableDrivers.Count;
                if (_updateNetworkDriver > 0 && _driverrecord.IsOfflineDriverFileExist())
                {
                    ShowOptimizeInternetDriver();
                }
            }
        }

        private void AppendBackgroudComponents(StatusBuilder statusBuilder)
        {
            // Server status is always added; unfinished-only mode then stops after collecting
            // unfinished targets, skipping the scheduled-task redo and the remote fetch.
            statusBuilder.SetServerStatus();
            if (IsCheckUnfinishedTaskOnly)
            {
                statusBuilder.SetUnfinishedTargets();
                return;
            }

            statusBuilder.SetRedoScheduledTaskState(IsBackgroundMode);
            var hasActivated = _toastManager.CheckCurrentProcessWasToastActivated();
            var action = _toastManager.ToastActivatedAction;
            // A PAUSE toast activation first resets stored pause state for both target types,
            // before the remote fetch below.
            if (hasActivated && action == ToastAction.PAUSE)
            {
                _repoService.ResetPauseStatus<UpdatableDriver>();
                _repoService.ResetPauseStatus<UpdatableWindowsKB>();
            }

            // Remote drivers are fetched when there was no toast activation, or when it was PAUSE
            // or Update. Other toast actions skip the fetch.
            if ((hasActivated && (action == ToastAction.PAUSE || action == ToastAction.Update)) ||
                !hasActivated)
            {
                _logger.Trace(
                    $"Get remote driver in background mode [IsToastActivated: {hasActivated} with action [{action}]]");
                statusBuilder.SetUpdatableRemoteDrivers(_systemInfoViewModel);
            }
        }

        private void DoUpdateStatusAction(StatusBuilder statusBuilder)
        {
            // A RETRY toast with errors in the new content counts as a manual retry and takes the
            // dispatcher path even on the first toast activation.
            var isManualUpdateFromError = _toastManager.ToastActivatedAction ==
                                          ToastAction.RETRY && statusBuilder.Content.HappenedErrors.Count > 0;
            if (IsToastActivatedFirstTime() && !isManualUpdateFromError)
            {
                DoActionWithoutDispatcher(statusBuilder);
            }
            else
            {
                DoActionWithDispatcher(statusBuilder);
            }

            // Runs after DoActionWithDispatcher hands its async work to the dispatcher, so
            // IsChecking can be cleared before that work has finished.
            DoUpdateDoneAction();
        }

        private void DoActionWithoutDispatcher(StatusBuilder statusBuilder)
        {
            // Set before Status is assigned so later builds in this process take the dispatcher
            // path. This path has no unfinished-task handling, auto-update or empty-target exit.
            _isToastActivated = true;
            _logger.Info("Assign status without dispatcher for toast activated mode.");
            Status = statusBuilder.Content;
            NotifyWhenHasUpdatableTarget();
        }

        private void DoActionWithDispatcher(StatusBuilder statusBuilder)
        {
            // The lambda awaits AutoUpdateIfNeeded, so the empty-target exit check runs only after
            // auto-update work, including offline installs, completes.
            _dispatcher.Dispatch(async () =>
            {
                _logger.Info("Assign status with dispatcher for non toast activated mode.");
                Status = statusBuilder.Content;
                if (NeedToDealWithUnfinishedTask())
                {
                    PrepareForUnfinishedTask();
                    PopUpPreviousErrorIfNeeded();
                }

                NotifyWhenHasUpdatableTarget();
                await AutoUpdateIfNeeded();
                ExitWhenEmptyUpdatableTargetInBackgroundMode();
            });
        }

        private bool NeedToDealWithUnfinishedTask()
        {
            // Unfinished tasks are handled only in unfinished-only mode and only when the
            // repository reports some.
            return IsCheckUnfinishedTaskOnly && _repoService.HasUnfinishedTask;
        }

        private void NotifyWhenHasUpdatableTarget()
        {
            _logger.Trace(
                $"Has {Status.AllUpdatableTargets.Count} updatable task in BackgroundMode [{IsBackgroundMode}].");
            // Sends the whole Status as a message so recipients get the latest targets.
            if (Status.AllUpdatableTargets.Any())
            {
                NotifyTheLastestUpdatableTarget();
            }
        }

        private void ExitWhenEmptyUpdatableTargetInBackgroundMode()
        {
            // In background mode a status with nothing to update ends the process with exit code
            // 0.
            if (IsBackgroundMode && !Status.AllUpdatableTargets.Any())
            {
                _logger.Info("Close the APP because of empty updatable target in background mode.");
                Environment.Exit(0);
            }
        }

        private void PrepareForUnfinishedTask()
        {
            // Ensures a scheduled recheck exists, then shows the unfinished-hint toast.
            SetUnfinishedTaskForUpdate();
            PopUpUnfinshedHintToast();
        }

        private void PopUpPreviousErrorIfNeeded()
        {
            // Errors recorded in the repository are replayed through UpdateErrorStatus, which also
            // shows an error toast in background mode.
            if (_repoService.HasFailedTask)
            {
                _logger.Trace("Popup previous error if there have record error which can not be solved in db");
                UpdateErrorStatus(_repoService.AllErrorCodes);
            }
        }

        private void SetUnfinishedTaskForUpdate()
        {
            Microsoft.Win32.TaskScheduler.Task task = null;
            // The recheck task is created only when no scheduled task with that name exists.
            if (!DalneLia.TaskScheduler.TaskSchedulerHelper.IsTaskExist(
                ScheduleParameter.ScheduledUnfinishedTaskName, out task))
            {
                _connector.SetReCheckUnfinishedScheduledTask();
            }
        }

        private void UpdateSettings(AppSettings settings)
        {
            // Sets the shared download root on UpdatableTargetViewModel, passes behaviour settings
            // to both checkers, then starts a build without a following action.
            _logger.Info("Update Settings when Initializing App or changing ITSetting.");
            UpdatableTargetViewModel.DownloadRootPath = settings.DownloadRootPath;
            _updateChecker.ReadITSettings(settings.UpdateBehaviorSettings);
            _updateKBChecker.ReadITSettings(settings.UpdateBehaviorSettings);
            UpdateStatus();
        }

        /// <summary>
        /// Disabled while fixing or checking, and when everything is fine in AUTO_MANUAL mode; a
        /// null Status makes the third test false, so the command stays enabled.
        /// </summary>
        private bool CanExecuteUpdateStatus()
        {
            if (IsFixing)
            {
                return false;
            }

            if (IsChecking)
            {
                return false;
            }

            if (Status?.Warning == WarningCTA.AllRight &&
                Status.UpdateCTA == DeviceCTA.AUTO_MANUAL)
            {
                return false;
            }

            return true;
        }

        private void ExecuteAccordingToStatus()
        {
            // The factory may return null, in which case nothing runs but CanExecute is still
            // re-evaluated.
            CallToActionFactory.GenerateAction(this, _messenger)?.Call();
            CheckStatus.NotifyCanExecuteChanged();
        }

        private bool IsToastActivatedFirstTime()
        {
            // True only for a process launched by a toast, and only until
            // DoActionWithoutDispatcher has run once.
            return _toastManager.CheckCurrentProcessWasToastActivated() && !_isToastActivated;
        }

        private void DoUpdateDoneAction()
        {
            // Clearing the flag also raises the Status change and re-evaluates CheckStatus.
            _dispatcher.Dispatch(() => { IsChecking = false; });
        }

        private void NotifyTheLastestUpdatableTarget()
        {
            _messenger.Send(Status);
        }

        /// <summary>
        /// Only PAUSE and Update actions act: user-paused targets of both types are resumed in
        /// storage, then a toast-specific action is generated. Exceptions are logged and rethrown
        /// to the toast manager's caller.
        /// </summary>
        private void OnToastActivated(ToastAction toastAction, ToastArguments argument)
        {
            try
            {
                if (IsBackgroundMode)
                {
                    _logger.Trace("Wait for updating status.");
                    // Blocks the event thread until the last build task ends.
                    _updatStatus.Wait();
                    _logger.Trace("Ready to do toast action.");
                }

                if (toastAction == ToastAction.PAUSE || toastAction == ToastAction.Update)
                {
                    _logger.Trace($"Received update toast action: {toastAction}.");
                    Resume<UpdatableDriver>();
                    Resume<UpdatableWindowsKB>();
                    CallToActionFactory.GenerateToastAction(this, _messenger)?.Call();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot generate action for toast correctly.");
                throw e;
            }
        }

        /// <summary>
        /// Background mode only acts on AUTO_PAUSE. UI mode checks in order the offline path,
        /// auto-update and unfinished tasks, then handles the fixed-drivers file and the restart
        /// marker. Both modes then try an offline network driver install when there is no internet
        /// or location is restricted.
        /// </summary>
        private async Task AutoUpdateIfNeeded()
        {
            _logger.Debug(
                $"Do autoUpdate in backgroundMode is: {IsBackgroundMode} when Warning message is {Status.Warning} and status's action is {Status.UpdateCTA}.");
            if (IsBackgroundMode)
            {
                if (Status.UpdateCTA == DeviceCTA.AUTO_PAUSE)
                {
                    ExecuteAccordingToStatus();
                }
            }
            else
            {
                var warning = Status.Warning;
                var action = Status.UpdateCTA;
                // Reset on every UI pass so it is true only when this pass chose the offline path.
                IsOfflineProcess = false;
                // The offline path wins: an offline driver file plus 3 drivers from the last ready
                // build runs the command with IsOfflineProcess true even when AutoUpdate would
                // apply.
                if (_driverrecord.IsOfflineDriverFileExist() && _updateNetworkDriver > 0)
                {
                    IsOfflineProcess = true;
                    ExecuteAccordingToStatus();
                }
                else if (warning == WarningCTA.AllRight && action == DeviceCTA.AutoUpdate)
                {
                    ExecuteAccordingToStatus();
                }
                else if (action == DeviceCTA.Updating || action == DeviceCTA.PAUSING)
                {
                    // Unfinished work is picked up once per status, since the flag is cleared
                    // right after AutoDealingUnfinished is called.
                    if (Status.HasUnfinishedTasks)
                    {
                        _logger.Trace("In UI mode do auto unfinished.");
                        new AutoDealingUnfinished(_messenger).Call();
                        Status.HasUnfinishedTasks = false;
                    }
                }

                // The file holds a JSON list of DriverCategory values; if no current target has a
                // CategoryName equal to one of their names it is deleted, otherwise the list is
                // sent as a message. The flag is cleared either way.
                if (File.Exists(AppParameter.FixedDriversPath) && IsFixedDriversReinstall)
                {
                    var configFile = File.ReadAllText(AppParameter.FixedDriversPath);
                    var infoList = JsonConvert.DeserializeObject<List<DriverCategory>>(configFile);
                    if (Status.AllUpdatableTargets.Where(x => infoList.Any(y => y.ToString() == x.CategoryName)).ToList().Count == 0)
                    {
                        File.Delete(AppParameter.FixedDriversPath);
                    }

                    else
                    {

                        _messenger.Send(infoList);
                    }

                    IsFixedDriversReinstall = false;
                }

                // The restart marker and startup link are deleted, a ready-to-act build is
                // started, and an existing fixed-drivers file arms IsFixedDriversReinstall for a
                // later pass.
                if (File.Exists(AppParameter.RunOncePath))
                {
                    _logger.Debug("Restart the program then delete runonce path and link file");
                    File.Delete(AppParameter.RunOncePath);
                    _fileSystem.File.Delete(AppParameter.StartupLinkDestPath);
                    UpdateStatus(true);
                    if (File.Exists(AppParameter.FixedDriversPath))
                    {
                        IsFixedDriversReinstall = true;
                    }


                }

            }

            try
            {
                // An offline install is tried only without internet or under a location
                // restriction, only without the config file, and only when problem devices are
                // reported.
                if (Status.Warning == WarningCTA.NoInternet || Status.Warning == WarningCTA.LOCATION_RESTRICT)
                {
                    _logger.Debug("Internet is not connected.");
                    if (!File.Exists(AppParameter.ConfigPath))
                    {
                        IsNetworkDriverInstalled = CheckIsNetworkDriverInstalled();
                        _logger.Trace("Network driver is installed: " + IsNetworkDriverInstalled.ToString());
                        if (!IsNetworkDriverInstalled)
                        {
                            // The archive is unzipped first so the update checker can read the
                            // offline drivers from it.
                            await _connector.UnzipOfflineDriver(AppParameter.OfflineZipPath, AppParameter.UnzipDest);
                            var updatableDrivers = GetOfflineDrivers();
                            _logger.Trace("GetOfflineDrivers updatableDrivers count: " + updatableDrivers.Count.ToString());
                            if (HasDetectDriverToInstall(updatableDrivers))
                            {
                                ShowInstallInternetDriver();
                                // The counter is set before any install starts so an install that
                                // finishes early cannot take it below zero.
                                _pendingOfflineInstallCount = updatableDrivers.Count;
                                _driverrecord.FirstTimeRecordDriver(true);
                                _logger.Debug("Try to install offline drivers if it exists.");
                                var installTasks = new List<Task>();
                                foreach (var updatableDriver in updatableDrivers)
                                {
                                    _logger.Trace("Install offline driver name: " + updatableDriver.Name + " ,version: " + updatableDriver.Version + " ,path: " + updatableDriver.InstallBatchFilePath);
                                    // All installs are started one after another without
                                    // waiting for each to finish, then awaited together.
                                    installTasks.Add(RunInstallAndThenDoSomethingAsync(updatableDriver));
                                }
                                // Install failures are caught inside each task, so this mostly
                                // just waits for all of them.
                                await Task.WhenAll(installTasks);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Install offline network driver fail.");
            }
        }

        /// <summary>
        /// Resolves the batch path under the unzip folder and asks the service to run it with an
        /// empty second argument; a failure is logged and does not stop the rest. Every call then
        /// decrements the shared counter, and the call that reaches zero writes the installed
        /// marker file and closes the no-button dialog on the UI thread.
        /// </summary>
        public async Task RunInstallAndThenDoSomethingAsync(UpdatableDriver updatableDriver)
        {
            var programFileInstallPath = System.IO.Path.Combine(AppParameter.UnzipDest, updatableDriver.InstallBatchFilePath);
            _logger.Trace("programFileInstallPath: " + programFileInstallPath);
            try
            {
                // GetFullPath makes the combined path absolute, resolving a relative unzip folder
                // against the current directory.
                await _connector.ConnectServiceAsyncWithArgs(ServiceType.UPDATE_REPOADB, new string[] { System.IO.Path.GetFullPath(programFileInstallPath), "" });
            }
            catch (Exception e)
            {
                _logger.Error(e, "Install offline driver fail: " + updatableDriver.Name);
            }
            _pendingOfflineInstallCount--;
            if (_pendingOfflineInstallCount == 0)
            {
                File.Create(AppParameter.OfflineInstalledPath).Dispose();
                _dispatcher.Dispatch(() =>
                {
                    _logger.Debug("Close No Button Dialog");
                    _messenger.Send(new string[] { "CloseNoButtonDialog", "" });
                });
            }
        }
        private bool HasDetectDriverToInstall(List<UpdatableDriver> updatableDrivers)
        {
            // An empty list skips the dialog and the installs.
            if (updatableDrivers.Count > 0)
            {
                _logger.Debug("Has Detect offline Driver To Install");
                return true;
            }
            else
            {
                _logger.Debug("No offline Driver To Install");
                return false;

            }
        }

        private List<UpdatableDriver> GetOfflineDrivers()
        {
            _logger.Info("Get Offline Drivers from config");
            // Offline drivers come from the update checker's task list, read after the offline
            // archive is unzipped.
            return _updateChecker.GetUpdateTask().ToList();
        }

        private bool CheckIsNetworkDriverInstalled()
        {
            _logger.Info("Check network driver is YB or not");
            // True exactly when the problem device list is empty, so any problem device, network
            // related or not, leads to an offline install attempt.
            return !_machineInfo.GetProblemDeviceList().Any();
        }

        private static bool AnyProblemDevices(IList<ProblemDeviceInformation> devices)
        {
            // The problem code is matched as a substring of its text, not compared as a number.
            return devices.Any(device => device.ProblemCode.Contains("28"));
        }

        private static bool IsDeviceNetworkRelated(ProblemDeviceInformation device)
        {
            // Case-sensitive substring checks on the description; "Net" or "Adapter" alone is
            // enough, so "Display Adapter" also matches.
            return device.Description.Contains("Net") || device.Description.Contains("Network") ||
                   device.Description.Contains("Ethernet") || device.Description.Contains("Wireless") ||
                   device.Description.Contains("Wi-Fi") || device.Description.Contains("LAN") ||
                   device.Description.Contains("WLAN") || device.Description.Contains("Adapter");
        }

        private void ShowInstallInternetDriver()
        {
            // Messages are string arrays of a command and a resource key; this one opens the
            // dialog that RunInstallAndThenDoSomethingAsync closes.
            _dispatcher.Dispatch(() =>
            {
                _messenger.Send(new string[] { "ShowNoButtonDialog",
                        "InstallingNetworkDriver" }
                );
            });
        }

        private void ShowOptimizeInternetDriver()
        {
            // Called from AppendUiComponents on the build task, hence the dispatcher.
            _dispatcher.Dispatch(() =>
            {
                _messenger.Send(new string[] { "ShowNoButtonDialog",
                        "OptimizingNetworkDriver" }
                );
            });
        }

        private void PopUpUnfinshedHintToast()
        {
            var text = _toastTitleAndContent.GetToastUnfinishedHintText();
            var toast = _toastNotificationFactory.CreateToast(text);
            // Grouped so download and error toasts can remove it from the action center by group
            // name.
            toast.Group = ToastGroupType.UnfinishedHintToast.ToString();
            _toastManager.Show(toast);
        }

        private void PopupInstallingToast()
        {
            // Removes the downloading group first so only the installing toast remains.
            _toastManager.RemoveFromActionCenter(ToastGroupType.DownloadingToast.ToString());
            var text = _toastTitleAndContent.GetToastInstallingText();
            var toast = _toastNotificationFactory.CreateToast(text);
            toast.Group = ToastGroupType.InstallingToast.ToString();
            _toastManager.Show(toast);
        }

        private void PopupErrorToast()
        {
            _countErrorToast++;
            _toastManager.RemoveFromActionCenter(ToastGroupType.UnfinishedHintToast.ToString());
            // The text is built from the current HappenedErrors and shown as a Reminder-scenario
            // toast.
            var text = _toastTitleAndContent.GetToastErrorText(Status.HappenedErrors);
            var toast = _toastNotificationFactory.CreateToast(text, ToastScenario.Reminder,
                true);
            toast.Tag = $"{ToastGroupType.ErrorToast}{_countErrorToast}";
            _toastManager.Show(toast);
        }

        private void Resume<T>() where T : UpdatableTarget
        {
            // Selects targets of type T in USER_PAUSED state with IsPause set, clears IsPause and
            // writes back only State and IsPause through the UpdatableTarget repository.
            _repo.GetUpdateRepository<T>()
                .Read()
                .Where(x => x.State == (int)ConstantValue.TaskState.USER_PAUSED && x.IsPause)
                .ToList()
                .GetTargets<T>()
                .ForEach(x =>
                    {
                        x.IsPause = false;
                        _repo.GetUpdateRepository<UpdatableTarget>().Update(x, x => x.State, x => x.IsPause);
                    }
                );
        }

        private void CleanNormalError()
        {
            // Unlike CleanErrors, leaves the in-memory HappenedErrors and only cleans normal
            // errors in storage.
            _repoService.CleanNormalErrorsTask<UpdatableDriver>();
            _repoService.CleanNormalErrorsTask<UpdatableWindowsKB>();
        }
    }
}
