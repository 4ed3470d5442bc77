/*
 * Wraps one update package profile as a bindable item. Its name, size, hash, link and version come
 * from the ProfileDetail, and its local file path is built from a shared temp root, the product
 * code and the version. The Update command moves the item to DownloadBegin and enqueues it on the
 * task consumer, and Download, Validate and Install then work on that file. Downloader progress
 * flows into DownloadProgress, where reaching 100 moves State to UpdateEnd, and property
 * notifications go through the dispatcher. Cancel and SetUpdateFailed stop the download and leave
 * the item Failed with an error code.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Update;
using IxmeNix.Kernel.WebAPI.V2;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RestSharp;
using System;
using System.IO;
using DalneLia.UI.Interface;
using DalneLia.Network;
using DalneLia.Security.Cryptography;
using DriverCommand.Models;
using RelayCommand = CommunityToolkit.Mvvm.Input.RelayCommand;

namespace DriverCommand.Core.ViewModels
{
    public class UpdatableAppViewModel: ObservableRecipient, IUpdatable
    {
        private readonly IDispatcherService _dispatcher;
        private readonly ProgressProvidableDownloader _downloader = new ProgressProvidableDownloader();
        private readonly ITaskConsumer _taskConsumer;
        private readonly ProfileDetail _profileDetail;
        private readonly FileSHA256Computer _validator = new FileSHA256Computer();

        private UpdateState _updateState;
        private bool _needUpdate = true;
        private int _downloadProgress;

        /// <summary>
        /// Static, so all instances share this root under the system temp folder, and changing it
        /// changes every item's DownloadFullFilePath.
        /// </summary>
        public static string DownloadRootPath { get; set; } =
            Path.Combine(Path.GetTempPath(), AppParameter.BrandName, AppParameter.AssemblyName);

        public UpdatableAppViewModel(ProfileDetail profileDetail, IDispatcherService dispatcher,
            ITaskConsumer taskConsumer = null)
        {
            _dispatcher = dispatcher;
            _taskConsumer = taskConsumer;
            _profileDetail = profileDetail;

            // Downloader progress goes through DownloadProgress, so it reaches bindings via the
            // dispatcher and can trigger the UpdateEnd transition.
            _downloader.DownloadProgressChanged += progress => { DownloadProgress = progress; };

            SetupCommand();
        }

        public UpdateState StateAcquirement => State;

        public string Name => _profileDetail.Model;

        public double FileSize => _profileDetail.File_size;

        public string PackageDownloadLink => _profileDetail.Package;

        public int Priority => (int) _profileDetail.Priority;

        public string Version => _profileDetail.Version;

        public string ProductCode => _profileDetail.ProductCode;

        public string SHA256 => _profileDetail.File_hash_sha256;

        /// <summary>
        /// Example: ProductCode P1, Version 2.0 and a link ending in pkg.zip give P1_2.0.zip. The
        /// extension comes from the link, so a link without one gives a name with no extension.
        /// </summary>
        public string ZipFileName => ProductCode + "_" + Version + Path.GetExtension(PackageDownloadLink);

        public string DownloadDirectory => Path.Combine(DownloadRootPath, ProductCode, Version);

        public string DownloadFullFilePath => Path.Combine(DownloadDirectory, ZipFileName);

        public DateTime UpdateDoneTime { get; private set; }

        public bool NeedUpdate {
            get => _needUpdate;
            set => SetProperty(ref _needUpdate, value);
        }

        public UpdateState State
        {
            get => _updateState;
            // Notifies on every assignment, even when the value is unchanged, and
            // OnPropertyChanged takes the name State from the caller.
            set
            {
                _updateState = value;
                _dispatcher.Dispatch(() => OnPropertyChanged());
              
            }
        }

        public int DownloadProgress
        {
            get => _downloadProgress;
            set
            {
                // The field is written inside the dispatched action, so the getter shows a new
                // value only after the dispatcher has run it. Only the value 100 changes State.
                _dispatcher.Dispatch(() =>
                {
                    SetProperty(ref _downloadProgress, value);
                    if (_downloadProgress == 100) State = UpdateState.UpdateEnd;
                });
            }
        }

        public bool IsCanceled { get; private set; }

        public UpdateErrorCode ErrorCode { get; set; }

        public RelayCommand Update { get; private set; }

        public RelayCommand Cancel { get; private set; }

        public void Download()
        {
            _downloader.Download(PackageDownloadLink, DownloadFullFilePath);
        }

        public void Pause()
        {
            _downloader.Pause();
        }

        public void Resume(bool needUpdateState = true)
        {
            _downloader.Resume();
        }

        /// <summary>
        /// State goes from Installing to Finished and the finish time is stamped from the local
        /// clock. If the try throws, State becomes Failed and the exception propagates to the
        /// caller.
        /// </summary>
        public void Install()
        {
            State = UpdateState.Installing;
            try
            {
                State = UpdateState.Finished;
                UpdateDoneTime = DateTime.Now;
            }
            catch
            {
                State = UpdateState.Failed;
                throw;
            }
        }

        public void CancelDownload()
        {
            IsCanceled = true;
            _downloader.CancelDownload();
            // Zero progress never triggers UpdateEnd, so Failed with Cancelled is the state left
            // behind.
            DownloadProgress = 0;
            State = UpdateState.Failed;
            ErrorCode = UpdateErrorCode.Cancelled;
        }

        public void SetUpdateFailed(UpdateErrorCode errorCode)
        {
            // Reuses the cancel path, then replaces the Cancelled code with the given one, and
            // IsCanceled stays true.
            CancelDownload();
            State = UpdateState.Failed;
            ErrorCode = errorCode;
        }

        public void SetUpdateState(UpdateState updateState)
        {
            State = updateState;
        }

        /// <summary>
        /// Returns false when no hash is known or the file is missing. Otherwise the file's SHA-256
        /// text is compared with the profile hash, ignoring letter case.
        /// </summary>
        public bool Validate()
        {
            var isValid = false;
            if (!string.IsNullOrEmpty(SHA256) && File.Exists(DownloadFullFilePath))
                isValid = string.Equals(_validator.ComputeHash(DownloadFullFilePath), SHA256,
                    StringComparison.OrdinalIgnoreCase);

            return isValid;
        }

        private void SetupCommand()
        {
            Update = new RelayCommand(ExecuteUpdate);
            Cancel = new RelayCommand(CancelDownload);
        }


        private void ExecuteUpdate()
        {
            // Only these four states start an update, and Update does nothing in any other state,
            // such as DownloadBegin.
            if (State == UpdateState.Queueing || State == UpdateState.UpdatablePackage
                                              || State == UpdateState.CancellationRequest || State == UpdateState.Failed)
            {
                IsCanceled = false;
                State = UpdateState.DownloadBegin;
               // Without a task consumer the state still becomes DownloadBegin, but nothing is
               // queued.
               _taskConsumer?.Enqueue(this);
            }
        }
    }
}
