/*
 * Waits for a self-update to finish, then relaunches the main application. If the lock file exists
 * at startup, a timer polls for it every two seconds while the main thread blocks on an
 * AutoResetEvent. Once the file is gone, the timer callback starts the executable if it is present
 * and signals the event, so Main can stop the timer and exit. If there is no lock file at startup,
 * nothing is relaunched. Any exception on the main thread is logged rather than rethrown.
 */
using DalneLia.Logging;
using DriverCommand.Core.Kernel.Parameter;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Timers;


namespace NimbleUpdater.Restarter
{
    class Program
    {
        /// <summary>
        /// Starts unsignaled so Main blocks until CheckSelfUpdateDone sees the lock removed; it is
        /// shared between the main thread and the timer thread.
        /// </summary>
        static readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(false);
        static readonly ILogger _logger = LogManager.GetCurrentClassLogger();


        static void Main(string[] args)
        {
            try
            {
                CCEtwLoggingHelper.SetupLoggingConfiguration(AppParameter.AssemblyName, "");

                _logger.Info("Execute self update restarter.");

                if (File.Exists(PathParameter.SelfUpdateLockFullPath))
                {
                    _logger.Debug("Start to monitor file lock: {0}", PathParameter.SelfUpdateLockFullPath);
                    // System.Timers.Timer raises Elapsed on a thread-pool thread, so the check
                    // keeps running while the main thread waits below.
                    var timer1 = new System.Timers.Timer();
                    timer1.Elapsed += new ElapsedEventHandler(CheckSelfUpdateDone);
                    timer1.Interval = 2000;
                    timer1.Enabled = true;

                    timer1.Start();
                    // Waits with no timeout, so the process stays alive as long as the lock file
                    // remains.
                    _autoResetEvent.WaitOne();
                    timer1.Stop();
                }
                else
                {
                    _logger.Debug("Cannot find self update lock file: " + PathParameter.SelfUpdateLockFullPath);
                }

            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        private static void CheckSelfUpdateDone(Object sender, ElapsedEventArgs e)
        {
            _logger.Debug("Checking self update lock file...");

            // The lock file's absence is the only completion signal; while the file exists the
            // callback does nothing and the next tick checks again.
            if (!File.Exists(PathParameter.SelfUpdateLockFullPath))
            {
                _logger.Debug("Ready to start Update Hub from {0}", PathParameter.AppAssemblyFullPath);

                if (File.Exists(PathParameter.AppAssemblyFullPath))
                {
                    var process = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = PathParameter.AppAssemblyFullPath,
                            WorkingDirectory = PathParameter.AppProgramFolderPath
                        }
                    };
                    _logger.Debug("Try to restart file from " + process.StartInfo.WorkingDirectory);
                    process.Start();
                }
                else
                {
                    _logger.Warn("Cannot find restart target: " + PathParameter.AppAssemblyFullPath);
                }

                // Set even when the executable is missing, so Main still returns instead of
                // waiting forever.
                _autoResetEvent.Set();
            }
        }
    }
}
