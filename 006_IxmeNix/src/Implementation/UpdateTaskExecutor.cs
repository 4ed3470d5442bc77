/*
 * Runs one update task end to end. It downloads the package into a folder per product and version,
 * then hands the file to the injected IFileProcess together with the preprocess step, and finally
 * raises UpdateDone. Download and install progress events are mapped onto the task's Progress, 0
 * to 80 for downloading and 80 to 100 for installing. The mapping goes through the current task
 * held in a single field, so one instance handles one Update at a time.
 */
using DalneLia.CCSystem.Validator;
using DalneLia.Network;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using Flurl;
using NLog;
using System;
using System.IO;
using System.IO.Abstractions;

namespace IxmeNix.Implementation
{
    public class UpdateTaskExecutor : IUpdateTaskExecutor, IDisposable
    {
        #region Private Fields

        private readonly IFileSystem _fileSystem;

        private readonly IDownloader _downloader;
        private readonly IFileProcess _fileProcess;
        private readonly IFileProcess _filePreprocess;

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Task currently being updated; it is set for the span of Update so the progress handlers
        /// can write to it, and is null otherwise.
        /// </summary>
        private UpdateTask _updateTask;

        #endregion Private Fields

        #region Public Constructors

        public UpdateTaskExecutor(
            IDownloader downloader,
            IFileProcess fileProcess,
            IFileProcess filePreprocess,
            IFileSystem fileSystem)
        {
            _downloader = downloader;
            // Subscriptions are made once, so every progress event from these collaborators feeds
            // into whichever task is current.
            _downloader.DownloadProgressChanged += UpdateDownloadProgressChanged;
            _fileProcess = fileProcess;
            _fileProcess.ProgressChanged += OnInstallProgressChanged;
            _filePreprocess = filePreprocess;
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// Uses the real disk through System.IO.Abstractions; the four-argument constructor accepts
        /// another IFileSystem.
        /// </summary>
        public UpdateTaskExecutor(IDownloader downloader, IFileProcess fileProcess, IFileProcess filePreprocess) : this(downloader, fileProcess, filePreprocess, new FileSystem())
        {
        }

        #endregion Public Constructors

        #region Public Events

        public event Action<UpdateTask> UpdateDone;

        #endregion Public Events

        #region Public Methods

        public void Update(UpdateTask updateTask, string downloadRootPath)
        {
            ArgumentValidator.NotNull(updateTask, nameof(updateTask));
            ArgumentValidator.NotNullOrEmpty(downloadRootPath, nameof(downloadRootPath));

            // Must be set before Download starts, otherwise early download progress events would
            // be dropped by the null check in the handler.
            _updateTask = updateTask;

            string downloadedFilePath = Download(updateTask, downloadRootPath);

            ArgumentValidator.NotNullOrEmpty(downloadedFilePath, nameof(downloadedFilePath));

            UpdateInner(updateTask, downloadedFilePath);
            _logger.Info("Update is finished: {0}", updateTask);
            // Forced to 100 whatever progress was last reported, then the task reference is
            // cleared. If downloading or processing throws, these steps and UpdateDone are
            // skipped.
            _updateTask.Progress = 100;
            RaiseUpdateDone(updateTask);
            _updateTask = null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Scales download progress into 0 to 80: 50 becomes 40 and 100 becomes 80.
        /// </summary>
        private void UpdateDownloadProgressChanged(int progress)
        {
            if (_updateTask != null)
            {
                _updateTask.Progress = (int)(progress / 5f * 4f);
            }
        }

        /// <summary>
        /// Scales install progress into 80 to 100: ZipInstallerProcess reports 50 then 100, giving
        /// 90 then 100.
        /// </summary>
        private void OnInstallProgressChanged(int progress)
        {
            int installProgress = (int)(progress / 5f);
            _updateTask.Progress = 80 + installProgress;
        }

        private void UpdateInner(UpdateTask updateTask, string downloadedFilePath)
        {
            _logger.Info("Update {0} using {1}", updateTask, downloadedFilePath);
            _fileProcess.ProcessFile(downloadedFilePath, _filePreprocess);
        }

        /// <summary>
        /// Example: root "C:\dl", ProductCode "P", Version "2.0" and a URL ending in ".zip" give
        /// "C:\dl\P\2.0\P_2.0.zip"; the folder is created when absent.
        /// </summary>
        private string Download(UpdateTask updateTask, string downloadRootPath)
        {
            var downloadFileName = string.Format(
                "{0}_{1}", updateTask.ProductCode, updateTask.Version + Path.GetExtension(updateTask.DownloadUrl));
            var downloadDirPath = Path.Combine(downloadRootPath, updateTask.ProductCode, updateTask.Version);
            var downloadFilePath = Path.Combine(downloadDirPath, downloadFileName);

            if (!_fileSystem.Directory.Exists(downloadDirPath))
            {
                _fileSystem.Directory.CreateDirectory(downloadDirPath);
            }

            _logger.Info("Download {0}", updateTask);
            _logger.Trace("Download file from {0} to {1}", updateTask.DownloadUrl, downloadFilePath);
            _downloader.Download(updateTask.DownloadUrl, downloadFilePath);
            _logger.Info("Download finished: {0}", downloadFilePath);
            return downloadFilePath;
        }

        private void RaiseUpdateDone(UpdateTask updateTask)
        {
            UpdateDone?.Invoke(updateTask);
        }

        /// <summary>
        /// Disposal only cancels any running download through the downloader.
        /// </summary>
        public void Dispose()
        {
            _downloader.CancelDownload();
        }

        #endregion Private Methods
    }
}
