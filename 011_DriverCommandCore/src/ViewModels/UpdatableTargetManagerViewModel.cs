/*
 * Keeps the lists of driver and Windows KB update targets in step with incoming device status
 * messages, starts and cancels their updates, and reacts to the task consumer's events until a
 * batch ends. A DeviceStatus message rebuilds or patches the lists. Commands, message actions or a
 * confirmation dialog then start targets through UpdateSpecifiedTargets, which checks disk space
 * first. DownloadAdded, DownloadDone, UpdateCanceled, UpdateDone and UpdateError adjust a shared
 * expected-download-size total and a progress timer that polls every target. When the consumer
 * reports finished, the installed-driver JSON and product-code cache are written, and a reboot
 * dialog, a reboot toast or an error status follows. The reboot path can recycle downloaded
 * folders, records feedback, schedules a run-once restart and sends a RequestReboot message.
 */
using DalneLia.FileSystem.IO;
using DalneLia.Repository;
using DalneLia.UI.Interface;
using DalneLia.UI.Interface.Dialog;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels.UpdateComponents;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Toolkit.Uwp.Notifications;
using Microsoft.VisualBasic.FileIO;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation.Collections;
using Windows.UI.Notifications;
using DalneLia;
using DalneLia.Registry;
using DalneLia.IO;
using DriverCommand.Core.Models.Update;
using DriverCommand.Models;
using ILogger = NLog.ILogger;

namespace DriverCommand.Core.ViewModels
{
    /// <summary>
    /// Binding state lives in IsUpdating, IsDownloading and the two target lists. Every UI-facing
    /// change is routed through the injected dispatcher, because task consumer events and the
    /// progress timer fire on other threads.
    /// </summary>
    public class UpdatableTargetManagerViewModel : ObservableRecipient
    {
        private readonly ITaskConsumer _taskConsumer;
        private readonly IDispatcherService _dispatcher;
        private readonly IDialogMessageService<DialogMessageType> _dialogService;
        private readonly ILogger _logger;
        private readonly IToastManager _toastManager;
        private readonly IFileSystemManager _fileSystemInfo;
        private readonly IRepositoryParameter _repo;
        private readonly IToastNotificationFactory _toastNotificationFactory;
        private readonly IToastTitleAndContent _toastTitleAndContent;
        private readonly IMessenger _messenger;
        private readonly IWindowsUpdate _windowsUpdater;
        private readonly IRefilterDriver _refilterDriver;
        private readonly IConnection _connection;
        private readonly StatusViewModel _statusVM;
        private readonly UpdatableHistoryViewModel _updatableHistoryViewModel;
        private readonly SettingsViewModel _settingsViewModel;
        /// <summary>
        /// Priority value that marks a driver target as the graphics driver.
        /// SetIsUpdatingGraphicsDriver compares each task's Priority with it.
        /// </summary>
        private readonly int _graphicsDriverPriority;
        /// <summary>
        /// Taken by AddDwnloadSize, and through it ReduceDwnloadSize, so that concurrent event
        /// handlers do not lose additions to _expectedDownloadSize.
        /// </summary>
        private readonly object _downloadSizeLock = new object();
        /// <summary>
        /// Period of the progress timer. The first tick fires at once (due time 0), then every 2000
        /// ms until no target is Downloading or ReadyToDownload.
        /// </summary>
        private static readonly int _updateDriverDownloadingStatusIntervalInMilliSec = 2000;
        /// <summary>
        /// Product codes of targets that finished updating. The list starts from the cache file.
        /// The first UpdateDone of this instance replaces it, so codes cached earlier are dropped
        /// once a new update completes. It is written back when updating ends and names the
        /// download folders recycled before a reboot.
        /// </summary>
        private List<string> _updatedTaskProductCode;
        /// <summary>
        /// Reads and writes _updatedTaskProductCode as JSON at
        /// PathParameter.UpdatedDriverCachePath.
        /// </summary>
        private JsonFileStream<List<string>> _updatedDriverCacheStream = new JsonFileStream<List<string>>();
        /// <summary>
        /// Last DeviceStatus received by RefreshUpdatableTargets. It is null until the first status
        /// message arrives, which is why SetIsUpdatingGraphicsDriver tests it.
        /// </summary>
        private DeviceStatus _status;
        /// <summary>
        /// Running total of FileSize for targets whose download was accepted and that have not yet
        /// finished, been cancelled or failed. Example: two accepted targets of 200 and 300 give
        /// 500. An UpdateDone for the 200 one leaves 300. CheckIsUpdateFinishedAndDoAction resets
        /// it to 0.
        /// </summary>
        private double _expectedDownloadSize = 0;
        /// <summary>
        /// Single progress-polling timer. OnTargetDownloadAdded creates it only while it is null.
        /// UpdateUpdatingStatus disposes it and nulls it once nothing is Downloading or
        /// ReadyToDownload.
        /// </summary>
        private Timer _downloadProgressQueryingTimer;

        /// <summary>
        /// Every dependency is injected. The constructor also subscribes to toast activation and to
        /// the task consumer and messenger, so the instance receives events for as long as those
        /// sources hold it.
        /// </summary>
        public UpdatableTargetManagerViewModel(
            ITaskConsumer taskConsumer,
            IWindowsUpdate windowsUpdater,
            IDispatcherService dispatcher,
            IMessenger messenger,
            IDialogMessageService<DialogMessageType> dialogService,
            IToastManager toastManager,
            IFileSystemManager fileSystemInfo,
            IToastNotificationFactory toastNotificationFactory,
            IRepositoryParameter repo,
            IToastTitleAndContent toastTitleAndContent,
            ILogger logger,
            IRefilterDriver refilterDriver,
            StatusViewModel statusViewModel,
            UpdatableHistoryViewModel updatableHistoryViewModel,
            IConnection connection,
            SettingsViewModel settingsViewModel) : base(messenger)
        {
            // Any exception here is logged and swallowed, so the object is still returned to its
            // creator.
            try
            {
                _windowsUpdater = windowsUpdater;
                _toastNotificationFactory = toastNotificationFactory;
                _updatableHistoryViewModel = updatableHistoryViewModel;
                _toastTitleAndContent = toastTitleAndContent;
                _repo = repo;
                _logger = logger;
                _taskConsumer = taskConsumer;
                _dispatcher = dispatcher;
                _dialogService = dialogService;
                _toastManager = toastManager;
                _fileSystemInfo = fileSystemInfo;
                _statusVM = statusViewModel;
                _messenger = messenger;
                _refilterDriver = refilterDriver;
                // Obtained once through StatusViewModel's static helper for the Graphics category,
                // and fixed for the lifetime of this instance.
                _graphicsDriverPriority = StatusViewModel.GetGraphicsDriverPriority(DriverCategory.Graphics);
                // Toast button clicks come back through OnToastActivated, which starts one of the
                // two reboot paths.
                _toastManager.OnActivated += OnToastActivated;
                _connection = connection;
                _settingsViewModel = settingsViewModel;
                // A null result from the cache read falls back to an empty list, so later Add and
                // Count calls have a list to work on.
                _updatedTaskProductCode = _updatedDriverCacheStream
                    .ReadFile(PathParameter.UpdatedDriverCachePath) ??
                    new List<string>();

                // The handlers wired here and in the next two calls use the fields assigned above,
                // so these calls stay after the assignments.
                RegisterTaskConsumerEvent();
                SetupMessenger();
                SetupCommand();
                // Lets StatusViewModel trigger the same recycle-then-reboot path that the reboot
                // dialog's primary button uses.
                _statusVM.CallRestartAction = new Action(RebootAndRecycleDriversAfterUpdate);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error occurred in constructor of updatable target manager.");
            }
        }

        /// <summary>
        /// Assigned in SetupCommand. The bound list is sorted in place by UpdateSpecifiedTargets
        /// before its targets start.
        /// </summary>
        public RelayCommand<List<UpdatableTargetViewModel>> UpdateSelectedTarget { get; private set; }
        public RelayCommand<List<UpdatableTargetViewModel>> CancelUpdateSelectedTargets { get; private set; }
        /// <summary>
        /// True only when the last received status asks to Install, Update or Reinstall. It reads
        /// _status, which stays null until a DeviceStatus message has arrived.
        /// </summary>
        public bool CanSingleUpdate => _status.UpdateCTA is DeviceCTA.Install or DeviceCTA.Update or DeviceCTA.Reinstall;
        private List<UpdatableDriverViewModel> _updatableDrivers = new List<UpdatableDriverViewModel>();

