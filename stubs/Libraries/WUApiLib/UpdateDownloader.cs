// Stands in for WUApiLib (the Windows Update Agent's COM interop, not served as a package): the asynchronous
// download that 010 DownloadWindowsKBCommand begins and follows through its iUpdateDownloader_* callbacks
// and that GetRemainingTimeCommand polls.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WUApiLib
{
    public interface IDownloadProgress
    {
        decimal TotalBytesDownloaded { get; }
        decimal TotalBytesToDownload { get; }
        int CurrentUpdateIndex { get; }
        int CurrentUpdatePercentComplete { get; }
    }

    public interface IDownloadJob
    {
        UpdateCollection Updates { get; }

        IDownloadProgress GetProgress();

        /// <summary>
        /// Stops the download at its next step; the completed callback still follows.
        /// </summary>
        void RequestAbort();
    }

    public interface IDownloadProgressChangedCallbackArgs
    {
        IDownloadProgress Progress { get; }
    }

    public interface IDownloadCompletedCallbackArgs
    {
    }

    public interface IDownloadProgressChangedCallback
    {
        void Invoke(IDownloadJob downloadJob, IDownloadProgressChangedCallbackArgs callbackArgs);
    }

    public interface IDownloadCompletedCallback
    {
        void Invoke(IDownloadJob downloadJob, IDownloadCompletedCallbackArgs callbackArgs);
    }

    public class UpdateDownloader
    {
        /// <summary>
        /// Each update is reported at these percentages of its size.
        /// </summary>
        private static readonly int[] ProgressSteps = { 25, 50, 75, 100 };

        public UpdateCollection Updates { get; set; } = new();

        /// <summary>
        /// Downloads Updates on a worker thread, calling onProgressChanged at each step and onCompleted at the
        /// end, aborted or not.
        /// </summary>
        public IDownloadJob BeginDownload(IDownloadProgressChangedCallback onProgressChanged, IDownloadCompletedCallback onCompleted, object state)
        {
            // The state argument is not kept in this stub, while the Windows Update Agent's
            // downloader hands it back as the job's AsyncState, a member this IDownloadJob does
            // not have.
            var job = new DownloadJob(Updates);
            Task.Run(() =>
            {
                var updates = job.Updates.Cast<IUpdate>().ToList();
                var total = updates.Sum(u => u.MaxDownloadSize);
                var done = 0m;
                for (var i = 0; i < updates.Count && !job.AbortRequested; i++)
                {
                    foreach (var percent in ProgressSteps)
                    {
                        // Progress here is timed rather than measured: each quarter of an update
                        // is reported after DownloadStepDelay, while the agent reports progress as
                        // the bytes actually arrive.
                        Thread.Sleep(WindowsUpdateAgent.DownloadStepDelay);
                        if (job.AbortRequested)
                        {
                            break;
                        }
                        job.Progress = new DownloadProgress
                        {
                            TotalBytesDownloaded = done + updates[i].MaxDownloadSize * percent / 100,
                            TotalBytesToDownload = total,
                            CurrentUpdateIndex = i,
                            CurrentUpdatePercentComplete = percent
                        };
                        onProgressChanged.Invoke(job, new DownloadProgressChangedCallbackArgs(job.Progress));
                        if (percent == 100)
                        {
                            job.Finished.Add(updates[i]);
                        }
                    }
                    done += updates[i].MaxDownloadSize;
                }
                onCompleted.Invoke(job, new DownloadCompletedCallbackArgs());
            });
            return job;
        }

        /// <summary>
        /// Marks the updates whose download finished as downloaded.
        /// </summary>
        public void EndDownload(IDownloadJob downloadJob)
        {
            // In this stub EndDownload returns nothing, unlike the agent's, which returns an
            // IDownloadResult holding the result codes for each update.
            foreach (var update in ((DownloadJob)downloadJob).Finished)
            {
                ((Update)update).IsDownloaded = true;
            }
        }
    }

    internal class DownloadProgress : IDownloadProgress
    {
        public decimal TotalBytesDownloaded { get; init; }
        public decimal TotalBytesToDownload { get; init; }
        public int CurrentUpdateIndex { get; init; }
        public int CurrentUpdatePercentComplete { get; init; }
    }

    internal class DownloadJob : IDownloadJob
    {
        private volatile bool _abortRequested;
        private volatile IDownloadProgress _progress = new DownloadProgress();

        public DownloadJob(UpdateCollection updates)
        {
            Updates = updates;
        }

        public UpdateCollection Updates { get; }
        public List<IUpdate> Finished { get; } = new();
        public bool AbortRequested => _abortRequested;

        public IDownloadProgress Progress
        {
            get => _progress;
            set => _progress = value;
        }

        public IDownloadProgress GetProgress() => _progress;

        public void RequestAbort() => _abortRequested = true;
    }

    internal class DownloadProgressChangedCallbackArgs : IDownloadProgressChangedCallbackArgs
    {
        public DownloadProgressChangedCallbackArgs(IDownloadProgress progress)
        {
            Progress = progress;
        }

        public IDownloadProgress Progress { get; }
    }

    internal class DownloadCompletedCallbackArgs : IDownloadCompletedCallbackArgs
    {
    }
}
