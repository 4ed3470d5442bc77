/*
 * Wraps one Windows KB update target for the UI and drives its download and install through a
 * WindowsKBUpdater built over the injected IWindowsUpdate. ExecuteUpdate resets progress, marks
 * the item as started and queues it on the task consumer. Download then polls the updater once a
 * second for remaining-time data, which feeds the progress, speed, size and time values, until the
 * blocking download call returns. Install waits for the updater's CanUpdate handle and moves State
 * from Updating to Installing and then to Finished, or to Failed. A shared completion flag,
 * guarded by _completionLock, stops late progress updates from overwriting the final 100 percent.
 */
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update;
using DriverCommand.Models;
using CommunityToolkit.Mvvm.Input;
using NLog;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DriverCommand.Core.Models.CustomException;
using DriverCommand.Core.Models.Utilities;

namespace DriverCommand.Core.ViewModels.UpdateComponents
{
    public class UpdatableWindowsKBViewModel : UpdatableTargetViewModel, IUpdatable
    {
        private readonly ITaskConsumer _taskConsumer;
        private readonly UpdatableWindowsKB _windowsKB;
        private readonly ILogger _logger;
        private readonly IWindowsUpdate _windowsUpdater;
        private readonly WindowsKBUpdater _windowsKBUpdater;
        private double _downloadSizeRemaining;
        private double _downloadAverageSpeed;
        private double _estimatedDownloadTimeRemaining;
        private int _progress;
        private object _progressLock = new();
        /// <summary>
        /// Guards _downloadCompleted and the progress writes that depend on it. These can arrive
        /// from the timer thread, the dispatcher and the download thread.
        /// </summary>
        private readonly object _completionLock = new();
        private bool _downloadCompleted;
        private DownloadRemainingInfos _downloadInfo;
        private Timer _downloadProgressQueryingTimer;

        public UpdatableWindowsKBViewModel(UpdatableWindowsKB windowsKB,
            IWindowsUpdate windowsUpdater,
            ITaskConsumer taskConsumer,
            IRepositoryParameter repo,
            IDispatcherService dispatcher,
            DeviceCTA deviceCTA,
            ILogger logger) : base(repo, dispatcher, logger, deviceCTA)
        {
            _windowsUpdater = windowsUpdater;
            _taskConsumer = taskConsumer;
            _windowsKB = windowsKB;
            _logger = logger;
            _windowsKBUpdater = new WindowsKBUpdater(_windowsUpdater);
            // Until the first progress poll, the remaining size is the whole file size.
            _downloadSizeRemaining = windowsKB.FileSize;

            this.State = windowsKB.State;

            this.Cancel = new RelayCommand(this.CancelDownload);
        }

        /// <summary>
        /// implement abstract member
        /// </summary>
        public override UpdatableTarget Target => _windowsKB;

        public override bool IsPause => _windowsKBUpdater.IsPause;

        /// <summary>
        /// implement abstract member
        /// </summary>
        public override string Name => Target.Name;

        public override int Priority => 0;

        /// <summary>
        /// implement abstract member
        /// </summary>
        public override string ProductCode => Target.ID.ToString();

        public UpdatableWindowsKB WindowsKB => _windowsKB;

        public string PackageDownloadLink => "";

        public string Version => Target.Version;

        public override double FileSize => Target.FileSize;

        public DownloadRemainingInfos DownloadInfo
        {
            get { return _downloadInfo; }
            set
            {
                // A null value is stored but leaves the previous progress, size, time and speed
                // values unchanged. Only progress goes through the dispatcher; the other three are
                // plain field writes.
                _downloadInfo = value;
                if (_downloadInfo != null)
                {
                    this.DownloadProgress = _downloadInfo.Progress;
                    this.SetDownloadSizeRemaining(_downloadInfo.DownloadSizeRemaining);
                    this.SetDownloadTimeRemaining(_downloadInfo.EstimatedDownloadTimeRemaining);
                    this.SetAverageSpeed(_downloadInfo.DownloadAverageSpeed);
                }
            }
        }

        public string DownloadFullFilePath => "";

        public int DownloadProgress
        {
            get { return _progress; }
            private set
            {
                // The write runs on the dispatcher, so it can land after Download has finished. It
                // is dropped if _downloadCompleted is set by then, which keeps the final 100.
                DispatcherService.Dispatch(() =>
                {
                    lock (_completionLock)
                    {
                        if (!_downloadCompleted) this.SetProperty(ref _progress, value);
                    }
                });
            }
        }

        public override double DownloadAverageSpeed => _downloadAverageSpeed;

        public override double EstimatedDownloadTimeRemaining => _estimatedDownloadTimeRemaining;

        public override double DownloadSizeRemaining => _downloadSizeRemaining;

