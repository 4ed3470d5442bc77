/*
 * Runs driver update tasks on two background threads that share priority queues. The download
 * thread picks the first task from the lowest-numbered non-empty level. It runs up to three
 * downloads at once, and tasks that validate move to the install queue. The install thread runs
 * one install at a time. It sends a task back to the queue while a higher-priority one is still
 * queued, downloading or waiting to install. Enqueue adds tasks, skips product codes already
 * queued and starts both threads. While an offline driver file exists, the install thread waits
 * for network downloads and updates the driver record. It also counts the remaining installs and
 * closes a dialog when that count reaches zero.
 */
using DalneLia.CCSystem.Extensions;
using DalneLia.CCSystem.Validator;
using DalneLia.Diagnostics;
using DalneLia.ExceptionHelper;
using DalneLia.Net;
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.CustomException;
using DriverCommand.Models;
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace DriverCommand.Core.Models.Update
{
    public class TaskConsumer : ITaskConsumer, IDisposable
    {
        private readonly ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Dispose cancels this. Both monitor loops stop on it. Task bodies that finish after
        /// cancellation skip releasing their slot and raising events.
        /// </summary>
        private CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly IDriverRecord _driverrecord;
        private readonly IMessenger _messenger;
        private readonly IDispatcherService _dispatcher;
        private readonly object _downaloadQueueLock = new object();
        private readonly object _installQueueLock = new object();
        /// <summary>
        /// The running counts come from the semaphores: with 3 download slots and CurrentCount 1,
        /// DownloadingTaskCount is 2.
        /// </summary>
        private static readonly int _maxDownloadTask = 3;
        private static readonly int _maxInstallTask = 1;
        private SemaphoreSlim _downloadSemaphore = new SemaphoreSlim(_maxDownloadTask);
        private SemaphoreSlim _installSemaphore = new SemaphoreSlim(_maxInstallTask);
        /// <summary>
        /// Network downloads dequeued but not yet validated, failed or cancelled; changed with
        /// Interlocked because download tasks update it from pool threads.
        /// </summary>
        private int _networkDriversDownloadCount;
        /// <summary>
        /// Installs still expected once an offline pass has run; read and written only under
        /// _installQueueLock.
        /// </summary>
        private int _networkDriversInatallCount;
        /// <summary>
        /// Set by the first offline pass. The dialog is closed only after that and when the
        /// remaining count is zero.
        /// </summary>
        private bool _isOfflineInstallFinish;
        //Queue1 = high priority, Queue2 = medium priority, Queue3 = lower priority
        private int _priorityLevels = 3;

        public event Action<IUpdatable> DownloadDone;

        public event Action<IUpdatable> UpdateDone;

        public event Action<IUpdatable> DownloadAdded;

        public event Action<IUpdatable> UpdateCanceled;

        public event Action<IUpdatable> UpdateError;

        public bool IsAlive => DownloadThread.IsAlive || InstallThread.IsAlive;

        /// <summary>
        /// Counts only tasks holding a semaphore slot, so this can be true while tasks still wait
        /// in the download or install queues.
        /// </summary>
        public bool IsFinished => DownloadingTaskCount == 0 && InstallTaskCount == 0;
        public bool IsDownloading => DownloadingTaskCount > 0;
        public int DownloadingTaskCount => _maxDownloadTask - _downloadSemaphore.CurrentCount;
        public int InstallTaskCount => _maxInstallTask - _installSemaphore.CurrentCount;
        /// <summary>
        /// Keyed by priority level. A task whose Priority is not a key makes EnqueueNewTask throw.
        /// Enqueue then logs the error, and the rest of that batch is not enqueued.
        /// </summary>
        public Dictionary<int, Queue<IUpdatable>> DownloadQueue { get; private set; }
        /// <summary>
        /// Tasks whose download is running. CanInstallNow checks them for higher priority, and the
        /// offline install pass waits on their count.
        /// </summary>
        public BlockingCollection<IUpdatable> Downloading { get; private set; }
        public Queue<IUpdatable> InstallQueue { get; private set; }
        public Thread DownloadThread { get; private set; }
        public Thread InstallThread { get; private set; }

        /// <summary>
        /// Threads are only created here and first started by Enqueue. Errors are logged, not
        /// thrown, so a failure can leave later members unset.
        /// </summary>
        public TaskConsumer(int priorityLevels, IDriverRecord driverRecord, IMessenger messenger,IDispatcherService dispatcher)
        {
            try
            {

                _messenger = messenger;
                _driverrecord = driverRecord;
                _priorityLevels = priorityLevels;
                _dispatcher = dispatcher;
                _isOfflineInstallFinish = false;

                InitializeThread();
                Downloading = new BlockingCollection<IUpdatable>();
                InitializeDownloadQueue();
                InitializeInstallQueue();
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }
        /// <summary>
        /// Cancel comes first, so each loop meets the cancellation check. Releasing one slot lets a
        /// monitor thread blocked in Wait continue to that check, and Join can then return.
        /// </summary>
        public void Dispose()
        {
            _cts.Cancel();

            _logger.Debug("Wait for closing download thread.");
            _downloadSemaphore.Release();
            WaitThread(DownloadThread);

            _logger.Debug("Wait for closing install thread.");
            _installSemaphore.Release();
            WaitThread(InstallThread);

            _logger.Debug("Consumer has been disposed.");
        }

        /// <summary>
        /// Wrapped in a one-element queue so a single task goes through the same duplicate check
        /// and thread start as a batch.
        /// </summary>
        public void Enqueue(IUpdatable task)
        {
            var newQueue = new Queue<IUpdatable>();
            newQueue.Enqueue(task);
            Enqueue(newQueue);
        }

        /// <summary>
        /// The lock covers both the duplicate check and the enqueue, so DequeueDownloadTask, which
        /// takes the same lock, never sees a half-added batch. Errors are logged and not rethrown.
        /// </summary>
        public void Enqueue(Queue<IUpdatable> tasks)
        {
            try
            {
                lock (_downaloadQueueLock)
                {
                    ArgumentValidator.NotNull(tasks, nameof(tasks), "Cannot enqeue null tasks.");
                    _logger.Trace("Try to enqueue {0} update tasks: {1}", tasks.Count, string.Join(", ", tasks));

                    EnqueueNotDuplicatedTasks(tasks);

                    StartConsumeTask();

                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The task is taken under the queue lock, but the slot is awaited outside it, so Enqueue
        /// is not blocked while three downloads run. The monitor thread holds at most one task
        /// while it waits.
        /// </summary>
        internal void DequeueDownloadTaskThenExecute()
        {
            IUpdatable updateTask = null;

            lock (_downaloadQueueLock)
            {
                updateTask = DequeueDownloadTask();
            }

            if (updateTask != null)
            {
                _downloadSemaphore.Wait();
                _logger.Trace($"{updateTask}'s state : {UpdateState.ReadyToDownload} after waiting downloadSemaphore, IsCanceled : {updateTask.IsCanceled}");

                // Cancelled before starting: this undoes the increment made in DequeueDownloadTask
                // and gives back the slot it just took.
                if (updateTask.IsCanceled)
                {
                    Interlocked.Decrement(ref _networkDriversDownloadCount);
                    _downloadSemaphore.Release();
                    UpdateCanceled?.Invoke(updateTask);
                    _logger.Trace("'Driver : " + updateTask.Name + " IsCanceled while it's state : " + UpdateState.ReadyToDownload + " ");
                    return;
                }

                updateTask.SetUpdateState(UpdateState.Downloading);
                DownloadAdded?.Invoke(updateTask);
                _logger.Trace($"{updateTask}'s state : {updateTask.StateAcquirement}, IsCancel : False, ErrorCode : {updateTask.ErrorCode}");

                // The download runs on its own task. If the token is cancelled before the task
                // starts, the body never runs and this slot is not released.
                Task.Factory.StartNew(() =>
                {
                    var isError = false;
                    var isCanceled = false;

                    try
                    {
                        // Added before the work starts, so CanInstallNow already treats this task
                        // as downloading.
                        Downloading.Add(updateTask);
                        ExecuteDownloadTaskAndValidateFile(updateTask);
                    }
                    catch (UpdateFailException ufex)
                    {
                        isError = true;
                        updateTask.SetUpdateFailed(ufex.ErrorCode);
                        _logger.Error(ufex, "UpdateFailException occurred while downloading driver.");
                    }
                    catch (Exception ex)
                    {
                        isError = true;
                        SetErrorCode(updateTask, ex);
                        _logger.Error(ex, "Exception occurred while downloading driver.");
                    }
                    finally
                    {
                        // Removed whether or not the download succeeded, so the offline pass's
                        // wait on Downloading.Count can end.
                        Downloading.Remove(updateTask);
                        _logger.Trace($"{updateTask} is removed from DownloadingCollection finally.");
                        // A failed download never reaches the install queue, so it no longer counts.
                        if (isError)
                            Interlocked.Decrement(ref _networkDriversDownloadCount);

                        // After disposal begins, the slot stays taken and no event is raised.
                        if (_cts.IsCancellationRequested)
                        {
                            isCanceled = true;
                        }
                        else
                        {
                            _downloadSemaphore.Release();
                        }
                    }

                    if (isCanceled)
                        return;
                    // A download that returned Cancelled threw nothing, so it reaches the
                    // IsCanceled check rather than UpdateError. A file that was already valid also
                    // ends in DownloadDone.
                    if (isError)
                        UpdateError?.Invoke(updateTask);
                    else if (updateTask.IsCanceled)
                        UpdateCanceled?.Invoke(updateTask);
                    else
                        DownloadDone?.Invoke(updateTask);

                }, _cts.Token);
            }
        }

        /// <summary>
        /// Only this thread dequeues installs, so the unlocked Count check cannot see an item
        /// vanish before the locked Dequeue. Download tasks only add items.
        /// </summary>
        internal void DequeueInstallTaskThenExecute()
        {
            IUpdatable updateTask = null;

            if (InstallQueue.Count > 0)
            {
                lock (_installQueueLock)
                {
                    // Checked on every dequeue, so while the offline file stays, each dequeue
                    // repeats the wait, resets the remaining count and updates the record.
                    if (_driverrecord.IsOfflineDriverFileExist() == true)
                    {
                        while (Downloading.Count > 0)
                        {
                            // Polls once a second until every started download has ended; the
                            // lock is let go meanwhile, so validated downloads can join the
                            // install queue and free their download slots.
                            if (_networkDriversDownloadCount == 0) break;

                            // Nothing here calls Monitor.Pulse, so each wait ends on its
                            // one-second timeout.
                            Monitor.Wait(_installQueueLock, 1000);
                            _logger.Trace("Waiting network drivers download completely.");
                        }

                        // The installs still to come: those queued and the downloads started but
                        // not yet validated. Each dequeue below decrements it, and reaching zero
                        // after the offline pass closes the dialog.
                        _networkDriversInatallCount = _networkDriversDownloadCount + InstallQueue.Count;

                        // These record calls run under the install lock, so download tasks calling
                        // EnqueueInstallTask block until they finish.
                        _driverrecord.FirstTimeRecordDriver(false);

                        List<string> deletedrecorddriverlist = _driverrecord.CompareRecordDriver();
                        _driverrecord.DeleteRecordDriver(deletedrecorddriverlist);

                        _isOfflineInstallFinish = true;
                    }

                    updateTask = InstallQueue.Dequeue();

                    // Without an offline pass this starts at zero and goes below it. The close
                    // check stays false because _isOfflineInstallFinish is still unset.
                    _networkDriversInatallCount--;

                    // Example: a count of 1 becomes 0 after this dequeue. With the offline pass
                    // done, the close message is sent through the dispatcher.
                    if (_networkDriversInatallCount == 0 && _isOfflineInstallFinish == true)
                    {
                        _dispatcher.Dispatch(() =>
                        {
                            _logger.Debug("Close No Button Dialog");

                            _messenger.Send(new string[] { "CloseNoButtonDialog", "" });
                        });

                    }
                }
            }

            if (updateTask != null)
            {
                // A deferred task is added again at the tail. Equal-priority tasks queued behind
                // it can therefore install first.
                if (CanInstallNow(updateTask))
                {

                    // With a single slot, this blocks until the previous install's task releases
                    // it.
                    _installSemaphore.Wait();
                    _logger.Trace($"{updateTask}'s state : {UpdateState.ReadyToInstall} after waiting installSemaphore, IsCanceled : {updateTask.IsCanceled}");

                    // Cancelled while waiting: the slot is returned at once and no install runs.
                    if (updateTask.IsCanceled)
                    {
                        _installSemaphore.Release();
                        UpdateCanceled?.Invoke(updateTask);
                        _logger.Trace("'Driver : " + updateTask.Name + " IsCanceled while it's state : " + UpdateState.Installing + ".");
                        return;
                    }

                    // The install runs on a pool task. If cancellation comes before it starts, the
                    // body never runs and the slot stays taken.
                    Task.Factory.StartNew(() =>
                    {
                        var isError = false;
                        var isCanceled = false;

                        try
                        {
                            updateTask.Install();
                        }
                        catch (UpdateFailException e)
                        {
                            isError = true;
                            _logger.Error("'UpdateFailException' occurred while installing driver. IsCanceled : False. Message: " + e.Message);
                            updateTask.SetUpdateFailed(e.ErrorCode);
                        }
                        catch (Exception ex)
                        {
                            isError = true;
                            _logger.Error(ex.Message);
                            SetErrorCode(updateTask, ex);
                        }
                        finally
                        {
                            if (_cts.IsCancellationRequested)
                            {
                                isCanceled = true;
                            }
                            else
                            {
                                _installSemaphore.Release();
                            }
                        }

                        if (isCanceled)
                            return;
                        // Errors come from Install itself. An exception other than
                        // UpdateFailException is mapped by SetErrorCode to a disk-full or IO code.
                        if (isError)
                            UpdateError?.Invoke(updateTask);
                        else
                            UpdateDone?.Invoke(updateTask);

                    }, _cts.Token);
                }
                else
                {
                    EnqueueInstallTask(updateTask);
                }
            }
        }

        /// <summary>
        /// A lower Priority value is more urgent. The check covers the install queue (under its
        /// lock), Downloading and the download queues. Example: a Priority 2 task waits while level
        /// 0 or 1 holds anything, while a Priority 0 task skips the loop.
        /// </summary>
        private bool CanInstallNow(IUpdatable updateTask)
        {
            // Deferred tasks are retried right after requeueing, so this pause slows that retry
            // loop to about ten passes a second.
            Thread.Sleep(100);
            bool canInstallNow = false;
            bool anyHigherPriorityTaskInInstallQueue;
            lock (_installQueueLock)
            {
                anyHigherPriorityTaskInInstallQueue = InstallQueue.Where(x => x.Priority < updateTask.Priority).Any();
            }
            var anyHigherPriorityTaskDownloading = Downloading.Where(x => x.Priority < updateTask.Priority).Any();

            if (!anyHigherPriorityTaskInInstallQueue && !anyHigherPriorityTaskDownloading)
            {
                var isHigherPriorityTaskInDownloadQueue = false;

                for (int queueLevel = 0; queueLevel < updateTask.Priority; queueLevel++)
                {
                    if (DownloadQueue[queueLevel].Count > 0)
                    {
                        isHigherPriorityTaskInDownloadQueue = true;
                        break;
                    }
                }

                canInstallNow = !isHigherPriorityTaskInDownloadQueue;
            }

            return canInstallNow;
        }

        /// <summary>
        /// The caller holds _downaloadQueueLock. Levels are scanned from 0 upward; example: with
        /// level 0 empty and level 1 holding A then B, A is returned.
        /// </summary>
        internal IUpdatable DequeueDownloadTask()
        {
            IUpdatable updateTask = null;

            for (int queueLevel = 0; queueLevel < _priorityLevels; queueLevel++)
            {
                if (DownloadQueue[queueLevel].Count > 0)
                {
                    updateTask = DownloadQueue[queueLevel].Dequeue();
                }
                if (updateTask != null)
                {
                    _logger.Trace("Dequeue {0} from [{1}] queue.", updateTask, queueLevel);
                    // Counts a network download as started; it is decremented when the file
                    // validates, or when the download fails or is cancelled.
                    Interlocked.Increment(ref _networkDriversDownloadCount);
                    break;
                }
            }

            return updateTask;
        }

        /// <summary>
        /// A file that already validates skips the download. Each path lowers
        /// _networkDriversDownloadCount once: success and Cancelled do it here, and the thrown
        /// failures do it in the caller's finally.
        /// </summary>
        internal void ExecuteDownloadTaskAndValidateFile(IUpdatable updateTask)
        {
            if (updateTask != null)
            {

                if (updateTask.Validate())
                {
                    updateTask.SetUpdateState(UpdateState.ReadyToInstall);
                    Interlocked.Decrement(ref _networkDriversDownloadCount);
                    EnqueueInstallTask(updateTask);
                    _logger.Trace($"{updateTask} is validated, it's state : {UpdateState.ReadyToInstall} and can be installed directly.");
                    return;
                }
                _logger.Trace($"{updateTask} is not validated, so it need to download first, then validate again.");

                var result = Download(updateTask);
                if (result == UpdateErrorCode.NoError)
                {
                    if (updateTask.Validate())
                    {
                        Interlocked.Decrement(ref _networkDriversDownloadCount);
                        EnqueueInstallTask(updateTask);
                    }
                    else
                    {
                        // Throwing makes the caller raise UpdateError and drop the download count.
                        var errorCode = UpdateErrorCode.DownloadedDataCorrupted;
                        updateTask.SetUpdateFailed(errorCode);
                        throw new UpdateFailException(errorCode);
                    }
                }
                else if (result != UpdateErrorCode.Cancelled)
                {
                    throw new UpdateFailException(result);
                }
                else
                {
                    Interlocked.Decrement(ref _networkDriversDownloadCount);
                }
            }
        }

        /// <summary>
        /// Called from download pool tasks and from the install thread itself when requeueing,
        /// hence the lock.
        /// </summary>
        private void EnqueueInstallTask(IUpdatable updateTask)
        {
            lock (_installQueueLock)
            {
                InstallQueue.Enqueue(updateTask);
            }
        }

        /// <summary>
        /// A thread that was never started is not alive and is skipped. Join blocks until its
        /// monitor loop exits.
        /// </summary>
        private void WaitThread(Thread thread)
        {
            if (thread != null)
            {
                _logger.Debug("Consumer set manual stop event.");

                if (thread.IsAlive)
                {
                    _logger.Debug("Update thread is alive.");

                    thread.Join();
                }
            }
        }

        /// <summary>
        /// A Thread can be started only once. If its loop has ended, Start throws
        /// ThreadStateException, which StartConsumeTask logs.
        /// </summary>
        private void StartThreadIfNeeded(Thread thread)
        {
            if (!thread.IsAlive)
            {
                _logger.Debug("Start a new update thread.");
                thread.Start();
            }
        }

        private void StartConsumeTask()
        {
            try
            {
                // The download thread starts first. An exception there skips starting the install
                // thread on this call.
                StartThreadIfNeeded(DownloadThread);
                StartThreadIfNeeded(InstallThread);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Every exception is caught and turned into a code that is also stored on the task, so
        /// this returns rather than throws.
        /// </summary>
        private UpdateErrorCode Download(IUpdatable updateTask)
        {
            var result = UpdateErrorCode.NoError;
            try
            {
                updateTask.Download();
            }
            catch (OperationCanceledException e)
            {
                result = UpdateErrorCode.Cancelled;
                updateTask.SetUpdateFailed(result);
                _logger.Error(e, "User cancelled " + updateTask.Name + ".");
            }
            catch (WebException ex)
            {
                // With no network any web error counts as UnableToConnectToTheInternet; with a network only a
                // ConnectionTimeOut status is kept apart, and every other status also maps to UnableToConnectToTheInternet.
                if (!NetworkInterfaceHelper.IsNetworkAvailable())
                    result = UpdateErrorCode.UnableToConnectToTheInternet;
                else
                    result = ex.Status == WebExceptionStatus.Timeout ? UpdateErrorCode.ConnectionTimeOut : UpdateErrorCode.UnableToConnectToTheInternet;
                updateTask.SetUpdateFailed(result);
                _logger.Error(ex, $"Web Timeout, ErrorCode : {result}");
            }
            catch (UpdateFailException e)
            {
                _logger.Error(e, "[Download] Update failed with update exception." + e.ErrorCode.ToString());
                result = e.ErrorCode;
                updateTask.SetUpdateFailed(result);
            }
            catch (Exception ex)
            {
                // Unlike SetErrorCode, this does not check for a full disk; any other exception
                // becomes IOException.
                result = UpdateErrorCode.IOException;
                updateTask.SetUpdateFailed(result);
                _logger.Error(ex, $"ErrorCode : {result}");
            }

            return result;
        }
        private void InitializeInstallQueue()
        {
            InstallQueue = new Queue<IUpdatable>();
        }

        /// <summary>
        /// Example: with 3 levels the keys are 0, 1 and 2. The constructor sets _priorityLevels
        /// before this runs.
        /// </summary>
        private void InitializeDownloadQueue()
        {
            DownloadQueue = new Dictionary<int, Queue<IUpdatable>>();

            for (int queueLevel = 0; queueLevel < _priorityLevels; queueLevel++)
            {
                DownloadQueue[queueLevel] = new Queue<IUpdatable>();
            }

            _logger.Trace("Initialized priority queue with {0} levels: {1}", DownloadQueue.Count, string.Join(", ", DownloadQueue.Keys));
        }

        private void InitializeThread()
        {
            DownloadThread = new Thread(MonitorDownloadQueue);
            InstallThread = new Thread(MonitorInstallQueue);
            _logger.Debug("Consumer thread initialization done.");
        }

        /// <summary>
        /// Polls about every millisecond. An exception ends the loop for good after logging, and
        /// the thread cannot be started again.
        /// </summary>
        private void MonitorDownloadQueue()
        {
            try
            {
                // Created on the monitor thread, replacing the field instance; it is not disposed
                // when the loop exits, so Dispose can still release it after joining the other thread.
                _downloadSemaphore = new SemaphoreSlim(_maxDownloadTask);

                while (true)
                {
                    if (_cts.IsCancellationRequested)
                        break;

                    DequeueDownloadTaskThenExecute();

                    Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        private void MonitorInstallQueue()
        {
            try
            {
                // Replaced when the thread starts, like the download semaphore; counts read before
                // that use the field's first instance.
                _installSemaphore = new SemaphoreSlim(_maxInstallTask);

                while (true)
                {
                    if (_cts.IsCancellationRequested)
                        break;

                    DequeueInstallTaskThenExecute();

                    Thread.Sleep(1);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        /// <summary>
        /// Duplicates are checked against the download queues only. A task of the same product
        /// already downloading or waiting to install is queued again. Earlier tasks from this same
        /// batch do count.
        /// </summary>
        private void EnqueueNotDuplicatedTasks(Queue<IUpdatable> tasks)
        {
            foreach (var task in tasks)
            {
                var sameProduct = FindDuplicatedTask(task);

                if (sameProduct.Any())
                {
                    IgnoreDuplicatedTask(sameProduct);
                }
                else
                {
                    EnqueueNewTask(task);
                }
            }
        }

        /// <summary>
        /// Lazy; the Any call in the caller runs the search across every level.
        /// </summary>
        private IEnumerable<IUpdatable> FindDuplicatedTask(IUpdatable task)
        {
            return DownloadQueue.SelectMany(pair => pair.Value.Where(x => x.ProductCode == task.ProductCode).Select(x => x));
        }

        private void EnqueueNewTask(IUpdatable task)
        {

            DownloadQueue[task.Priority].Enqueue(task);
            _logger.Trace("Enqueue {0} to level [{1}] queue. state={2}", task, task.Priority, task.StateAcquirement);
        }

        /// <summary>
        /// Only logs the first match; the incoming task is dropped.
        /// </summary>
        private void IgnoreDuplicatedTask(IEnumerable<IUpdatable> sameProduct)
        {
            var ignored = sameProduct.First();
            _logger.Trace("Ignore {0} because it has already enqueued in [{1}] queue.", ignored, ignored.Priority);
        }

        private static void SetErrorCode(IUpdatable updateTask, Exception ex)
        {
            // A full disk gets its own code; every other exception maps to IOException.
            if (IOExceptionHelper.IsHardDiskFull(ex))
                updateTask.SetUpdateFailed(UpdateErrorCode.InsufficientHardDriveSpace);
            else
                updateTask.SetUpdateFailed(UpdateErrorCode.IOException);
        }
    }
}
