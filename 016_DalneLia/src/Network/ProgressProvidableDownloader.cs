using System.Diagnostics;
using System.Threading;

namespace DalneLia.Network
{
    /// <summary>
    /// Downloader that can be paused and resumed and reports its average speed in bytes per
    /// second, the bytes still to download and the estimated seconds left. Pause before Download
    /// holds the request until Resume; time spent paused is not counted in the speed.
    /// </summary>
    public class ProgressProvidableDownloader : Downloader
    {
        private readonly ManualResetEventSlim _running = new ManualResetEventSlim(true);
        private readonly Stopwatch _activeTime = new Stopwatch();
        private long _received;
        private long _total;

        public bool IsPause => !_running.IsSet;

        public double DownloadAverageSpeed
        {
            get
            {
                double seconds = _activeTime.Elapsed.TotalSeconds;
                return seconds > 0 ? Interlocked.Read(ref _received) / seconds : 0;
            }
        }

        public double DownloadSizeRemaining => Interlocked.Read(ref _total) - Interlocked.Read(ref _received);

        public double EstimatedDownloadTimeRemaining
        {
            get
            {
                double speed = DownloadAverageSpeed;
                return speed > 0 ? DownloadSizeRemaining / speed : 0;
            }
        }

        public void Pause()
        {
            _running.Reset();
        }

        public void Resume()
        {
            _running.Set();
        }

        protected override void WaitIfPaused(CancellationToken token)
        {
            if (_running.IsSet)
                return;
            bool wasTiming = _activeTime.IsRunning;
            _activeTime.Stop();
            _running.Wait(token);
            if (wasTiming)
                _activeTime.Start();
        }

        protected override void OnBytesReceived(long received, long total)
        {
            if (received == 0)
            {
                Interlocked.Exchange(ref _total, total);
                _activeTime.Restart();
            }
            Interlocked.Exchange(ref _received, received);
            if (total > 0 && received >= total)
                _activeTime.Stop();
        }
    }
}
