/*
 * Presents one updatable driver to the UI and drives it through download, hash check and install.
 * The package link is looked up once in the detail-response repository and cached, and the file is
 * saved under a folder built from product code and version. Progress events from the downloader
 * feed DownloadProgress, which notifies on the dispatcher and switches State to ReadyToInstall at
 * 100. Pause and Resume forward to both the updater and the downloader, and they persist IsPause
 * and State, keeping the pre-pause state in TempStateBeforePause so it can be restored.
 * ExecuteUpdate resets progress and enqueues the view model on the task consumer, while Install
 * blocks until the updater's CanInstall handle is signaled.
 */
using System;
using System.IO;
using DalneLia.Network;
using DalneLia.Security.Cryptography;
using DalneLia.UI.Interface;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.CustomException;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels.UpdateComponents;
using DriverCommand.Models;
using Flurl;
using NLog;

namespace DriverCommand.Core.ViewModels
{
    public class UpdatableDriverViewModel : UpdatableTargetViewModel, IUpdatable
    {
        private readonly ITaskConsumer _taskConsumer;
        private readonly DriverUpdater _driverUpdater;
        private readonly ILogger _logger;
        private readonly IToastManager _toastManager;
        private readonly IToastNotificationFactory _toastNotificationFactory;
        private readonly IToastTitleAndContent _toastTitleAndContent;
        private readonly IConnection _connection;

        private int _downloadProgress;

        private readonly ProgressProvidableDownloader _downloader = new ProgressProvidableDownloader();
        private readonly FileSHA256Computer _validator = new FileSHA256Computer();

        public UpdatableDriverViewModel(ITaskConsumer taskConsumer, IDispatcherService dispatcher, UpdatableDriver updatableDriver, DeviceCTA deviceCTA,
            IRepositoryParameter repository, ILogger logger, IToastManager toastManager, IToastNotificationFactory toastNotificationFactory,
            IToastTitleAndContent toastTitleAndContent, IConnection connection)
            : base(repository, dispatcher, logger, deviceCTA)
        {
            _taskConsumer = taskConsumer;
            _logger = logger;
            _toastManager = toastManager;
            _toastNotificationFactory = toastNotificationFactory;
            _toastTitleAndContent = toastTitleAndContent;
            _connection = connection; 

            _driverUpdater = new DriverUpdater(_connection);

            Driver = updatableDriver;

            ErrorCode = updatableDriver.ErrorCode;
            State = updatableDriver.State;

            // Only this constructor wires the progress event, so a view model built with the
            // two-argument constructor never updates DownloadProgress from its downloader.
            _downloader.DownloadProgressChanged += progress =>
            {
                DownloadProgress = progress;
            };
        }

        /// <summary>
        /// Only Driver is set here and the base gets a null dispatcher and logger, so
        /// _taskConsumer, _driverUpdater, _logger and the toast fields stay null; Download, Pause,
        /// Resume, Install and StartUpdating need the full constructor.
        /// </summary>
        public UpdatableDriverViewModel(UpdatableDriver updatableDriver, IRepositoryParameter repository) : base(repository, null, null, DeviceCTA.Empty)
        {
            Driver = updatableDriver;
        }

        public static string DownloadDirectoryRoot => Path.Combine(DownloadRootPath, AppParameter.DownloadDriverTempFolder);
        public override bool IsPause => _downloader.IsPause;
        public override string Name => Driver.Name;
        /// <summary>
        /// Lower category values give higher priority (a lower TaskConsumer queue): queue 0 is the
        /// Windows KBs', so category 0 gives 1 and the last category gives the last queue.
        /// </summary>
        public override int Priority => (int)Driver.Category + 1;
        public override string ProductCode => Driver.ProductCode;
        public override double FileSize => Driver.FileSize;
        public override UpdatableTarget Target => Driver;
        public UpdatableDriver Driver { get; private set; }
        public string PackageDownloadLink => GetDriverPackageDownloadPath();
        public string Version => Driver.Version;
        public string SHA256 => Driver.SHA256;
        /// <summary>
        /// Example: ProductCode "ABC", Version "1.2" and a link ending in ".zip" give
        /// "ABC_1.2.zip"; an empty link adds no extension.
        /// </summary>
        public string ZipFileName => $"{ProductCode}_{Version}{Path.GetExtension(PackageDownloadLink)}";

