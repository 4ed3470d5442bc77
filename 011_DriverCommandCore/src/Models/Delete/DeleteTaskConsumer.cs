using DalneLia.CCSystem.Validator;
using DriverCommand.Core.Models.DeleteComponents;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DriverCommand.Core.Models.Delete
{
    /// <summary>
    /// Runs queued driver deletions on a background thread, one at a time, skipping tasks whose
    /// PublishName is already queued.
    /// </summary>
    public class DeleteTaskConsumer : IDeleteTaskConsumer, IDisposable
    {
        /// <summary>
        /// Allows one deletion at a time.
        /// </summary>
        private static readonly int _maxDeleteTask = 1;

        private readonly object _deleteQueueLock = new();
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private SemaphoreSlim _deleteSemaphore = new(_maxDeleteTask);
        private CancellationTokenSource _cts = new();

        public DeleteTaskConsumer()
        {
            InitializeThread();
            InitializeDownloadQueue();
        }

        public event Action<IDeleteDriver> DeleteDone;

        public Queue<IDeleteDriver> DownloadQueue { get; private set; }
        public Thread DeleteThread { get; private set; }

        /// <summary>
        /// Cancels the loop and releases the semaphore so a thread waiting on it can exit, then
        /// blocks until the thread stops.
        /// </summary>
        public void Dispose()
        {
            _cts.Cancel();

            _logger.Debug("Wait for closing delete thread.");
            _deleteSemaphore.Release();
            WaitThread(DeleteThread);
            _logger.Debug("Delete Consumer has been disposed.");
        }

        public void Enqueue(IDeleteDriver task)
        {
            var singleTask = new Queue<IDeleteDriver>();
            singleTask.Enqueue(task);
            Enqueue(singleTask);
        }

        /// <summary>
        /// Dedupes under the lock and starts the worker on first use; errors, including a null
        /// queue, are only logged.
        /// </summary>
        public void Enqueue(Queue<IDeleteDriver> tasks)
        {
            try
            {
                lock (_deleteQueueLock)
                {
                    ArgumentValidator.NotNull(tasks, nameof(tasks), "Cannot enqeue null task.");
                    _logger.Trace($"Try to enqueue {tasks.Count} delete tasks: {string.Join(", ", tasks)}");

                    EnqueueNotDuplicatedTasks(tasks);
                    StartConsumeTask();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        internal void DequeueDeleteTaskThenExecute()
        {
            IDeleteDriver deleteTask = null;
            lock (_deleteQueueLock)
            {
                deleteTask = DequeueDeleteTask();
            }

            if (deleteTask != null)
            {
                // Blocks until the previous deletion finishes, so the thread never runs more than
                // _maxDeleteTask deletions at once.
                _deleteSemaphore.Wait();
                Task.Factory.StartNew(() =>
                {
                    deleteTask.DeleteDriver();
                    DeleteDone?.Invoke(deleteTask);
                    // Released only after DeleteDone, so handlers finish before the next deletion
                    // starts; if DeleteDriver throws, this release is skipped.
                    _deleteSemaphore.Release();
                }, _cts.Token);
            }
        }

        /// <summary>
        /// Caller must hold _deleteQueueLock; an empty queue returns null.
        /// </summary>
        internal IDeleteDriver DequeueDeleteTask()
        {
            IDeleteDriver task = null;
            if (DownloadQueue.Count > 0)
            {
                task = DownloadQueue.Dequeue();
            }
            if (task != null)
            {
                _logger.Trace($"Dequeue {task}.");
            }
            return task;
        }

        private void InitializeThread()
        {
            DeleteThread = new Thread(new ThreadStart(MonitorDeleteQueue));
            _logger.Debug("Delete Consumer thread initialization done.");
        }

        private void InitializeDownloadQueue() => DownloadQueue = new Queue<IDeleteDriver>();

        private void MonitorDeleteQueue()
        {
            try
            {
                // The semaphore is replaced when the thread starts, so the one made in the field
                // initializer is never used.
                _deleteSemaphore = new(_maxDeleteTask);
                while (true)
                {
                    if (_cts.IsCancellationRequested)
                    {
                        break;
                    }
                    DequeueDeleteTaskThenExecute();
                    // Short sleep so the polling loop does not keep a core busy while the queue is
                    // empty.
                    Thread.Sleep(1);
                }
                _deleteSemaphore.Dispose();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void StartConsumeTask()
        {
            try
            {
                StartThreadIfNeeded(DeleteThread);
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        /// <summary>
        /// A Thread can only be started once; if it has finished, IsAlive is false and Start
        /// throws, which StartConsumeTask logs.
        /// </summary>
        private void StartThreadIfNeeded(Thread thread)
        {
            if (!thread.IsAlive)
            {
                _logger.Debug("Start a new update thread.");
                thread.Start();
            }
        }

        private void WaitThread(Thread thread)
        {
            if (thread != null)
            {
                _logger.Debug("Delete Consumer set manual stop event.");
                if (thread.IsAlive)
                {
                    _logger.Debug("Update thread is alive.");
                    thread.Join();
                }
            }
        }

        /// <summary>
        /// A task is a duplicate only if one with the same PublishName is still waiting; tasks
        /// already taken from the queue are not checked.
        /// </summary>
        private void EnqueueNotDuplicatedTasks(Queue<IDeleteDriver> tasks)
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

        private IEnumerable<IDeleteDriver> FindDuplicatedTask(IDeleteDriver task) => DownloadQueue.Where(x => x.PublishName == task.PublishName);

        private void EnqueueNewTask(IDeleteDriver task) => DownloadQueue.Enqueue(task);

        private void IgnoreDuplicatedTask(IEnumerable<IDeleteDriver> sameProduct)
        {
            var ignoreTask = sameProduct.First();
            _logger.Trace($"Ignore {ignoreTask} because it has already enqueued.");
        }
    }
}
