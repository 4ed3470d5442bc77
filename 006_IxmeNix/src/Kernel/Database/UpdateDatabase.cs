/*
 * Stores update workflow state in two places. Per-profile status values go through the status
 * reader and writer, under keys taken from the parameter classes. Profile details and
 * finished-update records go into the two repositories. A profile moves from Accepted through
 * GotDetailed and TaskGenerated to Finished via WriteUserReply, MarkGotDetailed, MarkTaskGenerated
 * and MarkFinished. MarkError records a result beside that progression. Most reads map missing or
 * bad data to None, null or an empty string instead of throwing.
 */
using System;
using DalneLia.Repository;
using DalneLia.CCSystem.Validator;
using DalneLia.Collections;
using IxmeNix.DAL.Kernel.Entities;
using NLog;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using Newtonsoft.Json;
using DalneLia.Network;

namespace IxmeNix.Kernel.Database
{
    public class UpdateDatabase : IUpdateDatabase
    {
        private readonly IUpdateStatusReader _reader;
        private readonly IUpdateStatusWriter _writer;
        private readonly UpdateRepository _repo;

        private static readonly string _statusLastReplyKey = UpdateStatusParameter.StatusLastReplyKey;
        private static readonly string _statusLastVersionKey = UpdateStatusParameter.StatusLastVersionKey;
        private static readonly string _statusInstallVersionKey = UpdateStatusParameter.StatusInstallVersionKey;
        private static readonly string _updateStatusKey = UpdateStatusParameter.UpdateStatusKey;
        private static readonly string _updateLastDateKey = UpdateStatusParameter.StatusLastUpdateDate;
        private static readonly string _lastUpdateResultKey = UpdateStatusParameter.LastUpdateResultKey;
        private static readonly string _descriptionKey = UpdateTaskParameter.DescriptionKey;
        private static readonly string _idKey = ProfileRegistryKey.IdKey;

        /// <summary>
        /// Only for testing.
        /// </summary>
        internal IHotfixMaintainer HotfixMaintainerForTesting;

        public UpdateDatabase(IUpdateStatusReader updateStatusReader, IUpdateStatusWriter updateStatusWriter, UpdateRepository repo)
        {
            _reader = updateStatusReader;
            _writer = updateStatusWriter;
            _repo = repo;
        }

        public UpdateStatus ReadTaskStatus(Profile profile)
        {
            // An unreadable or unrecognised stored status maps to None instead of throwing.
            return GenericArgumentValidator<UpdateStatus>.CastToEnumWithDefault(_reader.ReadStatus(profile, _updateStatusKey),
                UpdateStatus.None, true);
        }

        /// <summary>
        /// Loads the stored detail by profile ID. It then requires a non-empty Package, a non-null
        /// Release_note and Dependances, and a positive File_size before building the task.
        /// </summary>
        public UpdateTask ReadGeneratedTask(Profile profile)
        {
            try
            {
                /* Only used to get detail of prerequisite, main downloader will get the detail from policy. */
                var detail = _repo.ProfileRepo.Read(x => x.ID == profile.ID);
                ArgumentValidator.NotNull(detail, nameof(detail));
                ArgumentValidator.NotNullOrEmpty(detail.Package, nameof(detail.Package));
                ArgumentValidator.NotNull(detail.Release_note, nameof(detail.Release_note));
                ArgumentValidator.NotNull(detail.Dependances, nameof(detail.Dependances));

                // A size of zero or below is rejected; the exception is caught below, so the
                // caller gets null.
                if (detail.File_size <= 0)
                {
                    throw new ArgumentException(nameof(detail.File_size), "File size must higher than zero.");
                }

                return new UpdateTask(detail);
            }
            catch
            {
                // Every failure, whether the record is missing or a field is invalid, collapses to
                // null, so callers cannot tell the two cases apart.
                return null;
            }
        }

        public UserReply ReadUserReply(Profile profile)
        {
            var defaultReturn = UserReply.None;

            try
            {
                // A reader exception or an unparsable stored value both yield None.
                return GenericArgumentValidator<UserReply>.CastToEnumWithDefault(_reader.ReadStatus(profile, _statusLastReplyKey), defaultReturn, false);
            }
            catch
            {
                return defaultReturn;
            }
        }

