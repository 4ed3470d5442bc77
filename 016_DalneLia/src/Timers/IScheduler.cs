using System;

namespace DalneLia.Timers
{
    /// <summary>
    /// Raises Alarm repeatedly between Start and Stop.
    /// </summary>
    public interface IScheduler
    {
        event Action Alarm;
        void Start();
        void Stop();
    }
}