        /// <summary>
        /// Firmware gets an extra segment, e.g. root/Firmware/ABC/1.2, while other categories use
        /// root/ABC/1.2.
        /// </summary>
        public string DownloadDirectory
            => Driver.Category == DriverCategory.Firmware ?
                Path.Combine(DownloadDirectoryRoot, "Firmware", ProductCode, Version) :
                Path.Combine(DownloadDirectoryRoot, ProductCode, Version);
        
        public string DownloadFullFilePath => Path.Combine(DownloadDirectory, ZipFileName);
        public int DownloadProgress
        {
            get => _downloadProgress;
            set
            {
                _downloadProgress = value;

                // The field changes at once, but the notification and the move to ReadyToInstall
                // run later on the dispatcher; any value other than 100 leaves State alone.
                DispatcherService.Dispatch(() =>
                {
                    OnPropertyChanged(nameof(DownloadProgress));
                    if (_downloadProgress == 100)
                    {
                        State = UpdateState.ReadyToInstall;
                    }
                });
            }
        }
        public override double DownloadAverageSpeed => _downloader.DownloadAverageSpeed;
        public override double EstimatedDownloadTimeRemaining => _downloader.EstimatedDownloadTimeRemaining;
        public override double DownloadSizeRemaining => _downloader.DownloadSizeRemaining;
        private string TmpLink { get; set; }

        public override void CancelDownload()
        {
            _downloader.CancelDownload();
            // Zeroing goes through the setter, so it raises a change notification without touching
            // State, since 0 is not 100.
            DownloadProgress = 0;
            base.CancelDownload();
        }

        public void Download()
        {
            _logger.Info($"Ready to download {Name}");
            // Reading PackageDownloadLink can hit the repository on first use and yields "" when
            // no response exists for this driver ID.
            _downloader.Download(new Url(PackageDownloadLink), DownloadFullFilePath);
        }

        public void Pause()
        {
            _logger.Info($"Pause downloading of {Name}");
            // The updater and downloader are paused in every state, but the stored record changes
            // only for Idle or ReadyToDownload drivers that exist in the repository.
            _driverUpdater.Pause();
            _downloader.Pause();

            UpdateState currentState = Driver.State;

            if (currentState == UpdateState.Idle || currentState == UpdateState.ReadyToDownload)
            {
                var updateRepository = Repos.GetUpdateRepository<UpdatableDriver>();

                if (updateRepository.Exists(Driver))
                {
                    // IsPause is read from the downloader after its Pause call, and the old state
                    // is saved before State becomes Paused so that Resume can put it back.
                    Target.IsPause = IsPause;
                    TempStateBeforePause = Driver.State;
                    Target.State = UpdateState.Paused;

                    OnPropertyChanged(nameof(Target));

                    // Only the IsPause and State columns are written.
                    updateRepository.Update(Driver, x => x.IsPause, x => x.State);
                }
            }
        }

        public override void Resume(bool needUpdateState = true)
        {
            _logger.Trace($"Resume downloading of {Name}");

            // The stored record is restored only when the driver is marked paused, whereas the
            // updater and downloader below are resumed in every case.
            if (Driver.IsPause)
            {
                var updateRepository = new RepositoryParameter().GetRepositoryForUpdatableDriver();

                if (updateRepository.Exists(Driver))
                {
                    Driver.IsPause = false;
                    Driver.State = TempStateBeforePause;

                    OnPropertyChanged(nameof(Target));

                    if (needUpdateState)
                    {
                        updateRepository.Update(Driver, x => x.IsPause, x => x.State);
                    }
                    else
                    {
                        // With needUpdateState false, State is still restored in memory, but the
                        // stored State keeps the value written by Pause.
                        updateRepository.Update(Driver, x => x.IsPause);
                    }
                }
            }

            _driverUpdater.Resume();
            _downloader.Resume();
        }