        public override string ToString()
        {
            return Name;
        }

        public override void CancelDownload()
        {
            base.CancelDownload();
        }

        [ExcludeFromCodeCoverage]
        public void Download()
        {
            _logger.Trace($"Ready to download {Target.Type}-{Name}");
            // Clears the completion flag first, so the progress polled during this download is
            // accepted again after an earlier run.
            lock (_completionLock) { _downloadCompleted = false; }
            try
            {
                if (_downloadProgressQueryingTimer == null)
                {
                    // The timer fires at once and then every 1000 ms on a thread-pool thread,
                    // while the call below blocks until the download returns.
                    _downloadProgressQueryingTimer = new Timer(UpdateProgress, default, 0, 1000);
                }
                _windowsKBUpdater.Download(Name);
            }
            finally
            {
                // The timer is disposed in finally, so polling stops even if the download throws.
                // In that case the completion flag stays false.
                _downloadProgressQueryingTimer?.Dispose();
                _downloadProgressQueryingTimer = null;
            }

            lock (_completionLock)
            {
                _downloadCompleted = true;
                // Written directly rather than through DownloadProgress, so Validate sees 100 at
                // once without waiting for the dispatcher.
                _progress = 100;
            }
        }

        [ExcludeFromCodeCoverage]
        public void Install()
        {
            this.State = UpdateState.Updating;

            try
            {
                _logger.Trace($"Ready to install {Target.Type}-{Name}");
                // Blocks the calling thread until the updater signals CanUpdate. State stays
                // Updating while it waits.
                _windowsKBUpdater.CanUpdate.WaitOne();
                this.State = UpdateState.Installing;
                _windowsKBUpdater.Install(Name);
                _logger.Trace($"Install {Name} completely.");
                this.State = UpdateState.Finished;
            }
            catch (UpdateFailException)
            {
                // Rethrown as is, so the error code and Failed state below are set only for other
                // exceptions.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is recorded as UnableToUpdateWindowsKB and marked Failed, then
                // rethrown to the caller.
                this.ErrorCode = UpdateErrorCode.UnableToUpdateWindowsKB;
                _logger.Error(e, $"[WindowsKB Do Install]: {Name} errorCode is {this.ErrorCode}.");
                this.State = UpdateState.Failed;
                throw;
            }
        }

        public void Pause()
        {
            _logger.Info($"Pause downloading of {Name}");
            _windowsKBUpdater.Pause();
        }

        public override void Resume(bool needUpdateState = true)
        {
            _windowsKBUpdater.Resume();
        }

        public void SetUpdateState(UpdateState updateState)
        {
            this.State = updateState;
        }

        /// <summary>
        /// True only once progress is exactly 100. That happens when Download completes, or when a
        /// polled DownloadInfo reports 100 before the completion flag is set.
        /// </summary>
        public bool Validate()
        {
            return _progress == 100;
        }

        /// <summary>
        /// Among KBs, Priority is always 0, so the order falls to the category name and then the KB
        /// name, compared as strings. Against any other kind of target the base comparison decides.
        /// </summary>
        public override int CompareTo(UpdatableTargetViewModel other)
        {
            if (other is UpdatableWindowsKBViewModel target)
            {
                var priorityCompareResult = this.Priority.CompareTo(target.Priority);
                if (priorityCompareResult == 0)
                {
                    var categoryCompareResult = this.WindowsKB.Category.ToString().CompareTo(target.WindowsKB.Category.ToString());
                    return categoryCompareResult == 0 ? this.Name.CompareTo(target.Name) : categoryCompareResult;
                }
                return priorityCompareResult;
            }

            return base.CompareTo(other);
        }

        protected override void ExecuteUpdate()
        {
            // Resets completion before zeroing progress, so the zero is not discarded as a late
            // write from a previous run.
            lock (_completionLock) { _downloadCompleted = false; }
            this.DownloadProgress = 0;
            // A target already flagged as paused has its updater paused before it is queued.
            if (Target.IsPause) Pause();
            StartUpdating();
            // Queued only after StartUpdating, so the consumer picks up an item that is already
            // marked as started.
            _taskConsumer.Enqueue(this);
        }

        private void UpdateProgress(object data)
        {
            // Serializes timer callbacks, so two overlapping polls cannot set DownloadInfo at the
            // same time.
            lock (_progressLock)
            {
                this.DownloadInfo = _windowsUpdater.GetRemainingTime(Name);
            }
        }

        private void SetDownloadSizeRemaining(double size)
        {
            _downloadSizeRemaining = size;
        }

        private void SetAverageSpeed(double speed)
        {
            _downloadAverageSpeed = speed;
        }

        private void SetDownloadTimeRemaining(double time)
        {
            _estimatedDownloadTimeRemaining = time;
        }
    }
}
