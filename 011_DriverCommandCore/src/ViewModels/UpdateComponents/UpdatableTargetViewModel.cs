using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using DalneLia.Repository;
using DalneLia.UI.Interface;
using IxmeNix.DAL;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.UpdateComponents;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NLog;

namespace DriverCommand.Core.ViewModels.UpdateComponents
{
    /// <summary>
    /// ViewModel of <see cref="UpdatableTarget"/>
    /// </summary>
    public abstract class UpdatableTargetViewModel : ObservableRecipient, IComparable<UpdatableTargetViewModel>
    {
        /// <summary>
        /// Start update in order.
        /// </summary>
        private static SemaphoreSlim UpdateStartInOrder = new (1);

        /// <summary>
        /// Download root path.
        /// </summary>
        public static string DownloadRootPath { get; set; } = Path.Combine(Path.GetTempPath(), AppParameter.BrandName, AppParameter.AssemblyName);

        /// <summary>
        /// Dispatcher service.
        /// </summary>
        protected readonly IDispatcherService DispatcherService;

        /// <summary>
        /// Call to action of <see cref="UpdatableTarget"/>.
        /// </summary>
        private DeviceCTA _cta;

        /// <summary>
        /// Download logger.
        /// </summary>
        protected readonly ILogger Logger;

        /// <summary>
        /// Database.
        /// </summary>
        protected readonly IRepositoryParameter Repos;

        /// <summary>
        /// Temporary Update state before a target is paused.
        /// </summary>
        protected UpdateState TempStateBeforePause;

        /// <summary>
        /// Update state of <see cref="UpdatableTarget"/> in <see cref="_updateState"/>.
        /// </summary>
        private UpdateState _updateState;

        /// <summary>
        /// Gets the representation model <see cref="UpdatableTarget"/>.
        /// </summary>
        public abstract UpdatableTarget Target { get; }

        /// <summary>
        /// Whether the target is pasued or not.
        /// </summary>
        public abstract bool IsPause { get; }

        /// <summary>
        /// Gets name of <see cref="UpdatableTarget"/>.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets priority of <see cref="UpdatableTarget"/>.
        /// </summary>
        public abstract int Priority { get; }

        /// <summary>
        /// Gets product code of <see cref="UpdatableTarget"/>.
        /// </summary>
        public abstract string ProductCode { get; }

        /// <summary>
        /// Gets file size of remote package.
        /// </summary>
        public abstract double FileSize { get; }

        /// <summary>
        /// Gets download average speed.
        /// </summary>
        public abstract double DownloadAverageSpeed { get; }

        /// <summary>
        /// Estimate download rest time remaining.
        /// </summary>
        public abstract double EstimatedDownloadTimeRemaining { get; }

        /// <summary>
        /// Estaimte download package size remaining.
        /// </summary>
        public abstract double DownloadSizeRemaining { get; }

        /// <summary>
        /// Resume the target from pause state.
        /// </summary>
        /// <param name="needUpdateState">Whether need update state or not.</param>
        public abstract void Resume(bool needUpdateState = true);

        /// <summary>
        /// Omit extra update proccess.
        /// </summary>
        private bool _needUpdate = true;

        /// <summary>
        /// Initialize a new isntance of <see cref="UpdatableTargetViewModel"/>.
        /// </summary>
        /// <param name="repos">Repository.</param>
        /// <param name="dispatcherService">Dispatcher service.</param>
        /// <param name="logger">Logger.</param>
        public UpdatableTargetViewModel(IRepositoryParameter repos, IDispatcherService dispatcherService, ILogger logger, DeviceCTA cta)
        {
            DispatcherService = dispatcherService;
            Logger = logger;
            Repos = repos;
            // The CallToAction setter runs here, before Update is assigned, and the
            // null-conditional call in that setter covers this.
            CallToAction = cta;
            Cancel = new RelayCommand(CancelDownload);
            Update = new RelayCommand(ExecuteUpdateInOrder, CanExecuteUpdate);
        }

        /// <summary>
        /// Execute update.
        /// </summary>
        protected abstract void ExecuteUpdate();