        private bool _isUpdating;
        private bool _isDownloading;
        private bool _isPause;
        /// <summary>
        /// Observable copy of _updatableDrivers for binding. It is rebuilt only when
        /// UpdatableDrivers is assigned, not when that list is changed in place.
        /// </summary>
        private ObservableCollection<UpdatableDriverViewModel> _updatableDriversSource;
        /// <summary>
        /// KB targets have no observable copy. RefreshUpdatableTargets reassigns a ToList copy to
        /// raise a change notification.
        /// </summary>
        private List<UpdatableWindowsKBViewModel> _updatableKBs = new List<UpdatableWindowsKBViewModel>();
        /// <summary>
        /// Distinct error codes from failed targets in the current batch. Code touching it locks on
        /// the list itself, because UpdateError can fire on worker threads.
        /// </summary>
        private List<UpdateErrorCode> _updateErrorCodes = new List<UpdateErrorCode>();
        /// <summary>
        /// Serialises progress-timer callbacks. A System.Threading.Timer can start a new callback
        /// on the thread pool while the previous one is still running.
        /// </summary>
        private object _updateDownloadProgressLock = new object();
        /// <summary>
        /// True until the first progress tick of a batch. That tick shows the starting progress
        /// data instead of computed figures. UpdateUpdatingStatus sets it back to true when
        /// downloads end, so the next batch starts the same way.
        /// </summary>
        private bool _isFirstPopUpDownloadProgressToast = true;

        /// <summary>
        /// Derived from the task consumer: CheckIsUpdateFinishedAndDoAction and
        /// UpdateUpdatingStatus set it to !IsFinished on the dispatcher.
        /// </summary>
        public bool IsUpdating
        {
            get => _isUpdating;
            set
            {
                SetProperty(ref _isUpdating, value);
                // The status says Updating while the task consumer has work, so pause can act.
                if (_statusVM.Status != null)
                    _statusVM.Status.IsUpdating = value;
            }
        }

        /// <summary>
        /// Mirrors _taskConsumer.IsDownloading. It is set on the dispatcher alongside IsUpdating.
        /// </summary>
        public bool IsDownloading
        {
            get => _isDownloading;
            set => SetProperty(ref _isDownloading, value);
        }

        /// <summary>
        /// Reads StatusViewModel's pause flag and raises no change notification of its own.
        /// </summary>
        public bool IsPause => _statusVM.IsPause;

        /// <summary>
        /// Adding, replacing or clearing items in the returned list changes nothing the UI sees.
        /// The code therefore reassigns UpdatableDrivers = UpdatableDrivers.ToList() on the
        /// dispatcher after such edits.
        /// </summary>
        public List<UpdatableDriverViewModel> UpdatableDrivers
        {
            get => _updatableDrivers;
            set
            {
                // UpdatableDriversSource is built from the list being assigned.
                UpdatableDriversSource = new ObservableCollection<UpdatableDriverViewModel>(value);
                // SetProperty raises a change only when the reference differs, which a ToList copy
                // always satisfies. The observable source above is rebuilt even when the same
                // reference is assigned.
                SetProperty(ref _updatableDrivers, value);
            }
        }

        /// <summary>
        /// Raises its change notification on every assignment, with no equality check.
        /// </summary>
        public ObservableCollection<UpdatableDriverViewModel> UpdatableDriversSource
        {
            get => _updatableDriversSource;
            set
            {
                _updatableDriversSource = value;
                OnPropertyChanged(nameof(UpdatableDriversSource));
            }
        }

        /// <summary>
        /// Like UpdatableDrivers, in-place Add or Clear on this list raises no notification.
        /// </summary>
        public List<UpdatableWindowsKBViewModel> UpdatableWindowsKBs
        {
            get => _updatableKBs;
            set => SetProperty(ref _updatableKBs, value);
        }

        /// <summary>
        /// Builds a new list on every read, drivers first and then KBs, each passed through
        /// GetTargets. Callers may sort or filter the result without touching the stored lists.
        /// </summary>
        public List<UpdatableTargetViewModel> AllTargets
        {
            get
            {
                var result = new List<UpdatableTargetViewModel>();
                result.AddRange(UpdatableDrivers.GetTargets());
                result.AddRange(UpdatableWindowsKBs.GetTargets());
                return result;
            }
        }

        /// <summary>
        /// Set to true by the first UpdateDone. Nothing in this class sets it back to false.
        /// </summary>
        public bool HasAnyFinishedTargetUpdates { get; private set; }

        /// <summary>
        /// Assigned from GetInstalledDriverDictionary each time a batch ends.
        /// </summary>
        public Dictionary<string, InstalledDriver> InstalledDriverDictionary { get; set; }

        /// <summary>
        /// Shared by all instances. It reads and writes the installed-driver JSON at
        /// AppParameter.InstalledDriverListPath.
        /// </summary>
        private static readonly IFileStream<Dictionary<string, InstalledDriver>> _fileStreamInstalledDriver =
        new JsonFileStream<Dictionary<string, InstalledDriver>>();

        /// <summary>
        /// Every target gets the same Resume flag, chosen from the status's UpdateCTA. Install,
        /// Reinstall and Update pass false; any other value passes true. _statusVM.Status is read
        /// again for each target.
        /// </summary>
        public void ResumeAllDownload()
        {
            AllTargets.ForEach(x =>
            {
                switch (_statusVM.Status.UpdateCTA)
                {
                    case DeviceCTA.Install:
                    case DeviceCTA.Reinstall:
                    case DeviceCTA.Update:
                        x.Resume(false);
                        break;
                    default:
                        x.Resume(true);
                        break;
                }
            });
        }

        public void UpdateAllTargets()
        {
            ExecuteUpdateAllTargets();
        }

        /// <summary>
        /// Reinstalls targets whose category appears in the given list, going through the same
        /// disk-space check as any other start.
        /// </summary>
        public void UpdateFixedTargets(List<DriverCategory> fixedDiverInfoList)
        {
            _logger.Trace("AllTargets count: " + UpdatableDrivers.Count().ToString());
            // A target matches when its Target.CategoryName equals a category's ToString() text.
            // For example, DriverCategory.Graphics matches a CategoryName of "Graphics" and
            // nothing else.
            var fixedDrivers = AllTargets.Where(x => fixedDiverInfoList.Any(y => y.ToString() == x.Target.CategoryName)).ToList();
            if (fixedDrivers.Count != 0)
            {
                foreach(var driver in fixedDrivers)
                {
                    _logger.Trace("reinstall driver name: " + driver.Name);
                }
            } else
            {
                _logger.Trace("fixedDrivers is empty.");
            }

            // An empty selection starts nothing and shows no disk-space hint.
            if (fixedDrivers.Count != 0)
            {
                UpdateSpecifiedTargets(fixedDrivers);
            }
        }

        /// <summary>
        /// Raises a change for IsUpdating on the UI thread without altering the value, so bindings
        /// read it again.
        /// </summary>
        public void RaiseIsUpdatingPropertyChanged()
        {
            _dispatcher.Dispatch(() =>
            {
                OnPropertyChanged(nameof(IsUpdating));
            });
        }

        /// <summary>
        /// DownloadDone only re-evaluates the timer and flags. The expected size for that target is
        /// subtracted later, on UpdateDone, cancellation or error.
        /// </summary>
        private void RegisterTaskConsumerEvent()
        {
            _taskConsumer.DownloadAdded += addedTask => OnTargetDownloadAdded(addedTask);
            // A finished download may be the last one in flight, so UpdateUpdatingStatus can stop
            // the progress timer here.
            _taskConsumer.DownloadDone += _ => UpdateUpdatingStatus();
            _taskConsumer.UpdateCanceled += cancelledTask => OnTargetCancelled(cancelledTask);
            _taskConsumer.UpdateDone += doneTask => OnTargetUpdateDone(doneTask);
            _taskConsumer.UpdateError += errorTask => OnTargetErrorHappened(errorTask);
        }

