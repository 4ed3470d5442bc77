/*
 * Checks the update server for a newer package of this application, downloads it and hands it to
 * the self-update manager. QuerySelfUpdateFromServer builds an update policy from local update
 * requests and the registry update mode, then asks the server for matching profiles. From the
 * first profile it stores a download link, an UpdatableAppViewModel and a Critical, Optional or
 * NoUpdate Type. The ProfileDetail comes from a local repository when that can be opened and read,
 * and from the server otherwise. Update downloads on a background task, and the DownloadProgress
 * setter starts the self-update once progress reaches 100, so a successful query must have set the
 * link and app first.
 */
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using DalneLia.Network;
using DalneLia.Registry;
using DalneLia.UI.Interface;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Kernel.Registry;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.SelfUpdate;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Utilities;
using Flurl;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using NLog;

namespace DriverCommand.Core.ViewModels
{
    /// <summary>
    ///     The view model used to display the status of self update package.
    /// </summary>
    public class SelfUpdateViewModel : ObservableRecipient
    {
        /// <summary>
        ///     Initialize an instance of <see cref="SelfUpdateViewModel" />.
        /// </summary>
        /// <param name="dispatcher">
        ///     A <see cref="IDispatcherService" /> instance.
        /// </param>
        /// <param name="updateRequestSearcher">
        ///     A <see cref="IUpdateRequestSearcher" /> instance.
        /// </param>
        /// <param name="appServerQueryService">
        ///     A <see cref="IAppUpdateQuery" /> instance.
        /// </param>
        /// <param name="profileSelector">
        ///     A <see cref="IProfileSelector" /> instance.
        /// </param>
        /// <param name="updateMgr">
        ///     A <see cref="ISelfUpdateManager" /> instance.
        /// </param>
        /// <param name="repository">A <see cref="IRepositoryParameter" /> instance.</param>
        public SelfUpdateViewModel(IDispatcherService dispatcher, IUpdateRequestSearcher updateRequestSearcher,
            IAppUpdateQuery appServerQueryService, IProfileSelector profileSelector, ISelfUpdateManager updateMgr,
            IRepositoryParameter repository, IConnection connection)
        {
            _dispatcher = dispatcher;
            _repository = repository;
            _updateRequestSearcher = updateRequestSearcher;
            _appServerQueryService = appServerQueryService;
            _profileSelector = profileSelector;
            _updateMgr = updateMgr;
            _connection = connection;

            // Progress events go through the DownloadProgress setter, which moves the work onto
            // the dispatcher. The downloader can therefore report from the background task.
            _downloader.DownloadProgressChanged += progress => { DownloadProgress = progress; };

            QuerySelfUpdateFromServer = new RelayCommand(CheckSelfUpdateFromServer);
            Update = new RelayCommand(DoSelfUpdate);
        }

        private readonly IDispatcherService _dispatcher;

        private readonly IUpdateRequestSearcher _updateRequestSearcher;

        private readonly ProgressProvidableDownloader _downloader = new ProgressProvidableDownloader();
        private readonly ISelfUpdateManager _updateMgr;
        private readonly IAppUpdateQuery _appServerQueryService;

        /// <summary>
        /// The query asks about this application's own product identifier only.
        /// </summary>
        private readonly ImmutableList<string> _queryProducts = ImmutableList.Create(AppParameter.DriverCommandGuid);
        private readonly IProfileSelector _profileSelector;
        private readonly IRepositoryParameter _repository;
        private readonly static NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        private IConnection _connection;
        private ConnectionStatus _selfUpdateDownloadingStatus;
        private int _downloadProgress;
        private bool _isDownloading;
        private SelfUpdateType _selfUpdateType;
        private string _selfUpdateDownloadLink;
        private UpdatableAppViewModel _selfUpdateApp;
        private bool _isErrorOccurred;

        /// <summary>
        /// Gets a value indicating whether the process of checking is underway or not.
        /// </summary>
        public bool IsChecking { get; private set; }

        /// <summary>
        ///     A <see cref="SelfUpdateType" /> instance.
        /// </summary>
        public SelfUpdateType Type 
        { 
            // Type is set only by DoCheckSelfUpdateFromServer, and its setter raises no
            // PropertyChanged.
            get => _selfUpdateType;
            private set => _selfUpdateType = value;
        }

        /// <summary>
        ///     A <see cref="ConnectionStatus" /> instance.
        /// </summary>
        public ConnectionStatus SelfUpdateDownloadingStatus
        {
            get => _selfUpdateDownloadingStatus;
            set => SetProperty(ref _selfUpdateDownloadingStatus, value);
        }

