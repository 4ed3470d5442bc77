/*
 * Runs queued update tasks one at a time on a dedicated background thread. Tasks are kept in one
 * FIFO queue per priority level, and duplicates are rejected by product code across all levels. A
 * single lock guards enqueue and dequeue, while the task itself runs outside the lock. For each
 * task, outdated prerequisites are installed first; then the product code is recorded in a JSON
 * cache file while the main update runs. Callers construct the consumer, enqueue tasks, call
 * ConsumeTask once to start the loop, and Dispose to stop and join it.
 */
using DalneLia.CCSystem.Validator;
using DalneLia.IO;
using DalneLia.Repository;
using IxmeNix.DAL.Kernel;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ParameterCCU = IxmeNix.Parameter;

namespace IxmeNix.Implementation
{
    public class TaskConsumer : ITaskConsumer, IDisposable
    {
        /// <summary>
        /// Local cache path handed to every ExecuteUpdating call, for both prerequisites and main
        /// tasks.
        /// </summary>
        internal static readonly string LocalFileCachePath = ParameterCCU.SystemToolParameter.DataPath;
        private readonly ILogger _logger;
        private readonly IUpdateTaskContext _updateContext;
        private readonly IRepository<Updated> _repoUpdated;
        /// <summary>
        /// Signalled by Dispose; the worker loop polls it between tasks, and RaiseConsumeError
        /// checks it to suppress errors raised while stopping.
        /// </summary>
        private ManualResetEvent _stopEvent;

        private readonly JsonFileStream<List<string>> _taskCache = new JsonFileStream<List<string>>();
        private readonly object _queueLock = new object();

        public TaskConsumer(IUpdateTaskContext updateTaskContext, IRepository<Updated> repoUpdated, ILogger logger)
        {
            _logger = logger;
            _updateContext = updateTaskContext;
            _repoUpdated = repoUpdated;
            try
            {
                // Initialization failures are only logged, so a failed step leaves the thread or
                // the queue map unset.
                InitializeThread();
                InitializePriorityQueue();
                _logger.Trace("Temp file path: {0}", LocalFileCachePath);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());
            }
        }

        public event Action<UpdateTask, UpdateResult> UpdateDone;
        public event Action<UpdateTask, UpdateResult> UpdateError;

        public bool IsExecutingTask { get; private set; }
        /// <summary>
        /// IsFinished means started and idle: the thread must be running, every level queue empty,
        /// and no task in progress.
        /// </summary>
        public bool IsAlive => UpdateThread.IsAlive;
        public bool IsFinished => UpdateThread.IsAlive && TaskCount == 0 && !IsExecutingTask;
        public int QueueCount => PriorityQueue.Count;
        public int TaskCount => PriorityQueue.Select(x => x.Value.Count).Sum();
        /// <summary>
        /// Holds one queue per PackagePriority value except Service, so indexing it with Service
        /// throws KeyNotFoundException.
        /// </summary>
        internal Dictionary<PackagePriority, Queue<UpdateTask>> PriorityQueue { get; private set; }
        internal Thread UpdateThread { get; private set; }

        public void Dispose()
        {
            // Setting the stop event does not interrupt a running task; Join waits until that task
            // finishes and the loop sees the event.
            if (UpdateThread != null)
            {
                _stopEvent.Set();
                _logger.Trace("Consumer set manual stop event.");
                if (UpdateThread.IsAlive)
                {
                    _logger.Trace("Update thread is alive.");
                    UpdateThread.Join();
                }
                UpdateThread = null;
            }
            _logger.Trace("Consumer has been disposed.");
        }

        public void ConsumeTask()
        {
            try
            {
                // A Thread can be started only once; calling Start on a thread that has already
                // finished throws, and the catch below logs it.
                if (UpdateThread.IsAlive)
                {
                    _logger.Warn("Thread is running. It cannot start again.");
                }
                else
                {
                    _logger.Trace("Start a new update thread.");
                    UpdateThread.Start();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());
            }
        }

