/*
 * Models one software update as a task whose identity fields (product code, command, version,
 * package URL, dependency ids, priority) are copied from a profile record, an update request or a
 * stored Updated record. The richer constructors also read the last update date, description text
 * and last update result from a registry store and the user's reply from a database, then turn
 * each dependency id into a prerequisite task queued in Prerequisites. Setting Progress raises
 * UpdateProgressChanged with the new value. Equality compares the identity fields and treats
 * dependency ids as a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneLia.CCSystem.Extensions;
using DalneLia.Registry;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Interface;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using IxmeNix.Utility;
using Flurl;
using NLog;

namespace IxmeNix.Kernel
{
    public class UpdateTask
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private static readonly string _lastUpdateDateKey = UpdateStatusParameter.StatusLastUpdateDate;
        private static readonly string _lastUpdateResultKey = UpdateStatusParameter.LastUpdateResultKey;
        private static readonly string _descriptionKey = UpdateTaskParameter.DescriptionKey;

        /// <summary>
        /// Backing value for Progress; it is changed only through the Progress setter so that
        /// listeners are notified.
        /// </summary>
        private int _currentProgress = 0;
        /// <summary>
        /// Compared with ProductCode by IsSelfUpdate.
        /// </summary>
        private readonly string _selfProductCode = PolicyParameter.UpdaterGuid;
        private string _downloadUrl;

        /// <summary>
        /// Filled by SetupDependence or SetDependence; neither clears the queue first, so each call
        /// appends to what is already queued.
        /// </summary>
        public Queue<UpdateTask> Prerequisites { get; internal set; } = new Queue<UpdateTask>();
        public Dictionary<string, LanguageInfo> Descriptions { get; set; } = new Dictionary<string, LanguageInfo>();
        /// <summary>
        /// Stays -1 unless SetupWithProfile copies the profile's ID.
        /// </summary>
        public int TaskID { get; set; } = -1;
        /// <summary>
        /// Also used as the fallback when the stored registry value cannot be cast to UpdateResult.
        /// </summary>
        public UpdateResult LastUpdateResult { get; set; } = UpdateResult.SoftwareUpdated;

        /// <summary>
        /// Builds a task from the request alone with an empty profile; DependencesId and
        /// DownloadUrl stay null, which Equals tolerates by treating null ids as empty.
        /// </summary>
        public UpdateTask(UpdateRequest updateRequest)
        {
            Profile = new IxmeNix.Kernel.WebAPI.V2.ProfileDetail();

            Version = updateRequest.CurrentVersion;
            ProductCode = updateRequest.ProductCode;
            SoftwareName = updateRequest.SoftwareName;
        }

        public UpdateTask(ProfileDetail detail)
        {
            SetupWithProfile(detail);
        }

        public UpdateTask(ProfileDetail detail,
                          UpdateRepository repo,
                          IRegistry cacheGetter,
                          IUpdateDatabase database)
        {
            // Runs first so DependencesId is set before SetupDependence walks it.
            SetupWithProfile(detail);

            var lastUpdateDate = ProfileHelper.GetUpdateDateOrDefault(cacheGetter,
                                                                      _lastUpdateDateKey,
                                                                      detail.ProductCode);
            // The stored text must match the MSI date format exactly or ParseExact throws
            // FormatException; the null provider means current-culture rules.
            LastUpdateDate = DateTime.ParseExact(lastUpdateDate,
                                                 SystemToolParameter.UpdateDateInStandardMsiFormat,
                                                 null).ToString(SystemToolParameter.DisplayDateFormat);
            UserReplyStatus = database.ReadUserReply(detail);

            var value = IxmeNixRegistry.GetValue(cacheGetter,
                                                   _descriptionKey,
                                                   detail.ProductCode);
            Descriptions = ProfileHelper.GetDescriptionOrDefault(value);

            LastUpdateResult = GetLastUpdateResultOrDefault(detail.ProductCode,
                                                            cacheGetter);
            SetupDependence(repo);
        }

        /// <summary>
        /// Looks up the profile by the record's LastId; without a cached task, UserReplyStatus,
        /// Descriptions and LastUpdateResult keep their defaults.
        /// </summary>
        public UpdateTask(Updated updated, UpdateRepository repo, UpdateTask? cacheTask)
        {
            var detailById = repo.ProfileRepo.Read(x => x.ID == updated.LastId);

            SetupWithProfile(detailById);

            LastUpdateDate = updated.LastUpdateDate.ToString(SystemToolParameter.DisplayDateFormat);

            if (cacheTask != null)
            {
                UserReplyStatus = cacheTask.UserReplyStatus;
                // The cached task's dictionary instance is shared, not copied, so edits through
                // either task show in both.
                Descriptions = cacheTask.Descriptions;
                LastUpdateResult = cacheTask.LastUpdateResult;
            }

            SetupDependence(repo);
        }

        internal UpdateTask(string softwareName,
                          string productCode,
                          string command,
                          Url uriRequest,
                          Url urlPrerequisites,
                          string version,
                          PackagePriority packagePriority)
        {
            SoftwareName = softwareName;
            // Goes through the validating setter, so a relative or malformed URL throws
            // ArgumentException before the remaining fields are assigned.
            DownloadUrl = uriRequest;
            Version = version;
            DependencesId = new List<int>();
            Priority = packagePriority;
            ProductCode = productCode;
            Command = command;

            Profile = new ProfileDetail();
        }

        public event Action<int> UpdateProgressChanged;

        public ProfileDetail Profile { get; private set; }

        public string SoftwareName { get; set; }
        public string Version { get; set; }
        public string Command { get; set; }
        public string ProductCode { get; set; }

        public string DownloadUrl
        {
            get
            {
                return _downloadUrl;
            }
            set
            {
                // Any absolute URI passes, whatever its scheme; a relative value such as
                // "packages/a.msi" or null fails and falls through to the throw.
                if (Uri.TryCreate(value, UriKind.Absolute, out Uri result))
                {
                    _downloadUrl = value;
                    return;
                }

                var message = "Download path is not a valid HTTP path";
                _logger.Warn($"{message}: {this}");
                throw new ArgumentException(message, nameof(DownloadUrl));
            }
        }

        public List<int> DependencesId { get; private set; }
        public PackagePriority Priority { get; set; }

        // From profile
        public float FileSize => Profile.File_size.BytesToMegabytes();
        public string DescriptionUrl => Profile.DescriptionUrl;
        public string ModifyDate => Profile.Modify_date;

        /// <summary>
        /// Takes the text before the first 'T' in ModifyDate and parses it as year-month-day; an
        /// empty value or any parse failure yields DateTime.MinValue instead of an exception.
        /// </summary>
        public DateTime ReleaseDate
        {
            get
            {
                var releaseDate = DateTime.MinValue;
                try
                {
                    if (!string.IsNullOrEmpty(ModifyDate))
                    {
                        var modifyDatePart = ModifyDate.Split('T')[0];
                        releaseDate = DateTime.ParseExact(modifyDatePart, "yyyy-MM-dd", null);
                    }
                }
                catch { }

                return releaseDate;
            }
        }
        public string ReleaseNote => Profile.Release_note;
        public string Parameter => Profile.Parameters;
        public string LastUpdateDate { get; set; }
        public UserReply UserReplyStatus { get; set; }

        // Runtime Flag
        public bool IsSelfUpdate => ProductCode == (_selfProductCode);

        /// <summary>
        /// The setter raises the event on every assignment, even when the value is unchanged, and
        /// does not check any range.
        /// </summary>
        public int Progress
        {
            get
            {
                return _currentProgress;
            }
            set
            {
                _currentProgress = value;
                UpdateProgressChanged?.Invoke(_currentProgress);
            }
        }

        /// <summary>
        /// Dependency ids are compared with Except in both directions, so order and duplicates are
        /// ignored: ids [1, 2, 2] equal [2, 1], and null equals an empty list. Profile,
        /// descriptions, dates and user reply are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is UpdateTask task &&
                   SoftwareName == task.SoftwareName &&
                   Version == task.Version &&
                   Command == task.Command &&
                   ProductCode == task.ProductCode &&
                   DownloadUrl == task.DownloadUrl &&
                   !(DependencesId ?? Enumerable.Empty<int>()).Except(task.DependencesId ?? Enumerable.Empty<int>()).Any() &&
                   !(task.DependencesId ?? Enumerable.Empty<int>()).Except(DependencesId ?? Enumerable.Empty<int>()).Any() &&
                   Priority == task.Priority &&
                   TaskID == task.TaskID;
        }

        public override string ToString()
        {
            return $"[{SoftwareName}] version [{Version}]";
        }

        /// <summary>
        /// Replaces DependencesId, then resolves each id through the query. Resolution stops at the
        /// first id with no profile; in that case nothing is enqueued, false is returned and the
        /// new id list stays in place. Only when every id resolves are the tasks enqueued, in id
        /// order, built from the profile alone and so without registry data or prerequisites of
        /// their own.
        /// </summary>
        public bool SetDependence(List<int> dependencesId, IUpdateQuery updateQuery)
        {
            DependencesId = dependencesId;
            var isDependencesValid = true;
            var detailsProfile = new List<ProfileDetail>();

            if (DependencesId.Count > 0)
            {
                _logger.Info($"{SoftwareName} has {DependencesId.Count} dependences: {string.Join(", ", DependencesId)}.");
            }
            else
            {
                _logger.Info($"{SoftwareName} doese not has any dependences.");
            }

            foreach (var id in DependencesId)
            {
                var detailProfile = updateQuery.GetProfileDetail(id);
                if (detailProfile is null)
                {
                    isDependencesValid = false;

                    _logger.Warn($"Dependences {detailProfile} is valid.");
                    break;
                }

                detailsProfile.Add(detailProfile);
            }

            if (isDependencesValid)
            {
                foreach(var detail in detailsProfile)
                {
                    var detailTask = new UpdateTask(detail);
                    Prerequisites.Enqueue(detailTask);
                }
                _logger.Trace($"Dependences are valid.");
            }

            return isDependencesValid;
        }

        /// <summary>
        /// Enqueues one prerequisite per id, in list order, using the profile-only constructor, so
        /// prerequisites do not resolve their own dependencies.
        /// </summary>
        public void SetupDependence(UpdateRepository repo)
        {
            foreach (var dependanceId in DependencesId)
            {
                var detailProfile = repo.ProfileRepo.Read(x => x.ID == dependanceId);
                Prerequisites.Enqueue(new UpdateTask(detailProfile));
            }
        }

        /// <summary>
        /// DownloadUrl uses the validating setter, so a profile with an invalid package URL throws
        /// after the fields above it are already assigned. DependencesId refers to the profile's
        /// own list rather than a copy.
        /// </summary>
        private void SetupWithProfile(ProfileDetail detail)
        {
            Profile = detail;
            ProductCode = detail.ProductCode;
            Command = detail.Command;
            TaskID = detail.ID;
            SoftwareName = detail.Model;
            Version = detail.Version;
            DownloadUrl = detail.Package;
            DependencesId = detail.DependancesId;
            Priority = detail.Priority;
        }

        private UpdateResult GetLastUpdateResultOrDefault(string productCodeKey, IRegistry registry)
        {
            // The raw value is cast to UpdateResult; when the cast fails, SoftwareUpdated is
            // returned.
            var rawUpdateResult = IxmeNixRegistry.GetValue(registry, _lastUpdateResultKey, productCodeKey);
            return DalneLia.CCSystem.Validator.GenericArgumentValidator<UpdateResult>.CastToEnumWithDefault(rawUpdateResult, UpdateResult.SoftwareUpdated, true);
        }
    }
}