        /// <summary>
        /// Call to action of <see cref="UpdatableTarget"/>.
        /// </summary>
        public DeviceCTA CallToAction
        {
            get => _cta;
            set
            {
                SetProperty(ref _cta, value);
                // The null check is needed because the constructor assigns CallToAction before the
                // Update command exists.
                Update?.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// Omit extra update proccess.
        /// </summary>
        public bool NeedUpdate
        {
            get => _needUpdate;
            set => SetProperty(ref _needUpdate, value);
        }

        /// <summary>
        /// Acquire state.
        /// </summary>
        public UpdateState StateAcquirement => State;

        /// <summary>
        /// Gets or sets update state of <see cref="UpdatableTarget"/> in <see cref="Target"/>.
        /// </summary>
        public UpdateState State
        {
            get => this._updateState;
            set
            {
                this._updateState = value;
                // The change notification is marshalled through the dispatcher so bound views are
                // updated on their own thread. The repository write below runs on the caller's
                // thread.
                DispatcherService.Dispatch(() => OnPropertyChanged(nameof(State)));
                // KB updates and drivers are kept in separate repositories. Any type other than KB
                // is stored as a driver.
                if (Target.Type == UpdateComponentType.WindowsKB)
                {
                    UpdateRepositoryOfUpdatableTarget<UpdatableWindowsKB>(_updateState);
                }
                else
                {
                    UpdateRepositoryOfUpdatableTarget<UpdatableDriver>(_updateState);
                }
            }
        }

        /// <summary>
        /// Gets or sets error code when update failed.
        /// </summary>
        public UpdateErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Flag to indicate whether a update task is canceled.
        /// </summary>
        public bool IsCanceled { get; protected set; }

        /// <summary>
        /// Start update task.
        /// </summary>
        public RelayCommand Update { get; protected set; }

        /// <summary>
        /// Cancel downloading or updating task.
        /// </summary>
        public RelayCommand Cancel { get; protected set; }

        /// <inheritdoc/>
        public virtual int CompareTo(UpdatableTargetViewModel other)
        {
            // Ordering is delegated entirely to the targets. A null other throws.
            return Target.CompareTo(other.Target);
        }

        /// <summary>
        /// Start updating.
        /// </summary>
        protected virtual void StartUpdating()
        {
            IsCanceled = false;
            State = UpdateState.Updating;
        }

        /// <summary>
        /// Determine whether update is executable.
        /// </summary>
        /// <returns>Updatable flag.</returns>
        protected bool CanExecuteUpdate()
        {
            // These call-to-action values enable the command. Any other value disables it until
            // CallToAction changes.
            return CallToAction switch
            {
                DeviceCTA.FailedUpdate or DeviceCTA.Update or DeviceCTA.Cancel or DeviceCTA.NeedRestart or DeviceCTA.UpToDate => true,
                _ => false,
            };
        }

        /// <summary>
        /// Execute download and update.
        /// </summary>
        private void ExecuteUpdateInOrder()
        {
            // This writes the backing field rather than State, so nothing is stored in the
            // repository yet. The queued item only changes its display until ExecuteUpdate records
            // the real state.
            _updateState = UpdateState.Updating;
            DispatcherService.Dispatch(() => OnPropertyChanged(nameof(State)));
            // The shared semaphore admits one caller at a time, so a second target's ExecuteUpdate
            // starts only after the previous one has returned or thrown. The state was already set
            // to Updating before this point, so a queued target shows as updating while it blocks
            // here.
            UpdateStartInOrder.Wait();
            Logger.Debug("Execute update " + Target.Name + " in order.");
            try
            {
                ExecuteUpdate();
                Logger.Debug("Executed update " + Target.Name + ".");
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed here, because this runs from a command and a
                // throw would escape into the UI.
                Logger.Error(ex, "Cannot set status for a start updating task " + Target.Name);
            }
            finally
            {
                // Release sits in finally, so an exception from ExecuteUpdate cannot leave the
                // semaphore taken and stall every later update.
                UpdateStartInOrder.Release();
            }
        }

        /// <summary>
        /// Update repoisitory for <see cref="UpdatableTarget"/>.
        /// </summary>
        private void UpdateRepositoryOfUpdatableTarget<T>(UpdateState state)
            where T : UpdatableTarget
        {
            try
            {
                Logger.Trace($"Try to update state of {Target} to {state}.");
                var repo = Repos.GetUpdateRepository<T>();
                var drivers = repo.Read();

                // Idle marks a target as newly offered. Each branch below ensures there is one
                // fresh row for this ID, and finished rows are kept as past records.
                if (state == UpdateState.Idle)
                {
                    // Insert into database while target doesn't exist or previous state is success.
                    var findSame = drivers.SingleOrDefault(x => x.ID == Target.ID && x.State == UpdateState.Idle);
                    if (findSame != null)
                    {
                        DeleteAndCreateDriver(findSame, repo, state);
                    }
                    else
                    {
                        // A finished row is history and must not be overwritten, so a new Idle row
                        // is created beside it. The most recent AcceptedTime is chosen only to
                        // test whether such a row exists.
                        var latestFinished = drivers.Where(x => x.ID == Target.ID && x.State == UpdateState.Finished).OrderByDescending(x => x.AcceptedTime).FirstOrDefault();

                        if (latestFinished != null)
                        {
                            CreateDriverIfDriverStateInDbIsFinished(repo, state);
                        }
                        else
                        {
                            CreateDriverIfDriverStateInDbIsNotFinishedAndIsNotInProgress(repo, drivers, state);
                        }
                    }
                }
                else if (state == UpdateState.Updating || state == UpdateState.Waiting || state == UpdateState.Downloading)
                {
                    // While paused, in-progress states are only remembered in TempStateBeforePause
                    // and not written to the repository, so Resume can restore them later.
                    if (IsPause)
                    {
                        Logger.Debug("Record original state for pasue target " + Target.Name);
                        TempStateBeforePause = state;
                    }
                    else
                    {
                        UpdateDriverIfStateIsInProgressing(repo, state);
                    }
                }
                else if (state == UpdateState.Failed)
                {
                    UpdateDriverIfStateIsFailed(repo, state);
                }
                else if (state == UpdateState.Finished)
                {
                    UpdateDriverIfStateIsFinished(repo, state);
                }
            }
            catch (Exception error)
            {
                Logger.Error(error, $"Cannot update {Target} state correctly.");
            }
        }

        private void UpdateDriverIfStateIsFailed<T>(IRepository<T> repo, UpdateState state)
            where T : UpdatableTarget
        {
            // In this method the state is never Finished, so the error code is always appended to
            // the trace.
            var errorMsg = state == UpdateState.Finished ? string.Empty : $" with error code {ErrorCode}";
            Logger.Trace($"{Target.Name} state is {state}{errorMsg}.");
            if (repo.Exists((T)Target))
            {
                Target.State = state;
                Target.ProccessTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                Target.ErrorCode = ErrorCode;
                Target.IsPause = default;

                // This must run after ErrorCode is copied onto Target. A user cancel turns the
                // failure back into Idle, which also skips the history entry below.
                SetStateToIdleIfErrorCodeIsCancelled();

                // Update state, process time, error code and pause flag.
                repo.Update((T)Target, x => x.State, x => x.ProccessTime, x => x.ErrorCode, x => x.UpdatedTime, x => x.IsPause);

                // Add into history record.
                if (Target.State == UpdateState.Failed)
                {
                    var history = new UpdatableHistory(Target);
                    Repos.GetRepositoryForUpdatableHistory().Update(history);
                }
            }
            else
            {
                Logger.Error(Target.Name + " not exist in Db.");
            }
        }

        private void UpdateDriverIfStateIsFinished<T>(IRepository<T> repo, UpdateState state)
            where T : UpdatableTarget
        {
            var errorMsg = state == UpdateState.Finished ? string.Empty : $" with error code {ErrorCode}";
            Logger.Trace($"{Target.Name} state is {state}{errorMsg}.");
            if (repo.Exists((T)Target))
            {
                Target.State = state;
                Target.ProccessTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // UpdatedTime is set only on success. The in-progress lookup in
                // CreateDriverIfDriverStateInDbIsNotFinishedAndIsNotInProgress depends on
                // UpdatedTime being null to mean the row has not finished.
                Target.UpdatedTime = Target.ProccessTime;
                // A success clears any error code left over from an earlier failed attempt.
                Target.ErrorCode = UpdateErrorCode.NoError;
                Target.IsPause = default;

                // Update state, update time end process time.
                repo.Update((T)Target, x => x.State, x => x.ProccessTime, x => x.ErrorCode, x => x.UpdatedTime, x => x.IsPause);

                // Add into history record.
                if (Target.State == UpdateState.Finished)
                {
                    var history = new UpdatableHistory(Target);
                    Repos.GetRepositoryForUpdatableHistory().Update(history);
                }
            }
            else
            {
                Logger.Error(Target.Name + " not exist in Db.");
            }
        }

        private void SetStateToIdleIfErrorCodeIsCancelled()
        {
            // User canceled updating.
            if (ErrorCode == UpdateErrorCode.Cancelled)
            {
                // The backing field is set directly so this reset does not re-enter the State
                // setter and trigger another repository write.
                Target.State = _updateState = UpdateState.Idle;
                DispatcherService.Dispatch(() => OnPropertyChanged(nameof(State)));
                // The pause flag is taken from the live view model. The earlier reset to default
                // is then overridden.
                Target.IsPause = IsPause;
                Target.UpdatedTime = null;
                Target.ErrorCode = UpdateErrorCode.NoError;
                Logger.Trace("Reset the state and error code for " + Target.Name + ".");
            }
        }

        private void UpdateDriverIfStateIsInProgressing<T>(IRepository<T> repo, UpdateState state)
            where T : UpdatableTarget
        {
            if (repo.Exists((T)Target))
            {
                Target.State = state;
                Target.ProccessTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // Update state and update time.
                repo.Update((T)Target, x => x.State, x => x.ProccessTime);
            }
            else
            {
                Logger.Error(Target.Name + " not exist in Db.");
            }
        }

        private void CreateDriverIfDriverStateInDbIsFinished<T>(IRepository<T> repo, UpdateState state)
            where T : UpdatableTarget
        {
            Logger.Trace("Create target " + Target.Name + " while there have Finished UpdateState in Db.");
            CreateIdleDriver(repo, state);
        }

        private void CreateDriverIfDriverStateInDbIsNotFinishedAndIsNotInProgress<T>(IRepository<T> repo, IQueryable<T> drivers, UpdateState state)
            where T : UpdatableTarget
        {
            // No unfinished non-Idle row exists for this ID, so a new Idle row is safe to create.
            // If two such rows exist, SingleOrDefault throws.
            if (drivers.SingleOrDefault(x =>
                x.ID == Target.ID &&
                x.UpdatedTime == null &&
                x.State != UpdateState.Idle) == null)
            {
                Logger.Trace("Create driver " + Target.Name + " when database doesn't have same inprogress driver.");
                CreateIdleDriver(repo, state);
            }
            else
            {
                // An existing unfinished row is replaced only when it failed for a reason other
                // than a user cancel. Rows that are still in progress or were cancelled are left
                // as they are.
                var failedDriverFromDb = drivers.SingleOrDefault(x =>
                x.ID == Target.ID &&
                x.State == UpdateState.Failed &&
                x.ErrorCode != UpdateErrorCode.Cancelled);
                if (failedDriverFromDb != null)
                {
                    Logger.Warn("Re-contruct the failed Target.");
                    DeleteAndCreateDriver(failedDriverFromDb, repo, UpdateState.Idle);
                }
            }
        }

        private void DeleteAndCreateDriver<T>(T findIdleDriverFromDb, IRepository<T> repo, UpdateState state)
            where T : UpdatableTarget
        {
            Logger.Trace("Create driver : " + Target.Name + " while there have Idle UpdateState in Db.");
            // The old row is deleted before the new one is created, so only one row per ID is in
            // that state at a time.
            repo.Delete(findIdleDriverFromDb);
            CreateIdleDriver(repo, state);
        }

        private void CreateIdleDriver<T>(IRepository<T> repo, UpdateState state)
            where T : UpdatableTarget
        {
            Target.State = state;
            Target.ProccessTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // AcceptedTime and ProccessTime share one timestamp string, for example "2024-01-05
            // 09:30:00", taken from local time.
            Target.AcceptedTime = Target.ProccessTime;
            repo.Create((T)Target);
        }

        /// <summary>
        /// User cancel updating.
        /// </summary>
        public virtual void CancelDownload()
        {
            Logger.Trace($"Cancel downloading of {Target.Type}-{Target.ID}-{Target.Name}");
            // IsCanceled and ErrorCode are set before State, because the State setter reads
            // ErrorCode when it records the failure.
            IsCanceled = true;
            ErrorCode = UpdateErrorCode.Cancelled;
            State = UpdateState.Failed;
        }

        /// <summary>
        /// Set update state of <see cref="UpdatableTarget"/> with error code <see cref="UpdateErrorCode"/>.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public void SetUpdateFailed(UpdateErrorCode errorCode)
        {
            // This logs the previous ErrorCode, not the errorCode argument.
            Logger.Trace($"Set {Target.Type}-{Name} with error code {ErrorCode}");
            // For any code other than Cancelled, CancelDownload runs first. It sets ErrorCode to
            // Cancelled, and that is then overwritten with the given code below.
            if (errorCode != UpdateErrorCode.Cancelled)
            {
                CancelDownload();
            }

            ErrorCode = errorCode;
            State = UpdateState.Failed;
        }
    }
}