        public void Enqueue(Queue<UpdateTask> tasks)
        {
            try
            {
                lock (_queueLock)
                {
                    // The check runs inside the lock, but the outer catch still turns a null
                    // argument into a logged error rather than a thrown exception.
                    ArgumentValidator.NotNull(tasks, "tasks", "Cannot enqeue null tasks.");
                    _logger.Trace("Try to enqueue {0} update tasks: {1}", tasks.Count, string.Join(", ", tasks));
                    EnqueueNotDuplicatedTasks(tasks);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.ToString());
            }
        }

        private void EnqueueNotDuplicatedTasks(Queue<UpdateTask> tasks)
        {
            // Each task is checked against the queues as they stand at that moment, so two tasks
            // in one batch with the same product code keep only the first.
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
        /// The lock is released before execution, so producers can enqueue while a long update
        /// runs.
        /// </summary>
        internal void DequeueThenExecuteTask()
        {
            UpdateTask dequeuedTask = null;
            lock (_queueLock)
            {
                dequeuedTask = DequeueTask();
            }
            ExecuteTask(dequeuedTask);
        }

        internal UpdateTask DequeueTask()
        {
            UpdateTask dequeued = null;
            // Enum.GetValues returns values in ascending numeric order, so lower-valued priorities
            // are served first. For example, if the first level is empty and the second holds two
            // tasks, one task is taken from the second level.
            var levels = Enum.GetValues(typeof(PackagePriority));
            foreach (var l in levels)
            {
                if ((PackagePriority)l == PackagePriority.Service) { continue; }
                if (PriorityQueue[(PackagePriority)l].Count > 0)
                {
                    dequeued = PriorityQueue[(PackagePriority)l].Dequeue();
                }

                if (dequeued != null)
                {
                    _logger.Info("Dequeue {0} from [{1}] queue.", dequeued, (PackagePriority)l);
                    break;
                }
            }
            // Returns null when every level is empty; ExecuteTask then returns immediately and the
            // loop just sleeps.
            return dequeued;
        }

        internal void ExecuteTask(UpdateTask updateTask)
        {
            if (updateTask == null)
            {
                return;
            }

            IsExecutingTask = true;
            var updateResult = ExecuteTaskThenRaiseUpdateDoneEvent(updateTask);

            // UpdateDone fires for every executed task, successful or not. On failure it fires
            // after UpdateError, and an exception from a handler propagates into the worker loop.
            UpdateDone?.Invoke(updateTask, updateResult);
        }

        /// <summary>
        /// Returns Success unless a step fails. A prerequisite failure yields
        /// InstallDependeceFailed and skips the main update; an UpdateException keeps its own code;
        /// any other exception becomes UnExpectError.
        /// </summary>
        private UpdateResult ExecuteTaskThenRaiseUpdateDoneEvent(UpdateTask updateTask)
        {
            UpdateResult result = UpdateResult.Success;
            Exception exception = null;

            try
            {
                foreach (var prerequiiste in updateTask.Prerequisites)
                {
                    var updated = _repoUpdated.Read(x => x.ProductCode == prerequiiste.ProductCode);
                    // System.Version compares numerically per component: a recorded "1.2" against
                    // a required "1.10" counts as lower, so the prerequisite is installed. A
                    // malformed version string throws and is reported as a prerequisite failure.
                    if (updated == null || new Version(updated.LastUpdateVersion) < new Version(prerequiiste.Version))
                    {
                        _updateContext.ExecuteUpdating(prerequiiste, LocalFileCachePath);
                    }
                    else
                    {
                        _logger.Info($"Ignore prerequisite {prerequiiste} for product {updateTask} because the device has installed higher or equal to version [{updated.LastUpdateVersion}].");
                    }
                }
            }
            catch (Exception ex)
            {
                var msg = "Cannot install prerequsite correctly";
                var updateEx = new UpdateException(msg, ex, UpdateResult.InstallDependeceFailed);
                exception = updateEx;
                result = updateEx.ResultCode;
                _logger.Error(ex, msg);
            }
            try
            {
                if (exception == null)
                {
                    var caches = new List<string>();
                    // A cache read failure is only a warning; the update continues with an empty
                    // list and overwrites the file.
                    try
                    {
                        if (File.Exists(ParameterCCU.SystemToolParameter.CacheTaskFilePath))
                        {
                            caches.AddRange(_taskCache.ReadFile(ParameterCCU.SystemToolParameter.CacheTaskFilePath));
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "Cannot read cache task correctly.");
                    }

                    if (!caches.Contains(updateTask.ProductCode))
                    {
                        caches.Add(updateTask.ProductCode);
                    }

                    // The product code is persisted before updating and removed only after
                    // ExecuteUpdating returns, so a failed or interrupted update leaves its code
                    // in the file.
                    _taskCache.WriteFile(caches, ParameterCCU.SystemToolParameter.CacheTaskFilePath, false);
                    _updateContext.ExecuteUpdating(updateTask, LocalFileCachePath);

                    caches.Remove(updateTask.ProductCode);
                    _taskCache.WriteFile(caches, ParameterCCU.SystemToolParameter.CacheTaskFilePath, false);
                }
            }
            catch (UpdateException ex)
            {
                _logger.Error(ex, "Update error: ");
                result = ex.ResultCode;
                exception = ex;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Update failed with unexpected exception");
                result = UpdateResult.UnExpectError;
                exception = ex;
            }
            // This is cleared before UpdateError and UpdateDone are raised, so handlers see the
            // consumer as idle.
            IsExecutingTask = false;
            if (exception != null)
            {
                RaiseConsumeError(updateTask, result);
            }
            return result;
        }

        private void RaiseConsumeError(UpdateTask updateTask, UpdateResult result)
        {
            // WaitOne(0) tests the event without blocking.
            if (!_stopEvent.WaitOne(0))
            {
                UpdateError?.Invoke(updateTask, result);
            }
        }

        private void InitializePriorityQueue()
        {
            PriorityQueue = new Dictionary<PackagePriority, Queue<UpdateTask>>();
            var priorities = Enum.GetValues(typeof(PackagePriority));
            foreach (var priority in priorities)
            {
                if ((PackagePriority)priority == PackagePriority.Service) continue;
                PriorityQueue[(PackagePriority)priority] = new Queue<UpdateTask>();
            }

            _logger.Trace("Initialized priority queue with {0} levels: {1}", PriorityQueue.Count, string.Join(", ", PriorityQueue.Keys));
        }

        private void InitializeThread()
        {
            _stopEvent = new ManualResetEvent(false);
            UpdateThread = new Thread(MonitorUpdateQueue);
            _logger.Trace("Consumer thread initialization done.");
        }

        private void MonitorUpdateQueue()
        {
            try
            {
                // Polls continuously with a 1 ms sleep rather than waiting for work; exiting
                // requires the stop event.
                while (true)
                {
                    if (_stopEvent.WaitOne(0))
                    {
                        break;
                    }
                    else
                    {
                        DequeueThenExecuteTask();
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private IEnumerable<UpdateTask> FindDuplicatedTask(UpdateTask task)
        {
            // Matches by ProductCode only, across every priority level, so the same product at a
            // different priority or version still counts as a duplicate.
            return PriorityQueue.SelectMany(pair => pair.Value.Where(x => x.ProductCode == task.ProductCode).Select(x => x));
        }

        private void EnqueueNewTask(UpdateTask task)
        {
            PriorityQueue[task.Priority].Enqueue(task);
            _logger.Info("Enqueue {0} to [{1}] queue.", task, task.Priority);
        }

        private void IgnoreDuplicatedTask(IEnumerable<UpdateTask> sameProduct)
        {
            var first = sameProduct.First();
            _logger.Info("Ignore {0} because it has already enqueued in [{1}] queue.", first, first.Priority);
        }
    }
}
