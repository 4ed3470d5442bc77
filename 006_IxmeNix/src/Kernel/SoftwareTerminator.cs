/*
 * Ends the process once update work is over. Each scheduler alarm checks the task consumer. When
 * the tasks are finished, or the consumer is no longer alive after enough alarms, it stops the
 * scheduler, shuts down logging and exits with code 0. The constructor wires up the alarm handler,
 * so StartCheckTerminationCondition only has to start the scheduler, and Stop pauses checking
 * without exiting. While an assigned PluginLoader reports that it is working, an alarm does
 * nothing and is not counted.
 */
using DalneLia.Environment;
using DalneLia.Timers;
using IxmeNix.Interface;
using NLog;

namespace IxmeNix.Kernel
{
    public class SoftwareTerminator: ISoftwareTerminator
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly int _maxCheckCount;
        /// <summary>
        /// Counts the alarms that reached the checks. It is never reset, so it holds the total
        /// number of checks rather than consecutive idle ones.
        /// </summary>
        private int _currentCheckCount;
        private readonly ITaskConsumer _taskConsumer;
        private readonly IEnvironment _terminater;
        private readonly IScheduler _scheduler;

        public SoftwareTerminator(ITaskConsumer taskConsumer, IEnvironment terminater, IScheduler scheduler, int maxCheckCount = 2)
        {
            _taskConsumer = taskConsumer;
            _terminater = terminater;
            _scheduler = scheduler;

            _scheduler.Alarm += CheckTerminationConditionThenExitSystem;

            _maxCheckCount = maxCheckCount;
        }
        public IUpdatePluginLoader PluginLoader{ get; set;}

        public void StartCheckTerminationCondition()
        {
            _scheduler.Start();
            _logger.Trace($"Termination scheduler start.");
        }
        
        public void Stop()
        {
            _scheduler.Stop();
            _logger.Trace($"Termination scheduler stop.");
        }

        private void CheckTerminationConditionThenExitSystem()
        {
            if (PluginLoader != null && PluginLoader.IsWorkging)
            {
                return;
            }
            
            ++_currentCheckCount;
            _logger.Trace($"Check termination condition count {_currentCheckCount}");
            if (_taskConsumer.IsFinished)
            {
                _logger.Info($"Terminates the APP because the tasks are completed. ");
                _taskConsumer.Dispose();

                Terminate();
                return;
            }
            
            // With the default maxCheckCount of 2, an idle consumer can end the process at the
            // earliest on the third counted alarm, because 3 > 2.
            if (!_taskConsumer.IsAlive && _currentCheckCount > _maxCheckCount)
            {
                
                _logger.Info($"Terminates the APP because it has not been consumed any task in {_maxCheckCount} times.");
                Terminate();
            }
        }
        
        private void Terminate()
        {
            _scheduler.Stop();
            
            _logger.Info($"Process is being terminated.");
            // Logging is shut down before Exit so that buffered messages, including the one just
            // logged, are written out before the process ends.
            LogManager.Shutdown();
            _terminater.Exit(0);
        }
    }
}