        /// <summary>
        ///     A <see cref="int" /> instance.
        /// </summary>
        public int DownloadProgress
        {
            get => _downloadProgress;
            set
            {
                // The store and the check both run on the dispatcher. A progress of 99 is only
                // stored, while 100 is stored and also calls DoSelfUpdate with the _selfUpdateApp
                // from the last query.
                _dispatcher.Dispatch(() =>
                {
                    SetProperty(ref _downloadProgress, value);
                    if (_downloadProgress == 100)
                    {
                        _updateMgr.DoSelfUpdate(_selfUpdateApp);
                    }
                });
            }
        }

        public bool IsDownloading
        {
            get => _isDownloading;
            set => SetProperty(ref _isDownloading, value);
        }

        public bool IsErrorOccurred
        {
            get => _isErrorOccurred;
            set => SetProperty(ref _isErrorOccurred, value);
        }

        /// <summary>
		///     Gets a <see cref="RelayCommand" /> instance to check update.
        /// </summary>
        public RelayCommand Update { get; private set; }

        public RelayCommand QuerySelfUpdateFromServer { get; private set; }

        /// <summary>
        /// Runs the query synchronously on the caller's thread. IsChecking is set without
        /// notification. DoCheckSelfUpdateFromServer catches its own exceptions, so IsChecking is
        /// always reset to false.
        /// </summary>
        private void CheckSelfUpdateFromServer()
        {
            _logger.Info("Query self-update pacakge.");
            IsChecking = true;
            DoCheckSelfUpdateFromServer();
            _logger.Info("Query finished.");
            IsChecking = false;
        }


        /// <summary>
        /// The two flags are reset on the calling thread before the background task starts. When no
        /// link is stored from a prior query, the task returns without downloading.
        /// </summary>
        private void DoSelfUpdate()
        {
            IsDownloading = true;
            IsErrorOccurred = false;
            Task.Factory.StartNew(() =>
            {
                if (!string.IsNullOrEmpty(_selfUpdateDownloadLink))
                {
                    try
                    {
                        // Saves the package to the app's DownloadFullFilePath. On success nothing
                        // more happens here, because the next step comes from progress reaching
                        // 100.
                        _downloader.Download(new Url(_selfUpdateDownloadLink),
                            _selfUpdateApp.DownloadFullFilePath);
                    }
                    catch (System.Exception ex)
                    {
                        // The failure flags are set through the dispatcher because this code runs
                        // on a pool thread.
                        _logger.Error(
                            $"[DoSelfUpdate] Failed to download update from server. Exception: {ex.Message}");
                        _dispatcher.Dispatch(() =>
                        {
                            IsDownloading = false;
                            IsErrorOccurred = true;
                        });
                    }
                }
            });
        }

        private void DoCheckSelfUpdateFromServer()
        {
            try
            {
                // Combines the local update requests for this product, the update mode read from
                // the current user's registry, the query group and the Self query type into one
                // policy.
                var updateRequests = _updateRequestSearcher.GetUpdateRequests(_queryProducts, false);
                var updateMode = DriverCommandRegistry.GetUpdatedMode(new CurrentUserRegistry());
                var policy = new UpdatePolicy(updateRequests, updateMode, IxmeNix.Parameter.PolicyParameter.QueryGroup, QueryType.Self);

                var response = _appServerQueryService.GetPolicyResponse(policy);
                var profiles = _profileSelector.Select(QueryType.Self, response);
                // Only the first profile is used. A Priority other than Critical or Optional
                // leaves Type at its previous value.
                if (profiles.Count > 0)
                {
                    var profile = profiles[0];
                    // ensure profile exists in local data
                    var profileDetail = CheckIfDbHaveProFileDetail(profile);
                    _selfUpdateDownloadLink = profileDetail.Package;
                    _selfUpdateApp = new UpdatableAppViewModel(profileDetail, _dispatcher, null);

                    if (profileDetail.Priority == PackagePriority.Critical)
                        Type = SelfUpdateType.Critical;
                    else if (profileDetail.Priority == PackagePriority.Optional)
                        Type = SelfUpdateType.Optional;
                }
                else
                {
                    Type = SelfUpdateType.NoUpdate;
                }
            }
            catch (System.Exception e)
            {
                // Any failure reports NoUpdate. The link and app from an earlier query stay
                // stored.
                Type = SelfUpdateType.NoUpdate;
                _logger.Error(
                    $"[DoCheckSelfUpdateFromServer] Exception occured while checking self-update from server. Exception: {e.Message}");
            }
        }

