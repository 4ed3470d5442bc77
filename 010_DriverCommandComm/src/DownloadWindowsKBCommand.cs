/*
 * Downloads the Windows update whose title matches the constructor argument, through the shared
 * WUA session in WindowsKBGlobalParameter. Execute starts an asynchronous download with progress
 * and completion callbacks and registers the job under the title so other commands can query it.
 * It then blocks on CanDownload until the completion callback sets it. A 15-minute watchdog timer
 * aborts the job if the downloaded size has not changed since the previous tick. After completion,
 * updates that report IsDownloaded are placed in DownloadedCollection for the install command.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using IxmeNix.Interface;
using WUApiLib;

namespace DriverCommand.Comm
{
    public class DownloadWindowsKBCommand : IServicCommand
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly string _windowsKBTitle;
        /// <summary>
        /// This is set by iUpdateDownloader_onCompleted. It starts unsignalled and is never reset
        /// in this class, so it gates only one wait per instance.
        /// </summary>
        public ManualResetEvent CanDownload { get; private set; } = new ManualResetEvent(false);

        public DownloadWindowsKBCommand(string windowsKBTitle)
        {
            _windowsKBTitle = windowsKBTitle;
        }

        /// <summary>
        /// Exposed so the completion callback can call EndDownload on the same downloader that
        /// started the job.
        /// </summary>
        public UpdateDownloader Downloader { get; private set; }
        /// <summary>
        /// Written by the timer thread and read after the wait. When it is true, Execute returns
        /// "timeout".
        /// </summary>
        private bool isDownloadingError;

        public string Execute()
        {
            _logger.Info("Downloading...");
            isDownloadingError = false;
            // The shared downloaded set is cleared at the start of every call, so it holds only
            // the results of the latest download.
            WindowsKBGlobalParameter.DownloadedCollection.Clear();
            Downloader = WindowsKBGlobalParameter.Session.CreateUpdateDownloader();
            // Runs an online search only when no earlier search result is present, so the title
            // filter has something to match.
            ReCheckWindowsKBIfCollectionIsNullOrEmpty();
            // Exact, case-sensitive title match. With zero matches, Updates is empty and the
            // download branch is skipped.
            Downloader.Updates = FilterWindowsKB(WindowsKBGlobalParameter.SearchUpdateCollection, _windowsKBTitle);

            //if no updates needed, update count will be 0
            if (Downloader.Updates.Count > 0)
            {
                var iUpdateDownloader_onProgressChanged = new iUpdateDownloader_onProgressChanged();
                var iUpdateDownloader_onCompleted = new iUpdateDownloader_onCompleted(this);

                // BeginDownload returns immediately. The state object is an empty placeholder.
                var downloadJob = Downloader.BeginDownload(iUpdateDownloader_onProgressChanged, iUpdateDownloader_onCompleted, new iUpdateDownloader_state());
                var info = new DownloadJobInfo() { Job = downloadJob, ProgressProvider = iUpdateDownloader_onProgressChanged };
                // The job is registered before waiting so GetRemainingTimeCommand can look it up
                // by title while the download runs.
                WindowsKBGlobalParameter.AddWindowsKBKeyValue(_windowsKBTitle, info);

                _logger.Trace($"Wait for downloading finished: {Downloader.Updates[0].Title}");

                // DownloadedSize starts at 0, so the first tick never aborts. At 15 minutes, 0
                // differs from 0.001, so previous becomes 0. Only if the size is still 0 at 30
                // minutes is the job aborted.
                var previousDownloadedSize = 0.001;
                var timer = new Timer(state =>
                {
                    _logger.Info("Timer start");
                    try
                    {
                        if (info.ProgressProvider.DownloadedSize == previousDownloadedSize)
                        {
                            _logger.Info("Abort KB request due to timeout");
                            downloadJob.RequestAbort();
                            isDownloadingError = true;
                        }
                        else
                        {
                            _logger.Info("Reset timer and run again");
                            previousDownloadedSize = info.ProgressProvider.DownloadedSize;
                        }
                    }
                    catch
                    {
                        _logger.Info("Timer Exception occurred");
                    }
                }, null, 900000, 900000);

                // Blocks the calling thread with no timeout until the completion callback calls
                // Set.
                CanDownload.WaitOne();
                WindowsKBGlobalParameter.DownloadJobs.Remove(_windowsKBTitle);
                timer?.Dispose();
                // After a watchdog abort, the result loop is skipped, so nothing is added to
                // DownloadedCollection.
                if (isDownloadingError)
                {
                    return "timeout";
                }

                _logger.Trace($"Pass the lock because download is completed: {Downloader.Updates[0].Title}");

                // Only updates that WUA marks as downloaded are handed to InstallWindowsKBCommand
                // through DownloadedCollection.
                foreach (IUpdate item in Downloader.Updates)
                {
                    if (item.IsDownloaded)
                    {
                        _logger.Trace($"Download Finished: {item.Title}");
                        WindowsKBGlobalParameter.DownloadedCollection.Add(item);
                    }
                    else
                    {
                        _logger.Trace($"Download not Finished: {item.Title}");
                    }
                }
            }
            else
            {
                _logger.Debug("Nothing to download.");
            }

            return "";
        }

        private static void ReCheckWindowsKBIfCollectionIsNullOrEmpty()
        {
            // The online search returns uninstalled, unhidden updates. Only those whose title
            // contains "KB" (case-sensitive) are kept.
            if (WindowsKBGlobalParameter.SearchUpdateCollection == null || WindowsKBGlobalParameter.SearchUpdateCollection.Count == 0)
            {
                IUpdateSearcher updateSearcher = WindowsKBGlobalParameter.Session.CreateUpdateSearcher();
                updateSearcher.Online = true;
                var searchResult = updateSearcher.Search("IsInstalled=0 and IsHidden=0");
                _logger.Trace("WindowsKB serach counts: " + searchResult.Updates.Count);
                foreach (IUpdate update in searchResult.Updates)
                {
                    if (update.Title.Contains("KB"))
                    {
                        WindowsKBGlobalParameter.SearchUpdateCollection.Add(update);
                    }
                }
            }
        }

        private static UpdateCollection FilterWindowsKB(UpdateCollection searchUpdateCollection, string windowsKB)
        {
            var tempCollects = new UpdateCollection();
            foreach (IUpdate update in searchUpdateCollection)
            {
                // Exact title equality, so every update sharing that title is added.
                if (windowsKB == update.Title)
                {
                    _logger.Trace("Matched title: " + update.Title);
                    tempCollects.Add(update);
                }
            }
            return tempCollects;
        }
    }
}