        /// <summary>
        /// Each registration is keyed by message type, and the first one also by a token. A
        /// DeviceStatus refreshes the targets, a MessageAction may start updates, a
        /// List&lt;DriverCategory&gt; reinstalls those categories, and a string message resets
        /// every target.
        /// </summary>
        private void SetupMessenger()
        {
            // Only messages sent with RemoveUpdatableTargetToken reach this handler. Their
            // AppSettings payload is ignored.
            Messenger.Register<object, AppSettings, string>(
                this, MessageTokenParameter.RemoveUpdatableTargetToken,
                (Object _, AppSettings _) => RemoveUnfinishedTasksInDbAndClearUpdatableDriversInMemory());

            Messenger.Register<DeviceStatus>(this, (_, status) =>
            {
                RefreshUpdatableTargets(status);
            });

            Messenger.Register<object, MessageAction>(this, (_, x) => InvokeMessageAction(x));
            // The payload is ignored. Receiving any string message on the default channel is
            // enough to put every target back to Idle with no error.
            Messenger.Register<object, string>(this, (_, _) => ResetTargetStatus());
            Messenger.Register<object, List<DriverCategory>>(this, (_, list) => UpdateFixedTargets(list));
        }

        /// <summary>
        /// The commands call the private methods directly and have no can-execute predicate.
        /// </summary>
        private void SetupCommand()
        {
            UpdateSelectedTarget = new RelayCommand<List<UpdatableTargetViewModel>>(UpdateSpecifiedTargets);
            CancelUpdateSelectedTargets = new RelayCommand<List<UpdatableTargetViewModel>>(ExecuteCancelDownloadDriver);
        }

        /// <summary>
        /// Runs for each completed target: it clears the graphics flag, records the product code,
        /// subtracts the target's size and stores its update time in the history view model, then
        /// checks whether the whole batch is over.
        /// </summary>
        private void OnTargetUpdateDone(IUpdatable doneTask)
        {
            SetIsUpdatingGraphicsDriver(doneTask, false);
            // On the first completion of this instance the cached codes are discarded, so the
            // cache only lists codes from the current run's updates.
            if (!HasAnyFinishedTargetUpdates)
            {
                _updatedTaskProductCode = new List<string>();
            }

            HasAnyFinishedTargetUpdates = true;
            _logger.Trace($"{doneTask} was updated.");
            _updatedTaskProductCode.Add(doneTask.ProductCode);
            ReduceDwnloadSize(doneTask.FileSize);

            // The cast requires the completed task to be an UpdatableTargetViewModel. Its
            // Target.UpdatedTime is the time shown as the latest update.
            var currentUpdatedDateTime = ((UpdatableTargetViewModel)doneTask).Target.UpdatedTime;
            try
            {
                // The value is formatted as year/month/day with a 24-hour time. Only
                // ArgumentException is caught, and it is logged.
                _updatableHistoryViewModel.LatestUpdatedDate = Convert.ToDateTime(currentUpdatedDateTime).ToString("yyyy/MM/dd HH:mm:ss");
            }
            catch (ArgumentException ex)
            {
                _logger.Error(ex, "[DB] Invalid to insert into updated history in database");
            }

            CheckIsUpdateFinishedAndDoAction();
        }