        /// <summary>
        /// Get <see cref="ProfileDetail"/> by <see cref="Profile"/>.
        /// </summary>
        /// <param name="profile">
        /// An instance of <see cref="Profile"/> with <see cref="ProfileDetail"/>.
        /// </param>
        /// <returns></returns>
        private ProfileDetail CheckIfDbHaveProFileDetail(Profile profile)
        {
            // Starts with an empty ProfileDetail, and the repository stays null until it opens
            // successfully. Every branch below either replaces profileDetail or leaves the
            // repository null, which sends the lookup to the server.
            var profileDetail = new ProfileDetail();
            DalneLia.Repository.IRepository<ProfileDetail> profileDetailRepository = null;
            
            try
            {
                profileDetailRepository = _repository.GetRepositoryForProfileDetail();

                // Encryption
                MachineKeyHelper.SaveMachineKey((int)MachineKeyType.LocalDB, MachineKeyHelper.GetMachineKeyVerion());
            }
            catch (System.Security.Cryptography.CryptographicException cryptographicError)
            {
                // On a cryptographic failure, the service is asked to delete the current
                // local-database machine key, the key is deleted locally and the repository is
                // reopened. Wait blocks so that profileDetailRepository is set before the check
                // below. If a step fails, the detail is taken from the server instead.
                _logger.Warn(cryptographicError, "Cryptographic failed.");

                try
                {
                    var waitConnectServiceTask = Task.Run(async () =>
                    {
                        await _connection.ConnectServiceAsyncWithArgs(ServiceType.KeyDelete, new[] { MachineKeyHelper.GetMachineKey((int)MachineKeyType.LocalDB) });

                        // Remove the machine key and re-create it.
                        MachineKeyHelper.DeleteMachineKey((int)MachineKeyType.LocalDB, MachineKeyHelper.GetMachineKeyVerion());

                        profileDetailRepository = _repository.GetRepositoryForProfileDetail();
                    });
                    waitConnectServiceTask.Wait();
                }
                catch (System.Exception error)
                {
                    // Deal with new ProfileDetail model.
                    profileDetail = _appServerQueryService.GetProfileDetail(profile);

                    _logger.Error(string.Format("[DB] Repository for DriverCommand.Core.Models.Update.ProfileDetail's table schema is different, it need to update the structure. Errer message is : {0}", error));
                }
            }
            catch (System.Exception error)
            {
                // Deal with new ProfileDetail model.
                profileDetail = _appServerQueryService.GetProfileDetail(profile);

                _logger.Error(string.Format("[DB] Repository for DriverCommand.Core.Models.Update.ProfileDetail's table schema is different, it need to update the structure. Errer message is : {0}", error));
            }

            // With a repository, the record is read by profile ID. A read error or a missing
            // record falls back to the server, and a missing record is also inserted so the next
            // call finds it locally.
            if (profileDetailRepository != null)
            {
                // Has caching.
                try
                {
                    // Read a ProfileDetail instance from local DB.
                    profileDetail = profileDetailRepository.Read(x => x.ID == profile.ID);
                }
                catch
                {
                    // if local data is null or read db error, then get data from server.
                    profileDetail = _appServerQueryService.GetProfileDetail(profile);

                    _logger.Error("[ProFileDetail] Db can not be read, so we get resource from server.");
                }

                // if local data is not create, then create to db.
                if (profileDetail == null)
                {
                    // if local data is null or read db error, then get data from server.
                    profileDetail = _appServerQueryService.GetProfileDetail(profile);
                    // create to DB.
                    try
                    {
                        // An insert failure is only logged, and the server copy is still returned.
                        profileDetailRepository.Create(profileDetail);
                    }
                    catch (System.Exception ex)
                    {
                        _logger.Error($"[ProFileDetail] Insert into Db's error : {ex}");
                    }

                    _logger.Trace("[ProFileDetail] Resource is from Server.");
                }
            }
            else
            {
                // if local data is null or read db error, then get data from server.
                profileDetail = _appServerQueryService.GetProfileDetail(profile);

                // Without a repository, the server's ProfileDetail is used directly and is not
                // stored.
                _logger.Trace("[ProFileDetail] Resource is from Server. RepositoryForProfileDetail is null.");
            }

            return profileDetail;
        }
    }
}