        /// <summary>
        /// The last replied version is preferred. If it is empty, the install version is used. If
        /// both are empty, "" is returned rather than null. Exceptions from the reader are not
        /// caught here.
        /// </summary>
        public string ReadLastUpdateVersion(Profile profile)
        {
            var lastUpdateVersion = _reader.ReadStatus(profile, _statusLastVersionKey);
            if (string.IsNullOrEmpty(lastUpdateVersion))
            {
                lastUpdateVersion = _reader.ReadStatus(profile, _statusInstallVersionKey);
                lastUpdateVersion = string.IsNullOrEmpty(lastUpdateVersion) ? "" : lastUpdateVersion ;
            }

            return lastUpdateVersion;
        }

        public UpdateTask ReadPrerequisiteDetail(ProfileDetail detail)
        {
            return new UpdateTask(new ProfileDetail());
        }

        /// <summary>
        /// Accept writes Accepted status, the ID and the profile record, then the last reply.
        /// AcceptQueryOnly takes a shortcut when the stored ID equals the profile's ID; otherwise
        /// it behaves like Accept. Any other reply only records the last reply and version. The
        /// method always returns true.
        /// </summary>
        public bool WriteUserReply(Profile profile, UserReply userReply)
        {
            // This must run before WriteLastQueryStatus stores the new version, because it
            // compares against the version saved previously.
            ResetErrorStatusForNewVersion(profile);
            if (userReply == UserReply.Accept || userReply == UserReply.AcceptQueryOnly)
            {
                if (userReply == UserReply.AcceptQueryOnly)
                {
                    string id;
                    try
                    {
                        id = _reader.ReadStatus(profile, _idKey);
                    }
                    catch
                    {
                        // An unreadable ID becomes "", which fails TryParse and falls through to
                        // the full accept path.
                        id = "";
                    }

                    if (int.TryParse(id, out int queryId))
                    {
                        // Example: stored ID "42" and profile.ID 42 only refresh the profile
                        // record and return early. No status is written and the last reply and
                        // version are not updated.
                        if (profile.ID == queryId)
                        {
                            ReplaceOrCreateProfile(profile);
                            return true;
                        }
                    }
                }

                WriteAcceptedStatus(profile);
            }

            // The version stored here is what ResetErrorStatusForNewVersion compares against on
            // the next reply.
            WriteLastQueryStatus(profile, userReply);
            return true;
        }

        public void WriteTaskDetail(ProfileDetail detail)
        {
            ReplaceOrCreateProfileDetail(detail);
        }

        public void WritePrerequisiteDetail(ProfileDetail detail)
        {
            ReplaceOrCreateProfileDetail(detail);
        }

        public void WriteDescription(UpdateTask task)
        {
            // The descriptions are stored as JSON text under the description key.
            var serialText = JsonConvert.SerializeObject(task.Descriptions);
            _writer.WriteStatus(task, _descriptionKey, serialText);
        }

        public void MarkGotDetailed(ProfileDetail detail)
        {
            _writer.WriteStatus(detail, _updateStatusKey, UpdateStatus.GotDetailed);
        }

        /// <summary>
        /// Each prerequisite's profile is saved as a detail record before the task is marked
        /// TaskGenerated. A null prerequisite list is treated as empty.
        /// </summary>
        public void MarkTaskGenerated(UpdateTask updateTask)
        {
            foreach (var task in updateTask.Prerequisites.OrEmptyIfNull())
            {
                WritePrerequisiteDetail(task.Profile);
            }

            _writer.WriteStatus(updateTask, _updateStatusKey, UpdateStatus.TaskGenerated);
        }

