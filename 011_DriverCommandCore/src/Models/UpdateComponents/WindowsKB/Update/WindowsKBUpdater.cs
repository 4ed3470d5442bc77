/*
 * Downloads and installs Windows KBs by title, with pause gating and one-shot cancellation.
 */
using System;

namespace DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update
{
    public class WindowsKBUpdater
    {
        private readonly IWindowsUpdate _windowsUpdater;
        /// <summary>
        /// One-shot flag: the next Download or Install call clears it and returns without doing
        /// work.
        /// </summary>
        private bool _isCancel = false;
        public bool IsPause
        {
            get
            {
                // WaitOne(0) checks _pauseEvent without blocking, so it reports the state set by
                // Pause.
                return _pauseEvent.WaitOne(0, false);
            }
        }

        private readonly System.Threading.ManualResetEvent _pauseEvent = new System.Threading.ManualResetEvent(false);
        public System.Threading.ManualResetEvent CanUpdate { get; private set; } = new System.Threading.ManualResetEvent(true);

        public WindowsKBUpdater(IWindowsUpdate windowsUpdater)
        {
            _windowsUpdater = windowsUpdater;
        }

        public void CancelDownload()
        {
            _isCancel = true;
        }
        /// <summary>
        /// The cancel check comes before the pause wait, so a cancel issued while blocked on
        /// CanUpdate does not stop this call. An UpdateFailException is rethrown unchanged, and any
        /// other error is wrapped.
        /// </summary>
        public void Download(string windowsKBTitle)
        {
            try
            {
                if (_isCancel)
                {
                    _isCancel = false;
                    return;
                }
                CanUpdate.WaitOne();
                _windowsUpdater.DownloadWindowsKB(windowsKBTitle);
            }
            catch (Core.Models.CustomException.UpdateFailException uex)
            {
                _logger.Error(uex, "Cannot download windowsKB correctly with UpdateFailException");
                throw;
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot download windowsKB correctly.");
                throw new CustomException.UpdateFailException(Kernel.Enumeration.UpdateErrorCode.UnableToUpdateWindowsKB);
            }
        }
        /// <summary>
        /// Unlike Download, every exception here, including UpdateFailException, is wrapped with
        /// UnableToUpdateWindowsKB.
        /// </summary>
        public void Install(string windowsKBTitle)
        {
            try
            {
                if (_isCancel)
                {
                    _isCancel = false;
                    return;
                }
                CanUpdate.WaitOne();
                _windowsUpdater.InstallWindowsKB(windowsKBTitle);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot install windowsKB correctly.");
                throw new CustomException.UpdateFailException(Kernel.Enumeration.UpdateErrorCode.UnableToUpdateWindowsKB);
            }
        }

        /// <summary>
        /// Closes the CanUpdate gate and marks the paused state; Resume reverses both.
        /// </summary>
        public void Pause()
        {
            CanUpdate.Reset();
            _pauseEvent.Set();
        }

        public void Resume()
        {
            CanUpdate.Set();
            _pauseEvent.Reset();
        }
        private static NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
