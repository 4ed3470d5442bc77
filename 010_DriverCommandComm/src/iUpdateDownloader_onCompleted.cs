/*
 * Completion callback for the WUA download started by DownloadWindowsKBCommand. It ends the job on
 * the command's downloader and then sets CanDownload, which releases the thread waiting in
 * Execute.
 */
using NLog;
using WUApiLib;

namespace DriverCommand.Comm
{
    public class iUpdateDownloader_onCompleted : IDownloadCompletedCallback
    {
        private readonly DownloadWindowsKBCommand _command;

        public iUpdateDownloader_onCompleted(DownloadWindowsKBCommand command)
        {
            _command = command;
        }

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        public void Invoke(IDownloadJob downloadJob, IDownloadCompletedCallbackArgs e)
        {
            _logger.Debug(downloadJob.Updates[0].Title + " is completed.");
            // EndDownload runs before Set, so by the time Execute resumes, the job has already
            // been ended on the same downloader.
            _command.Downloader.EndDownload(downloadJob);
            _command.CanDownload.Set();
            _logger.Debug("end download");
        }
    }
}