        public void MarkFinished(UpdateTask updateTask)
        {
            // Status and date are written first. Then the Updated record for the product is
            // replaced if one exists, or created otherwise. BriveriaNonStandardMsiProductSearcher
            // later reads that record.
            _writer.WriteStatus(updateTask, _updateStatusKey, UpdateStatus.Finished);
            _writer.WriteStatus(updateTask, _updateLastDateKey, DateTime.Now.ToString(SystemToolParameter.UpdateDateInStandardMsiFormat));

            var entity = new Updated()
            {
                ProductCode = updateTask.ProductCode,
                ModelName = updateTask.SoftwareName,
                LastUpdateVersion = updateTask.Version,
                LastId = updateTask.TaskID,
                LastUpdateDate = DateTime.Now,
                Status = UpdateStatus.Finished
            };

            if (_repo.UpdatedTaskRepo.Exists(entity))
            {
                _repo.UpdatedTaskRepo.Replace(entity);
            }
            else
            {
                _repo.UpdatedTaskRepo.Create(entity);
            }

            // Only hotfix profiles have their task ID recorded with the hotfix maintainer.
            if(updateTask.Profile.IsHotfix)
            {
                (HotfixMaintainerForTesting ?? RepositoryParameter.HotfixMaintainer).RecordHotfixedId(updateTask.TaskID);
            }
        }

        public void MarkError(UpdateTask updateTask, UpdateResult result)
        {
            _writer.WriteStatus(updateTask, _lastUpdateResultKey, result);
        }

        private void WriteLastQueryStatus(Profile profile, UserReply userReply)
        {
            _writer.WriteStatus(profile, _statusLastReplyKey, userReply);
            _writer.WriteStatus(profile, _statusLastVersionKey, profile.Version);
        }

        private void WriteAcceptedStatus(Profile profile)
        {
            WriteUpdateStatus(profile);
            ReplaceOrCreateProfile(profile);
        }

        private void WriteUpdateStatus(Profile profile)
        {
            _writer.WriteStatus(profile, _updateStatusKey, UpdateStatus.Accepted);
            // The stored ID is what WriteUserReply and UpdatingTaskReader use later to find the
            // profile record.
            _writer.WriteStatus(profile, _idKey, profile.ID);
        }

        /// <summary>
        /// An existing record is updated field by field, so fields not assigned here, such as
        /// Package or File_size, keep their stored values. A missing record is created from a fresh
        /// detail copy.
        /// </summary>
        private void ReplaceOrCreateProfile(Profile profile)
        {
            var detail = ProfileDetail.GetProfiileDetail(profile);
            if (_repo.ProfileRepo.Exists(detail))
            {
                var entity = _repo.ProfileRepo.Read(x => x.Equals(detail));
                entity.Category = detail.Category;
                entity.Model = detail.Model;
                entity.Version = detail.Version;
                entity.Brand = detail.Brand;
                entity.Parameters = detail.Parameters;
                entity.Advanced_param1 = detail.Advanced_param1;
                entity.Advanced_param2 = detail.Advanced_param2;
                entity.Advanced_param3 = detail.Advanced_param3;
                entity.Modify_date = detail.Modify_date;
                entity.For_groups = detail.For_groups;
                entity.Modify_date = detail.Modify_date;

                _repo.ProfileRepo.Replace(entity);
            }
            else
            {
                _repo.ProfileRepo.Create(ProfileDetail.GetProfiileDetail(detail));
            }
        }

        /// <summary>
        /// Unlike ReplaceOrCreateProfile, this replaces the whole stored record with the given
        /// detail.
        /// </summary>
        private void ReplaceOrCreateProfileDetail(ProfileDetail detail)
        {
            if (_repo.ProfileRepo.Exists(detail))
            {
                _repo.ProfileRepo.Replace(detail);
            }
            else
            {
                _repo.ProfileRepo.Create(ProfileDetail.GetProfiileDetail(detail));
            }
        }

        /// <summary>
        /// Example: stored version "1.2" and incoming version "1.3" reset the last update result to
        /// UnknownResult. An empty stored version or an equal version leaves the result as it is. A
        /// read failure counts as empty.
        /// </summary>
        private void ResetErrorStatusForNewVersion(Profile profile)
        {
            string existVersion;
            try
            {
                existVersion = ReadLastUpdateVersion(profile);
            }
            catch
            {
                existVersion = "";
            }

            if (!string.IsNullOrEmpty(existVersion) && profile.Version != existVersion)
            {
                _writer.WriteStatus(profile, _lastUpdateResultKey, UpdateResult.UnknownResult);
            }
        }
    }
}