        public void Install()
        {
            try
            {
                _logger.Trace($"Installing {Name}");

                // blocking the current thread until _driverUpdater.CanInstall is signaled.
                
                _driverUpdater.CanInstall.WaitOne();

                State = UpdateState.Installing;
                _driverUpdater.Install(Driver, DownloadFullFilePath);
                _toastManager.RemoveFromActionCenter($"{ToastGroupType.DriverDownloadCompleted}");
                _logger.Trace($"Install {Name} completely.");

                State = UpdateState.Finished;
            }
            catch (UpdateFailException)
            {
                // UpdateFailException passes through with ErrorCode and State left as they are
                // here; any other exception becomes UnknownError and Failed before being rethrown.
                throw;
            }
            catch (Exception ex)
            {
                ErrorCode = UpdateErrorCode.UnknownError;
                _logger.Error(ex, $"[Driver Do Install]: {Driver} errorCode is {ErrorCode}.");
                State = UpdateState.Failed;
                throw;
            }
        }
        
        public void SetUpdateState(UpdateState updateState)
        {
            if (updateState == UpdateState.ReadyToInstall || updateState == UpdateState.Installing)
            {
                // Setting 99 first avoids the setter's 100 branch; the field is then forced to 100
                // on the dispatcher so the bar is full without switching the state to
                // ReadyToInstall over the one passed in.
                DownloadProgress = 99;
                DispatcherService.Dispatch(() =>
                {
                    _downloadProgress = 100;
                    OnPropertyChanged(nameof(DownloadProgress));
                });
            }
            
            // State is assigned last, for every value, after the progress handling above.
            State = updateState;
        }

        // validates the downloaded package file's SHA256 values if previously downloaded
        // return false is there is no file to validate
        public bool Validate()
        {
            bool result = false;

            if (File.Exists(DownloadFullFilePath) && !string.IsNullOrWhiteSpace(SHA256))
            {
                // Both sides are trimmed and compared case-insensitively, so "AB12 " matches
                // "ab12"; a null hash gives false.
                result = string.Equals(_validator.ComputeHash(DownloadFullFilePath)?.Trim(), SHA256.Trim(), StringComparison.OrdinalIgnoreCase);
            }

            return result;
        }

        public override string ToString()
        {
            return Driver.Name;
        }

        public override int CompareTo(UpdatableTargetViewModel other)
        {
            if (other is UpdatableDriverViewModel otherDriver)
            {
                // Priority is Category + 1, so equal priorities mean equal categories, the
                // category-name comparison then yields 0, and ties fall through to Name.
                var result = Priority.CompareTo(otherDriver.Priority);
                if (result == 0)
                {
                    result = Driver.Category.ToString().CompareTo(otherDriver.Driver.Category.ToString());
                    if (result == 0)
                    {
                        return Name.CompareTo(otherDriver.Name);
                    }
                    return result;
                }
                return result;
            }

            // Comparisons with non-driver targets use the base ordering.
            return base.CompareTo(other);
        }

        protected override void StartUpdating()
        {
            base.StartUpdating();
            // The base step runs before this view model is put on the task consumer's queue.
            _taskConsumer.Enqueue(this);
        }

        protected override void ExecuteUpdate()
        {
            DownloadProgress = 0;
            // A driver already marked paused is paused again before being enqueued, so its
            // downloader and updater start out paused.
            if (Driver.IsPause)
            {
                Pause();
            }
            StartUpdating();
        }

        private string GetDriverPackageDownloadPath()
        {
            string result;

            // A link is cached in TmpLink only after a successful lookup; a missing response
            // returns "" uncached, so every later read queries again and logs the error again.
            if (string.IsNullOrEmpty(TmpLink))
            {
                var response = Repos.GetRepositoryForDetailResponse().Read(x => x.Id == Driver.ID);
                if (response != null)
                {
                    result = response.Link;
                    TmpLink = result;
                }
                else
                {
                    result = "";
                    _logger.Error($"No compatible response with ID: {Driver.ID}");
                }
            }
            else
            {
                result = TmpLink;
            }

            return result;
        }
    }
}