        /// <summary>
        /// Merges the finished drivers reported by _refilterDriver.IsRecovered into the JSON file
        /// under the fixed key "model name is not needed", then writes the file. When IsRecovered
        /// reports nothing, the file is left alone and an empty dictionary is returned.
        /// </summary>
        private Dictionary<string, InstalledDriver> GetInstalledDriverDictionary(List<UpdatableDriverViewModel> updatableDrivers)
        {
            List<InstalledDriverContent> installedDriverList = new List<InstalledDriverContent>();
            Dictionary<string, InstalledDriver> installedDriverDictionary = new Dictionary<string, InstalledDriver>();
            var downloadedDriver = _refilterDriver.IsRecovered(updatableDrivers);
            // Only the drivers returned here reach the file. The installedDriverList built below
            // is used only when no file exists yet.
            if (downloadedDriver.Any())
            {
                foreach (var driver in downloadedDriver)
                {
                    installedDriverList.Add(new InstalledDriverContent()
                    {
                        DriverName = driver.DriverName,
                        Version = driver.Version
                    });
                }
                // With an existing file, only the entry under the fixed key is merged. Other keys
                // are written back unchanged.
                if (File.Exists(AppParameter.InstalledDriverListPath))
                {
                    installedDriverDictionary = _fileStreamInstalledDriver.ReadFile(AppParameter.InstalledDriverListPath);
                    // Enumerates a ToList copy of the dictionary and stops at the first matching
                    // key through the break further down.
                    foreach (var InstalledDriver in installedDriverDictionary.ToList())
                    {
                        // Merge example: stored [A 1.0, B 2.0] with reported A 1.5 and C 3.0. A is
                        // overwritten to 1.5. C matches nothing, the index reaches 2, and C is
                        // appended, giving [A 1.5, B 2.0, C 3.0].
                        if (InstalledDriver.Key == "model name is not needed")
                        {
                            var OldDriver = InstalledDriver.Value;
                            foreach (var Driver in downloadedDriver)
                            {
                                var index = 0;
                                // Walks the stored list for this driver. A same-name entry takes
                                // this version. Reaching the last index with no name match appends
                                // a new entry.
                                foreach (var OldInstalledDriver in OldDriver.InstalledDriverList.ToList())
                                {
                                    if (Driver.DriverName == OldInstalledDriver.DriverName)
                                    {
                                        _logger.Trace("Update existed driver with higher version: " + Driver.DriverName + ", version: " + Driver.Version);
                                        OldInstalledDriver.Version = Driver.Version;
                                        break;
                                    }
                                    index += 1;
                                    if (index == OldDriver.InstalledDriverList.Count)
                                    {
                                        _logger.Trace("Add new driver to json file: " + Driver.DriverName + ", version: " + Driver.Version);
                                        OldDriver.InstalledDriverList.Add(new InstalledDriverContent()
                                        {
                                            DriverName = Driver.DriverName,
                                            Version = Driver.Version
                                        });
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // With no file yet, a single entry under the fixed key is created from the
                    // reported drivers' names and versions.
                    installedDriverDictionary.Add("model name is not needed", new InstalledDriver()
                    {
                        InstalledDriverList = installedDriverList
                    });
                }
                _logger.Debug("Add driver to InstalledDriverJson with new selected model");
                // The last argument is passed as true on every write from here. Its meaning
                // belongs to JsonFileStream.
                _fileStreamInstalledDriver.WriteFile(installedDriverDictionary, AppParameter.InstalledDriverListPath, true);
            }
            return installedDriverDictionary;
        }

        /// <summary>
        /// Accepts or rejects one download the task consumer has queued. The space check uses the
        /// total expected before this task's own size is added. Example: 300 already expected and a
        /// new 200 task are checked as 300, and the total then becomes 500.
        /// </summary>
        private void OnTargetDownloadAdded(IUpdatable addedTask)
        {
            try
            {
                if (_fileSystemInfo.HasEnoughDriveSpace(
                    _expectedDownloadSize,
                    UpdatableTargetViewModel.DownloadRootPath))
                {
                    // The size is counted only for accepted tasks, and the cancel, error and done
                    // handlers subtract it again.
                    AddDwnloadSize(addedTask.FileSize);
                    SetIsUpdatingGraphicsDriver(addedTask, true);
                    // Only one progress timer exists at a time. UpdateUpdatingStatus disposes it
                    // and sets it back to null when no target is Downloading or ReadyToDownload.
                    if (_downloadProgressQueryingTimer == null)
                    {
                        _logger.Debug("Start timer to monitor downloading status.");
                        _downloadProgressQueryingTimer = new Timer(
                            UpdateDriverDownloadingStatus,
                            null,
                            0,
                            _updateDriverDownloadingStatusIntervalInMilliSec);
                    }
                }
                else
                {
                    // A rejected task is cancelled and the insufficient-space message is shown.
                    // Its size was never added.
                    addedTask.CancelDownload();
                    HintInsufficientDownloadSpace();
                }

                // Runs whether the task was accepted or rejected, so the flags and timer match the
                // new set of states.
                UpdateUpdatingStatus();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception occurred while adding driver for downloading. Exception: ");
            }
        }

        /// <summary>
        /// Order matters: the size is subtracted and the timer re-checked before the finish check.
        /// A batch that ends in a cancellation still writes the caches and can show the reboot
        /// prompt.
        /// </summary>
        private void OnTargetCancelled(IUpdatable cancelledTask)
        {
            _logger.Trace($"{cancelledTask} has been cancelled and ready to update status.");
            SetIsUpdatingGraphicsDriver(cancelledTask, false);
            ReduceDwnloadSize(cancelledTask.FileSize);
            UpdateUpdatingStatus();
            _logger.Debug("Check if there is any update-finished driver(s)");
            CheckIsUpdateFinishedAndDoAction();
        }

        /// <summary>
        /// Unlike cancellation, an error does not re-check the progress timer here. The error code
        /// is kept once, so two targets failing with the same code add a single entry.
        /// </summary>
        private void OnTargetErrorHappened(IUpdatable errorTask)
        {
            _logger.Trace("Error is happened " + errorTask.Name);
            SetIsUpdatingGraphicsDriver(errorTask, false);
            ReduceDwnloadSize(errorTask.FileSize);

            lock (_updateErrorCodes)
            {
                if (!_updateErrorCodes.Contains(errorTask.ErrorCode))
                {
                    _updateErrorCodes.Add(errorTask.ErrorCode);
                }
            }

            CheckIsUpdateFinishedAndDoAction();
        }

        /// <summary>
        /// Only the two reboot actions are handled. Any other toast action is logged and ignored.
        /// </summary>
        private void OnToastActivated(ToastAction toastAction, ToastArguments argument)
        {
            _logger.Trace($"Receive toast activated event in UpdatableDriverManagerViewModel with argument [{toastAction}].");
            if (toastAction == ToastAction.RebootAfterClear)
            {
                // RebootAfterClear also recycles downloaded folders. RebootDirectly only records feedback
                // and schedules the restart.
                RebootAndRecycleDriversAfterUpdate();
            }
            else if (toastAction == ToastAction.RebootDirectly)
            {
                RebootAfterUpdate();
            }
        }

        /// <summary>
        /// Only driver view models carrying the graphics priority change the flag. KB targets and
        /// other drivers are ignored, as is every call made before a status has arrived.
        /// </summary>
        private void SetIsUpdatingGraphicsDriver(IUpdatable updateTask, bool isUpdatingGraphicsDriver)
        {
            if (_status != null && updateTask is UpdatableDriverViewModel && updateTask.Priority == _graphicsDriverPriority)
            {
                _status.IsUpdatingGraphicsDriver = isUpdatingGraphicsDriver;
            }
        }

        /// <summary>
        /// Runs on the dispatcher and returns what Dispatch returns. While the consumer still has
        /// work, only the flags are refreshed. Once it is finished, the installed-driver JSON and
        /// product-code cache are written, the expected size is reset, and the reboot or error
        /// outcome is chosen.
        /// </summary>
        private bool CheckIsUpdateFinishedAndDoAction()
        {
            return _dispatcher.Dispatch(() =>
            {
                // Both flags come from the consumer, not from the target lists, so the decision
                // below follows the consumer's view of completion.
                IsUpdating = !_taskConsumer.IsFinished;
                IsDownloading = _taskConsumer.IsDownloading;

                if (!IsUpdating)
                {
                    // Only drivers in the Finished state go into the installed-driver JSON.
                    var updatedDrivers = UpdatableDrivers.Where(x => x.State == UpdateState.Finished).ToList();
                    // Runs at the end of every batch, including batches where nothing finished. In
                    // that case IsRecovered gets an empty list.
                    InstalledDriverDictionary = GetInstalledDriverDictionary(updatedDrivers);
                    try
                    {
                        _logger.Debug("Write updatedTaskProductCode to file: " + PathParameter.UpdatedDriverCachePath);
                        // A failed write is logged and the finish handling continues.
                        _updatedDriverCacheStream.WriteFile(_updatedTaskProductCode, PathParameter.UpdatedDriverCachePath);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, $"Cannot record the updated task correctly [{PathParameter.UpdatedDriverCachePath}] in update finish process.");
                    }
                    // Starts the next batch's total from zero, whatever sizes the handlers have
                    // added or subtracted so far.
                    _expectedDownloadSize = 0;
                    // Outcome table: something finished with errors leads to the error path.
                    // Something finished without errors leads to a reboot toast in background
                    // mode, or a reboot dialog in UI mode unless paused. Nothing finished with
                    // errors leads to the error path. Nothing finished and no errors does nothing.
                    if (HasAnyFinishedTargetUpdates)
                    {
                        _logger.Debug("One or more drivers has been updated. Pop up reboot dialog/Toast.");
                        if (_updateErrorCodes != null && _updateErrorCodes.Any())
                        {
                            OnErrorOccurredWhenUpdateFinished();
                            return;
                        }

                        _logger.Debug("Driver updated successfully. Notify user to reboot.");
                        if (_statusVM.IsBackgroundMode)
                        {
                            _logger.Trace("App in background mode, show Reboot Toast.");
                            ShowRebootToast(true, false);
                        }
                        else
                        {
                            _logger.Debug("App in UI mode, pop up Reboot dialog.");

                            // While StatusViewModel reports a pause, no reboot dialog appears.
                            // HasAnyFinishedTargetUpdates stays true for the next finish check.
                            if (!IsPause)
                            {
                                ShowRebootUIDialog();
                            }
                        }
                    }
                    else
                    {
                        if (_updateErrorCodes != null && _updateErrorCodes.Any())
                        {
                            OnErrorOccurredWhenUpdateFinished();
                        }
                        else
                        {
                            _logger.Debug("No any driver finishes updating. Do nothing.");
                            return;
                        }
                    }
                }
                else
                {
                    _logger.Debug("App is still updating driver(s). Do nothing.");
                    return;
                }
            });
        }

        /// <summary>
        /// Moves the collected error codes into StatusViewModel. In background mode it also shows
        /// the reboot toast, because at least one update may still need a restart.
        /// </summary>
        private void OnErrorOccurredWhenUpdateFinished()
        {
            _logger.Debug("Error occurred while updating. Update StatusViewModel.");
            List<UpdateErrorCode> updateErrorCodes;
            lock (_updateErrorCodes)
            {
                // The status takes this batch's errors, and the next batch starts with none.
                updateErrorCodes = _updateErrorCodes.ToList();
                _updateErrorCodes.Clear();
            }
            // StatusViewModel receives a copy taken under the lock, so it does not share the list
            // later batches add to.
            _statusVM.UpdateErrorStatus(updateErrorCodes);
            if (_statusVM.IsBackgroundMode)
            {
                _logger.Debug($"IsBackgroundMode TRUE when error occured, Show Reboot Toast.");
                ShowRebootToast(true, false);
            }
        }

        /// <summary>
        /// Called on download added, download done and cancellation. It stops the progress timer
        /// and pushes the finished progress data once no target is waiting for or receiving a
        /// download, then refreshes the flags on the dispatcher.
        /// </summary>
        private void UpdateUpdatingStatus()
        {
            try
            {
                // "Done downloading" means no driver or KB is Downloading or ReadyToDownload. Installing
                // or failed states do not keep the timer alive.
                if (!_updatableDrivers.Any(x => x.State == UpdateState.Downloading || x.State == UpdateState.ReadyToDownload) &&
                    !_updatableKBs.Any(x => x.State == UpdateState.Downloading || x.State == UpdateState.ReadyToDownload))
                {
                    _logger.Debug("All drivers have been downloaded. Destroy timer.");
                    _downloadProgressQueryingTimer?.Dispose();
                    _downloadProgressQueryingTimer = null;

                    // The finished data is shown with the current first-toast flag, and that flag
                    // is then reset for the next batch.
                    var downloadProgressDataForDisplay = DownloadProgressData.GetFinishedDownloadProgressData();
                    _statusVM.UpdateDownloadingStatus(downloadProgressDataForDisplay, _isFirstPopUpDownloadProgressToast);
                    _isFirstPopUpDownloadProgressToast = true;
                }

                // The flag update is queued on the dispatcher even when downloads are still in
                // progress, so callers on worker threads never touch bound properties directly.
                _dispatcher.Dispatch(() =>
                {
                    IsUpdating = !_taskConsumer.IsFinished;
                    IsDownloading = _taskConsumer.IsDownloading;
                });
            }
            catch (Exception e)
            {
                _logger.Error(e, "Exception occurred while updating update status.");
            }
        }

        /// <summary>
        /// Starts every driver and KB through the same disk-space check as a selection.
        /// </summary>
        private void ExecuteUpdateAllTargets()
        {
            UpdateSpecifiedTargets(AllTargets);
        }

        /// <summary>
        /// Backs the CancelUpdateSelectedTargets command. Targets in any state other than
        /// ReadyToDownload or Downloading are left untouched.
        /// </summary>
        private void ExecuteCancelDownloadDriver(List<UpdatableTargetViewModel> updatables)
        {
            _logger.Trace("Cancel drivers: " + string.Join(", ", updatables));

            // Each filter is copied with ToList before cancelling, because Cancel changes State
            // and would otherwise alter the sequence being enumerated. ReadyToDownload targets are
            // cancelled before Downloading ones.
            updatables
                .Where(x => x.State == UpdateState.ReadyToDownload)
                .ToList()
                .ForEach(x => x.Cancel.Execute(null));

            updatables
                .Where(x => x.State == UpdateState.Downloading)
                .ToList()
                .ForEach(x => x.Cancel.Execute(null));

            // IsDownloading itself is not recomputed here. The notification only makes bindings
            // read it again after the cancellations.
            _dispatcher.Dispatch(() =>
            {
                OnPropertyChanged(nameof(IsDownloading));
            });
        }

        /// <summary>
        /// Checks that the expected total plus the selection fits on the drive, then starts each
        /// target's Update command on its own task. Example: 500 expected plus targets of 200 and
        /// 300 are checked as 1000.
        /// </summary>
        private void UpdateSpecifiedTargets(List<UpdatableTargetViewModel> updatable)
        {
            // The selection's sizes are not added to _expectedDownloadSize here. That happens per
            // task in OnTargetDownloadAdded.
            var totalDownloadSizeForUpdatableTargets = _expectedDownloadSize + updatable.Sum(x => x.FileSize);

            if (_fileSystemInfo.HasEnoughDriveSpace(
                totalDownloadSizeForUpdatableTargets,
                UpdatableTargetViewModel.DownloadRootPath))
            {
                _logger.Debug($"Has enough hard driver space to download {updatable.Count} driver");

                // Sorts the caller's list in place, using the target type's own comparison, so
                // starts are issued in that order.
                updatable.Sort();
                updatable.ForEach(x =>
                {
                    // Each Update runs on a separate task, so this loop does not wait for any
                    // download. Thread.Sleep(1) pauses the calling thread briefly between starts.
                    Task.Factory.StartNew(() => x.Update.Execute(null));
                    Thread.Sleep(1);
                });
            }
            else
            {
                HintInsufficientDownloadSpace();
            }
        }

        /// <summary>
        /// Runs on the dispatcher. It always marks the status as short of drive space, and only in
        /// background mode also shows a toast built from the same dialog message.
        /// </summary>
        private void HintInsufficientDownloadSpace()
        {
            _dispatcher.Dispatch(() =>
            {
                var message = _dialogService.CreateDialogMessage(DialogMessageType.InsufficientDriveSpace);

                _logger.Debug("Show 'Insufficient Driver Space' error in CTA.");
                _statusVM.UpdateInsufficientHardDriveSpaceBeforeDownload();
                if (_statusVM.IsBackgroundMode)
                {
                    _logger.Debug("Pop 'Insufficient Driver Space' Toast.");
                    var toast = _toastNotificationFactory.CreateToast(message, false, false, true);
                    _toastManager.Show(toast);
                }
            });
        }

        /// <summary>
        /// Used when the remove token message arrives. Database rows not in the Finished state are
        /// deleted for both target types, and the in-memory lists are cleared in place, which
        /// leaves UpdatableDriversSource unchanged.
        /// </summary>
        private void RemoveUnfinishedTasksInDbAndClearUpdatableDriversInMemory()
        {
            DeleteUnfinishedTask(_repo.GetUpdateRepository<UpdatableDriver>());
            DeleteUnfinishedTask(_repo.GetUpdateRepository<UpdatableWindowsKB>());
            _logger.Info($"Remove unfinished task from repository.");

            UpdatableDrivers.Clear();
            UpdatableWindowsKBs.Clear();
            _logger.Info($"Remove unfinished task from memory of manager.");
        }

        /// <summary>
        /// Rows are read through the repository for T but deleted through the UpdatableTarget
        /// repository. Finished rows are kept.
        /// </summary>
        private void DeleteUnfinishedTask<T>(IRepository<T> repository) where T : UpdatableTarget
        {
            var driver = repository.Read();
            foreach (var item in driver
                                .Where(x =>
                                    x.State != UpdateState.Finished))
            {
                _repo.GetUpdateRepository<UpdatableTarget>().Delete(item);
            }
        }

        /// <summary>
        /// Stores the status, then merges its drivers and KBs into the current lists. NotifyOnly
        /// without an error CTA takes the confirm-first path. AutoUpdate, or any ErrorUpdate CTA,
        /// takes the auto path. Any other behaviour leaves the drivers as they are.
        /// </summary>
        private void RefreshUpdatableTargets(DeviceStatus status)
        {
            _logger.Trace($"Refresh Updatable Drivers. status's update behavior: [{status.SettingsCTA}], status's action: [{status.UpdateCTA}]");
            _status = status;

            try
            {
                if (status.SettingsCTA is UpdateBehavior.NotifyOnly && status.UpdateCTA is not DeviceCTA.ErrorUpdate)
                {
                    RefreshDriversForNotifyOnlyMode(status);
                }
                else if (status.SettingsCTA is UpdateBehavior.AutoUpdate || status.UpdateCTA is DeviceCTA.ErrorUpdate)
                {
                    RefreshDriversForAutoUpdateMode(status);
                }

                // A KB whose name is already present is skipped, whatever its version, so only new
                // names are added.
                foreach (var newWindowsKB in status.UpdatableWindowsKBs)
                {
                    if (IsCompletelyNewUpdatableTarget(newWindowsKB, out int _))
                    {
                        var target = new UpdatableWindowsKBViewModel(newWindowsKB, _windowsUpdater, _taskConsumer, _repo, _dispatcher, status.UpdateCTA, _logger);
                        UpdatableWindowsKBs.Add(target);
                    }
                }

                // Reassigning a ToList copy gives a new reference, which makes SetProperty raise
                // the KB list change on the UI thread.
                _dispatcher.Dispatch(() =>
                {
                    UpdatableWindowsKBs = UpdatableWindowsKBs.ToList();
                });
            }
            catch (Exception ex)
            {
                // A failure partway through, such as a version string that System.Version cannot
                // parse, is logged, and the driver list is still republished with whatever changes
                // were already made.
                _logger.Warn(ex, "Cannot refresh driver according to status.");
                RefreshAndChangeDrivesImmediately();
            }
        }

        /// <summary>
        /// Each status driver is handled in one of three ways. A new name is appended. The same
        /// name with a lower stored version is replaced in place, after cancelling it unless it is
        /// Finished. Any other match only takes the new CTA.
        /// </summary>
        private void RefreshDriversForAutoUpdateMode(DeviceStatus status)
        {
            List<UpdatableDriverViewModel> sameNameWithHigherVersionDrivers = new List<UpdatableDriverViewModel>();

            foreach (var driver in status.UpdatableDrivers)
            {
                // Only completely new names are collected for the toast. In-place version
                // replacements do not trigger it.
                if (IsCompletelyNewUpdatableTarget(driver, out int foundIndex))
                {
                    var target = new UpdatableDriverViewModel(_taskConsumer, _dispatcher, driver, status.UpdateCTA, _repo, _logger, _toastManager, _toastNotificationFactory, _toastTitleAndContent, _connection);
                    UpdatableDrivers.Add(target);
                    sameNameWithHigherVersionDrivers.Add(target);
                }
                else
                {
                    // Versions are compared as System.Version values, so "1.10" is newer than
                    // "1.9". An equal or higher stored version gives -1 and falls through to the
                    // CTA update.
                    var existedIndex = UpdatableDrivers.FindIndex(x =>
                         x.Name == driver.Name && new Version(x.Version) < new Version(driver.Version));

                    if (existedIndex != -1)
                    {
                        var existedDriver = UpdatableDrivers[existedIndex];
                        if (existedDriver.State != UpdateState.Finished)
                            existedDriver.Cancel.Execute(null);

                        UpdatableDrivers[existedIndex] =
                            new UpdatableDriverViewModel(_taskConsumer, _dispatcher, driver, status.UpdateCTA, _repo, _logger, _toastManager, _toastNotificationFactory, _toastTitleAndContent, _connection);
                    }
                    else
                    {
                        // foundIndex is the name match from IsCompletelyNewUpdatableTarget, so the
                        // existing entry keeps its state and only its CTA changes.
                        UpdatableDrivers[foundIndex].CallToAction = status.UpdateCTA;
                    }
                }
            }

            // The toast appears only in background mode, for a process not launched by a toast
            // click, and when neither StatusViewModel's status nor the just-received status
            // carries ErrorUpdate.
            if (sameNameWithHigherVersionDrivers.Any() &&
                _statusVM.Status.UpdateCTA != DeviceCTA.ErrorUpdate &&
                _statusVM.IsBackgroundMode &&
                !_toastManager.CheckCurrentProcessWasToastActivated() &&
                _status.UpdateCTA != DeviceCTA.ErrorUpdate)
            {
                ShowUpdateToast(new DeviceStatusToastMessage(status), true);
            }

            // Publishes the edited list on the dispatcher, so the observable source is rebuilt
            // with the new and replaced entries.
            RefreshAndChangeDrivesImmediately();
        }

        /// <summary>
        /// Reassigns a copy of the driver list on the dispatcher so the change notification fires
        /// and UpdatableDriversSource is rebuilt.
        /// </summary>
        private void RefreshAndChangeDrivesImmediately()
        {
            _dispatcher.Dispatch(() =>
            {
                UpdatableDrivers = UpdatableDrivers.ToList();
            });
        }

        /// <summary>
        /// Merges without starting anything, then may ask the user. originalBackup is the pre-merge
        /// list: Idle drivers that were replaced are swapped for their new version, while
        /// in-progress ones keep the old view model. newNotifiedDrivers holds every driver this
        /// status carries, in status order.
        /// </summary>
        private void RefreshDriversForNotifyOnlyMode(DeviceStatus status)
        {
            List<UpdatableDriverViewModel> sameNameWithHigherVersionDrivers = new List<UpdatableDriverViewModel>();
            List<UpdatableDriverViewModel> oldVersionDrivers = new List<UpdatableDriverViewModel>();
            List<UpdatableDriverViewModel> newNotifiedDrivers = new List<UpdatableDriverViewModel>();
            List<UpdatableDriverViewModel> newDrivers = new List<UpdatableDriverViewModel>();
            // Example: backup [A 1.0 Idle, B 2.0 Downloading], status [A 1.1, B 2.1, C 1.0]. The
            // backup becomes [A 1.1, B 2.0], B 2.0 is cancelled and kept as an old version, and C
            // is new. Accepting shows [A 1.1, B 2.1, C 1.0] and starts all three. Declining shows
            // [A 1.1, B 2.0] and restarts B 2.0.
            var originalBackup = UpdatableDrivers.ToList();

            foreach (var driver in status.UpdatableDrivers)
            {
                if (IsCompletelyNewUpdatableTarget(driver, out int foundIndex))
                {
                    var target = new UpdatableDriverViewModel(_taskConsumer, _dispatcher, driver, status.UpdateCTA, _repo, _logger, _toastManager, _toastNotificationFactory, _toastTitleAndContent, _connection);
                    newNotifiedDrivers.Add(target);
                    UpdatableDrivers.Add(target);
                    newDrivers.Add(target);
                }
                else
                {
                    var existedIndex = UpdatableDrivers.FindIndex(x =>
                        x.Name == driver.Name && new Version(x.Version) < new Version(driver.Version));

                    if (existedIndex != -1)
                    {
                        var existedDriver = UpdatableDrivers[existedIndex];

                        // A driver in progress, meaning neither Finished nor Idle, is cancelled
                        // before its newer version replaces it.
                        if (IsUpdateing(existedDriver))
                            existedDriver.Cancel.Execute(null);

                        var driverVM = new UpdatableDriverViewModel(_taskConsumer, _dispatcher, driver, status.UpdateCTA, _repo, _logger, _toastManager, _toastNotificationFactory, _toastTitleAndContent, _connection);
                        _logger.Trace("Latest time is " + driverVM.Driver.AcceptedTime);
                        newNotifiedDrivers.Add(driverVM);
                        sameNameWithHigherVersionDrivers.Add(driverVM);

                        // The state is read after Cancel has run. A driver that was in progress is
                        // recorded so that declining the dialog restarts it.
                        if (IsUpdateing(existedDriver))
                        {
                            oldVersionDrivers.Add(existedDriver);
                        }
                        else if (existedDriver.State is UpdateState.Idle)
                        {
                            originalBackup[existedIndex] = driverVM;
                        }

                        // The live list always takes the newer version. The dialog answer later
                        // decides between newNotifiedDrivers and originalBackup.
                        UpdatableDrivers[existedIndex] = driverVM;
                    }
                    else
                    {
                        // A name already listed at an equal or higher version keeps its view
                        // model, takes the new CTA, and still counts as part of the notified list.
                        UpdatableDrivers[foundIndex].CallToAction = status.UpdateCTA;
                        newNotifiedDrivers.Add(UpdatableDrivers[foundIndex]);
                    }
                }
            }

            _dispatcher.Dispatch(() =>
            {
                if (sameNameWithHigherVersionDrivers.Any() ||
                    newDrivers.Any())
                {
                    if (
                        _statusVM.IsBackgroundMode &&
                        !_toastManager.CheckCurrentProcessWasToastActivated())
                    {
                        var statusToast = new DeviceStatusToastMessage
                        {
                            DriverCount = sameNameWithHigherVersionDrivers.Count + newDrivers.Count,
                            DriverSize = sameNameWithHigherVersionDrivers.Sum(x => x.FileSize) + newDrivers.Sum(x => x.FileSize),
                            SettingsCTA = status.SettingsCTA
                        };
                        // The toast's flag is true only when the task consumer is not alive.
                        var result = !_taskConsumer.IsAlive;
                        ShowUpdateToast(statusToast, result);
                    }

                    // The dialog is skipped when the fixed-drivers file exists or when no drivers
                    // were listed before this refresh. In those cases the merged list is published
                    // directly below.
                    if (!File.Exists(AppParameter.FixedDriversPath) && originalBackup.Any())
                    {
                        var message = _dialogService.CreateDialogMessage(DialogMessageType.ConfirmUpdateNewDriver);
                        List<UpdatableDriverViewModel> needUserToCheckUpdate = new List<UpdatableDriverViewModel>();
                        needUserToCheckUpdate.AddRange(sameNameWithHigherVersionDrivers);
                        needUserToCheckUpdate.AddRange(newDrivers);

                        // Accepting publishes every driver from this status and starts the new and
                        // newer ones that are not Finished.
                        message.PostActionPrimary += () =>
                        {
                            UpdateSpecifiedDriversAndRefreshTotalDrivers(needUserToCheckUpdate, newNotifiedDrivers, true);
                        };
                        // Declining restores the pre-merge list and restarts only the old versions
                        // that were cancelled above.
                        message.PostActionNone += () =>
                        {
                            UpdateSpecifiedDriversAndRefreshTotalDrivers(oldVersionDrivers, originalBackup, false);
                        };
                        _dialogService.ShowMessage(message);
                        // Returning here leaves the list unpublished until the user answers. Each
                        // dialog action assigns the list it wants.
                        return;
                    }
                }
                // Reached when there is nothing new, or when no dialog was needed. It publishes
                // the merged list as it stands.
                UpdatableDrivers = UpdatableDrivers.ToList();
            });
        }

        private static bool IsUpdateing(UpdatableDriverViewModel driver)
        {
            // Any state other than Finished or Idle counts as in progress, including ReadyToDownload,
            // Downloading and error states.
            return driver.State != UpdateState.Finished && driver.State != UpdateState.Idle;
        }

        /// <summary>
        /// Matches by name only, in the list for the target's type, and returns true when no entry
        /// has that name. For any type other than Driver or WindowsKB, foundIndex stays 0 and the
        /// result is false.
        /// </summary>
        private bool IsCompletelyNewUpdatableTarget(UpdatableTarget searchTarget, out int foundIndex)
        {
            foundIndex = 0;
            if (searchTarget.Type == UpdateComponentType.Driver)
            {
                foundIndex = UpdatableDrivers.FindIndex(x => x.Name == searchTarget.Name);
            }
            else if (searchTarget.Type == UpdateComponentType.WindowsKB)
            {
                foundIndex = UpdatableWindowsKBs.FindIndex(x => x.Name == searchTarget.Name);
            }
            return foundIndex == -1;
        }

        /// <summary>
        /// Assigns the given list as the whole driver list, rebuilding the observable source, then
        /// executes Update on each target that is not Finished. No disk-space check is made here.
        /// </summary>
        private void UpdateSpecifiedDriversAndRefreshTotalDrivers(List<UpdatableDriverViewModel> targetDrivers, List<UpdatableDriverViewModel> allWithNewDrivers, bool isUpdate)
        {
            UpdatableDrivers = allWithNewDrivers;
            targetDrivers.ForEach(x =>
            {
                if (x.State != UpdateState.Finished)
                {
                    x.Update.Execute(null);
                }
            });
        }

        /// <summary>
        /// Two action types start updates here, and any other type is ignored.
        /// </summary>
        private void InvokeMessageAction(MessageAction action)
        {
            _logger.Trace($"Receive message action: {action.Type}");
            switch (action.Type)
            {
                case MessageActionType.AutoUpdate:
                    // AutoUpdate starts every driver and KB, subject to the usual disk-space
                    // check.
                    UpdateSpecifiedTargets(AllTargets.GetTargets());
                    break;

                case MessageActionType.AutoDealingUnfinished:
                    // Resumes every target that is neither Finished nor Idle, with the same
                    // disk-space check as a fresh start.
                    var pausedTargets = AllTargets.Where(x => x.State != UpdateState.Finished && x.State != UpdateState.Idle).ToList();
                    UpdateSpecifiedTargets(pausedTargets);
                    break;
            }
        }

        /// <summary>
        /// Deletes the product-code cache and records feedback, then restarts.
        /// </summary>
        private void RebootAfterUpdate()
        {
            // Feedback failures are only logged. The finally block still creates the run-once
            // marker, schedules the restart and announces RequestReboot.
            try
            {
                _logger.Debug("Call 'DeleteUpdatedCache'");
                DeleteUpdatedCache();

                _logger.Debug("Call 'WriteFeedbackRecord'");
                WriteFeedbackRecord();
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Cannot record feedback status correctly.");
            }
            finally
            {
                _logger.Debug("Close the program, REBOOT.");
                // Creates an empty marker file at the run-once path before the restart is
                // scheduled.
                File.Create(Kernel.Parameter.AppParameter.RunOncePath);
                ProcessModule objCurrentModule = Process.GetCurrentProcess().MainModule;

                // Asks the connection to restart and run the current executable once, using the
                // main module's full path.
                _connection.RunOnceRestart(objCurrentModule.FileName);
                var action = new MessageAction(MessageActionType.RequestReboot);
                // Other recipients learn through this message that a reboot was requested.
                _messenger.Send(action);
            }
        }

        /// <summary>
        /// Removes the product-code cache only when the file exists. With the file gone, the
        /// constructor's null fallback starts from an empty list.
        /// </summary>
        private static void DeleteUpdatedCache()
        {
            if (File.Exists(PathParameter.UpdatedDriverCachePath))
            {
                File.Delete(PathParameter.UpdatedDriverCachePath);
            }
        }

        /// <summary>
        /// Adds one FeedbackStatus(false) entry per app version, and only for a new version also
        /// registers a run-once-after-reboot entry under the current user. The record file is
        /// written back in both cases.
        /// </summary>
        private void WriteFeedbackRecord()
        {
            var file = new JsonFileStream<FeedbackRecord>();
            var record = file.ReadFile(PathParameter.FeedbackRecordFilePath)
                ?? new FeedbackRecord();
            var version = AppParameter.AppVersion;
            if (!record.Records.ContainsKey(version))
            {
                record.Records.Add(version, new FeedbackStatus(false));

                // The path is wrapped in quotes so that a path with spaces stays one command-line
                // token.
                var executableFile = "\"" + PathParameter.AppAssemblyFullPath + "\"";
                SpecificPathRegistryHelper.RunApplicationOnceAfterRebooting(new CurrentUserRegistry(), executableFile, ArgumentParameter.ArgForFeedbackAfterReboot);
                _logger.Trace($"Set registrykey {Path.GetFileNameWithoutExtension(PathParameter.AppAssemblyFullPath)}");
            }
            file.WriteFile(record, PathParameter.FeedbackRecordFilePath);
        }

        /// <summary>
        /// Shows a taskbar-priority notice, then works on a background task: unless the keep-files
        /// setting is checked, each updated product code's folder under DownloadDirectoryRoot is
        /// sent to the Recycle Bin, and the reboot follows.
        /// </summary>
        private void RebootAndRecycleDriversAfterUpdate()
        {
            _logger.Trace($"Ready to delete {_updatedTaskProductCode.Count} installed driver(s): {string.Join(", ", _updatedTaskProductCode)}");
            var message = _dialogService.CreateDialogMessage(DialogMessageType.ItWillTakeSomeTimeToDeleteInstallFiles);

            message.Priority = DialogPriority.Taskbar;
            _dialogService.ShowMessage(message);

            Task.Factory.StartNew(() =>
            {
                // The setting is read when the task runs, not when the dialog is shown.
                if (!_settingsViewModel.KeepDriverFileIsChecked)
                {
                    var recycleFolderPath = string.Empty;
                    foreach (var driverProductCode in _updatedTaskProductCode)
                    {
                        try
                        {
                            // A product code P maps to the folder DownloadDirectoryRoot\P. Missing
                            // folders are skipped.
                            recycleFolderPath = Path.Combine(UpdatableDriverViewModel.DownloadDirectoryRoot, driverProductCode);
                            if (Directory.Exists(recycleFolderPath))
                            {
                                // Microsoft.VisualBasic's DeleteDirectory with SendToRecycleBin
                                // moves the folder to the Recycle Bin, and OnlyErrorDialogs shows
                                // a dialog only on error.
                                FileSystem.DeleteDirectory(
                                       recycleFolderPath,
                                       UIOption.OnlyErrorDialogs,
                                       RecycleOption.SendToRecycleBin);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure is logged and the loop moves on to the next product code.
                            // The reboot still happens.
                            _logger.Error(ex, "[RebootAndRecycleDriversAfterUpdate] Failed to delete downloaded driver folder: " + recycleFolderPath + ".");
                        }
                    }
                }
                // Runs after every folder has been handled, or right away when the files are kept.
                RebootAfterUpdate();
            });
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. It sums progress over driver and KB targets
        /// under a lock and passes it to StatusViewModel. An exception is logged by its message
        /// only, and the timer keeps running.
        /// </summary>
        private void UpdateDriverDownloadingStatus(object data)
        {
            try
            {
                lock (_updateDownloadProgressLock)
                {
                    var downloadProgressDataFromDrivers = GetDowloadProgressData(_updatableDrivers.GetTargets());
                    var downloadProgressDataFromKBs = GetDowloadProgressData(_updatableKBs.GetTargets());
                    // The first tick of a batch shows the starting progress data instead of the
                    // summed figures, which are computed on every tick.
                    var downloadProgressDataForDisplay = _isFirstPopUpDownloadProgressToast ?
                        DownloadProgressData.GetStartingDownloadProgressData() : downloadProgressDataFromDrivers + downloadProgressDataFromKBs;

                    // When the UI has just moved to the background, the progress is pushed with a
                    // forced toast and the moment flag is cleared. The first-toast flag is left
                    // unchanged on that branch.
                    if (_statusVM.TheMomentWhenUISwitchToBackground)
                    {
                        ShowToastWhenUpdateDownloadingStatus(downloadProgressDataForDisplay);
                    }
                    else
                    {
                        // In the normal case only the first push of a batch asks for a toast. The
                        // flag is cleared after it.
                        ShowToastOnlyForFirstTimeWhenUpdateDownloadingStatus(downloadProgressDataForDisplay);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occurred while updating driver downloading status. Exception: " + ex.Message);
            }
        }

        private void ShowToastOnlyForFirstTimeWhenUpdateDownloadingStatus(DownloadProgressData downloadProgressDataForDisplay)
        {
            _statusVM.UpdateDownloadingStatus(downloadProgressDataForDisplay, _isFirstPopUpDownloadProgressToast);
            _isFirstPopUpDownloadProgressToast = false;
        }

        private void ShowToastWhenUpdateDownloadingStatus(DownloadProgressData downloadProgressDataForDisplay)
        {
            _statusVM.UpdateDownloadingStatus(downloadProgressDataForDisplay, true);
            _statusVM.TheMomentWhenUISwitchToBackground = false;
        }

        /// <summary>
        /// Speed is the mean of the per-target average speeds of Downloading targets. For example,
        /// 3 and 5 MB/s give 4 MB/s. ReadyToDownload targets add their full size to the remaining and
        /// total bytes but are not counted in the speed.
        /// </summary>
        private DownloadProgressData GetDowloadProgressData(List<UpdatableTargetViewModel> targets)
        {
            double sumOfAvgSpeed = 0;
            double sumOfRemainingFileSize = 0;
            double sumOfTotalDownloadingFileSize = 0;
            double avgSpeed = 0;
            int downloadingDriverCount = 0;
            int downloadingAndReadyToDownloadCount = 0;

            // Example: one Downloading target of 100 with 40 remaining and one ReadyToDownload
            // target of 60 give a remaining size of 100, a total of 160, 2 files in all and 1
            // downloading.
            targets.ForEach(x =>
            {
                if (x.State == UpdateState.Downloading)
                {
                    sumOfAvgSpeed += x.DownloadAverageSpeed;
                    downloadingDriverCount++;
                    sumOfRemainingFileSize += x.DownloadSizeRemaining;
                    downloadingAndReadyToDownloadCount++;
                    sumOfTotalDownloadingFileSize += x.FileSize;
                }
                else if (x.State == UpdateState.ReadyToDownload)
                {
                    sumOfRemainingFileSize += x.FileSize;
                    downloadingAndReadyToDownloadCount++;
                    sumOfTotalDownloadingFileSize += x.FileSize;
                }
            });

            avgSpeed = sumOfAvgSpeed / downloadingDriverCount;

            return new DownloadProgressData(
                totalFileSize: sumOfTotalDownloadingFileSize,
                fileSizeRemaining: sumOfRemainingFileSize,
                downloadingSpeed: avgSpeed,
                numOfTotalFiles: downloadingAndReadyToDownloadCount,
                numOfDownloadingFiles: downloadingDriverCount);
        }

        /// <summary>
        /// A negative argument subtracts, which ReduceDwnloadSize relies on. Both go through the
        /// same lock.
        /// </summary>
        private void AddDwnloadSize(double addedSize)
        {
            lock (_downloadSizeLock)
            {
                _expectedDownloadSize += addedSize;
            }
        }

        /// <summary>
        /// Passes the negated size, so a 200 argument becomes an addition of -200.
        /// </summary>
        private void ReduceDwnloadSize(double addedSize)
        {
            AddDwnloadSize(-1 * addedSize);
        }

        /// <summary>
        /// The title and text come from IToastTitleAndContent.
        /// </summary>
        private ToastMessage CreateRebootToast()
        {
            return _toastTitleAndContent.GetToastRebootText();
        }

        /// <summary>
        /// Builds and shows the reboot toast. canKillProcess goes to the toast manager, and
        /// canClearToastHistory goes to the toast factory.
        /// </summary>
        private void ShowRebootToast(bool canKillProcess, bool canClearToastHistory)
        {
            // Clears progress and earlier reboot toasts so only the new RebootToast toast
            // remains in the Action Center.
            _toastManager.RemoveFromActionCenter(ToastGroupType.UpdatingDone.ToString());
            _toastManager.RemoveFromActionCenter(ToastGroupType.DownloadingToast.ToString());
            _toastManager.RemoveFromActionCenter(PopupToastType.ReadyToReboot.ToString());
            _toastManager.RemoveFromActionCenter(ToastGroupType.Updating.ToString());

            var message = CreateRebootToast();

            // Uses the Reminder scenario. The second flag is passed through to the factory as
            // false.
            ToastNotification toast = _toastNotificationFactory.CreateToast(message, ToastScenario.Reminder, false, canClearToastHistory);
            // Grouping the toast under RebootToast lets later calls find and remove it as a group.
            toast.Group = ToastGroupType.RebootToast.ToString();
            _toastManager.Show(toast, canKillProcess);
        }

        /// <summary>
        /// First asks, on the dispatcher, for the no-button dialog to close, then shows the reboot
        /// dialog at taskbar priority.
        /// </summary>
        private void ShowRebootUIDialog()
        {
            _dispatcher.Dispatch(() =>
            {
                _logger.Debug("Close No Button");
                _messenger.Send(new string[] { "CloseNoButtonDialog", "" });
            });

            // The primary answer recycles the downloaded folders and reboots. Dismissing it marks
            // the status as needing a restart.
            var message = _dialogService.CreateDialogMessage(DialogMessageType.RebootAfterDriverInstalled);
            message.PostActionPrimary += RebootAndRecycleDriversAfterUpdate;
            message.PostActionNone += SetStatusToNeedToRestart;
            message.Priority = DialogPriority.Taskbar;
            _dialogService.ShowMessage(message);
        }

        /// <summary>
        /// Called when the reboot dialog is dismissed without a reboot.
        /// </summary>
        private void SetStatusToNeedToRestart()
        {
            _statusVM.SetNeedToRestart();
        }

        /// <summary>
        /// Clears the error code on both each view model and its underlying Target, and sets every
        /// driver and KB to Idle.
        /// </summary>
        private void ResetTargetStatus()
        {
            _logger.Trace("ResetTargetStatus test");
            foreach (var target in AllTargets)
            {
                target.ErrorCode = UpdateErrorCode.NoError;
                target.Target.ErrorCode = UpdateErrorCode.NoError;
                target.State = UpdateState.Idle;
            }
        }

        /// <summary>
        /// Before showing the update toast, stored Idle records of both target types are marked
        /// paused.
        /// </summary>
        private void ShowUpdateToast(DeviceStatusToastMessage statusToast, bool isKillingProcess)
        {
            // Drivers are paused first and then KBs, each through its own repository.
            Pause<UpdatableDriver>();
            Pause<UpdatableWindowsKB>();

            ToastNotification toast = _toastNotificationFactory.CreateToast(statusToast);
            _toastManager.Show(toast, isKillingProcess);
        }

        /// <summary>
        /// Reads every stored record of type T, keeps the Idle ones not yet paused, and sets
        /// IsPause on each. The result of GetTargets is null-checked before the loop.
        /// </summary>
        private void Pause<T>() where T : UpdatableTarget
        {
            var driver = _repo.GetUpdateRepository<T>().Read();
            driver.Where(x => x.State == UpdateState.Idle && !x.IsPause).ToList().GetTargets()?.ForEach(x =>
            {
                x.IsPause = true;
                // The selector limits the repository update to the IsPause property of that
                // record.
                _repo.GetUpdateRepository<UpdatableTarget>().Update(x, x => x.IsPause);
            });
        }
    }
}
