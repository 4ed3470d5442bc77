using System;
using System.Threading;

namespace DalneLia.Timers
{
    /// <summary>
    /// Raises Alarm on a thread-pool thread every interval from Start until Stop, the first one an
    /// interval after Start. Alarms never overlap: the next is armed when the handlers return.
    /// </summary>
    public class TimerScheduler : IScheduler
    {
        private readonly TimeSpan _interval;
        private readonly Timer _timer;
        private readonly object _lock = new object();
        private bool _started;

        public TimerScheduler(TimeSpan interval)
        {
            _interval = interval;
            _timer = new Timer(_ => OnTick());
        }

        public event Action Alarm;

        public void Start()
        {
            lock (_lock)
            {
                _started = true;
                _timer.Change(_interval, Timeout.InfiniteTimeSpan);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _started = false;
                _timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
        }

        private void OnTick()
        {
            Alarm?.Invoke();
            lock (_lock)
            {
                if (_started)
                {
                    _timer.Change(_interval, Timeout.InfiniteTimeSpan);
                }
            }
        }
    }
}
