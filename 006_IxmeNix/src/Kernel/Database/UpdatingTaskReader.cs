/*
 * Rebuilds an in-memory view of pending update work from the registry and the repositories.
 * ReadUpdatingTask must be called first. It clears the buckets, walks the product-code subkeys,
 * reads each one's status and ID, loads the matching object and files it under that status. The
 * getters then return typed lists: Accepted profiles, GotDetailed details, and TaskGenerated or
 * Finished tasks. Products that cannot be loaded are logged and skipped. For task states, the
 * registry subkey is deleted when the profile record is missing, and both the subkey and the
 * record are deleted when the task cannot be built.
 */
using DalneLia.CCSystem.Validator;
using DalneLia.Collections;
using DalneLia.Registry;
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace IxmeNix.Kernel.Database
{
    public class UpdatingTaskReader : IUpdatingTaskReader
    {
        private readonly IRegistry _registry;
        private readonly ILogger _logger;
        private readonly UpdateRepository _repo;
        /// <summary>
        /// The buckets are keyed by status. Each value is a List&lt;object&gt; holding Profile,
        /// ProfileDetail or UpdateTask objects, depending on the key.
        /// </summary>
        private readonly Dictionary<UpdateStatus, IList<object>> _tasks = new Dictionary<UpdateStatus, IList<object>>();

        private static readonly string _updateStatusKey = UpdateStatusParameter.UpdateStatusKey;
        private static readonly string _lastUpdateDateKey = UpdateStatusParameter.StatusLastUpdateDate;
        private static readonly string _lastUpdateResultKey = UpdateStatusParameter.LastUpdateResultKey;
        private static readonly string _idKey = ProfileRegistryKey.IdKey;
        private static readonly string _descriptionKey = UpdateTaskParameter.DescriptionKey;

        public UpdatingTaskReader(IRegistry registry, IUpdateDatabase _database, UpdateRepository repo, ILogger logger)
        {
            _registry = registry;
            _logger = logger;
            _repo = repo;
            this.Database = _database;
        }

        /// <summary>
        /// This database is handed to each UpdateTask built in ConstrcutUpdateTask.
        /// </summary>
        public IUpdateDatabase Database { get; set; }

        public void ReadUpdatingTask()
        {
            // Clearing first makes each scan reflect only the current registry. Getters called
            // before any scan return empty lists.
            _tasks.Clear();
            foreach (var productCode in IxmeNixRegistry.GetSubKeyNames(_registry))
            {
                if (!string.IsNullOrEmpty(productCode) && Regex.IsMatch(productCode, PolicyParameter.ProductCodeRegex))
                {
                    try
                    {
                        var updateStatus = IxmeNixRegistry.GetValue(_registry, _updateStatusKey, productCode);
                        if (string.IsNullOrEmpty(updateStatus))
                        {
                            _logger.Trace("The status of {0} is null or empty.", productCode);
                            // A subkey without a status is not tracked at all and no object is
                            // loaded for it.
                            continue;
                        }

                        AddTaskIntoListAccordingToStatus(productCode, updateStatus);
                    }
                    catch (Exception ex)
                    {
                        // One failing product is logged and the scan goes on with the rest.
                        _logger.Warn(ex, "Fail to deal with task of " + productCode + ".");
                    }
                }
            }
        }

        public List<Profile> GetProfileTask()
        {
            var status = UpdateStatus.Accepted;
            var retList = new List<Profile>();
            if (_tasks.ContainsKey(status))
            {
                // The as-cast holds because AddTaskIntoListAccordingToStatus always stores a
                // List<object>.
                retList = (_tasks[status] as List<object>).CastObjectCollectionToSpecifiedTypeList<Profile>();
            }

            return retList;
        }

        public List<ProfileDetail> GetProfileDetailTask()
        {
            var status = UpdateStatus.GotDetailed;
            var retList = new List<ProfileDetail>();
            if (_tasks.ContainsKey(status))
            {
                retList = (_tasks[status] as List<object>).CastObjectCollectionToSpecifiedTypeList<ProfileDetail>();
            }

            return retList;
        }

        public List<UpdateTask> GetGeneratedUpdateTask()
        {
            return ToUpdateList(UpdateStatus.TaskGenerated);
        }

        public List<UpdateTask> GetFinishedUpdateTask()
        {
            var updateTasks = new List<UpdateTask>();
            var finishedTasks = ToUpdateList(UpdateStatus.Finished);
            // Each Updated record yields one task, even without a Finished registry entry.
            // Example: records A and B with only A finished in the registry give two tasks, and
            // B's is built with a null generated task.
            foreach (var updated in _repo.UpdatedTaskRepo.Read().OrEmptyIfNull())
            {
                var genTask = finishedTasks.FirstOrDefault(x => x.ProductCode == updated.ProductCode);
                var task = new UpdateTask(updated, _repo, genTask);

                updateTasks.Add(task);
            }

            return updateTasks;
        }

        private void AddTaskIntoListAccordingToStatus(string productCode, string status)
        {
            var convStatus = GenericArgumentValidator<UpdateStatus>.CastToEnum(status, "", true);

            // The bucket is created before the product is read, so an empty bucket can remain when
            // the read fails.
            if (!_tasks.ContainsKey(convStatus))
            {
                _tasks[convStatus] = new List<object>();
            }

            var uninstalledApp = ReadSpecifiedProduct(convStatus, productCode);
            if (uninstalledApp != null)
            {
                _tasks[convStatus].Add(uninstalledApp);
            }
            else
            {
                // A null arises from a missing record, a task that failed to build, or a status
                // outside the four handled cases. The resulting exception is caught and logged by
                // ReadUpdatingTask.
                throw new ArgumentException("task", "Cannot read a valid product information for " + productCode);
            }
        }

        private object ReadSpecifiedProduct(UpdateStatus status, string productCodeKey)
        {
            var idString = IxmeNixRegistry.GetValue(_registry, _idKey, productCodeKey);
            // The ID value must be present and must parse as an integer before any lookup happens.
            ArgumentValidator.NotNullOrEmpty(idString,
                $"ID error. {productCodeKey} has a ID which is empty or null.");

            var id = ArgumentValidator.CastToInt32(idString,
                $"ID error. {productCodeKey} has a ID which is not an integer.");

            object target = null;
            switch (status)
            {
                // Accepted and GotDetailed both load the same ProfileDetail record; they differ
                // only in which getter returns them.
                case UpdateStatus.Accepted:
                    target = ReadAcceptedProfiles(id);
                    _logger.Info("Found a unfinished accepted profile: " + productCodeKey + ".");
                    break;
                case UpdateStatus.GotDetailed:
                    target = ReadProfileDetail(id);
                    _logger.Info("Found a unfinished profile detail: " + productCodeKey + ".");
                    break;
                case UpdateStatus.TaskGenerated:
                    target = ReadUpdateTask(productCodeKey, id);
                    break;
                case UpdateStatus.Finished:
                    _logger.Trace(productCodeKey + " had been finished.");
                    target = ReadUpdateTask(productCodeKey, id);
                    break;
                default:
                    break;
            }

            
            return target;
        }

        private object ReadAcceptedProfiles(int id)
        {
            return ConstructProfile(id);
        }

        /// <summary>
        /// The ProfileDetail from the repository is returned as a Profile, which is how Accepted
        /// entries are cast in GetProfileTask.
        /// </summary>
        private Profile ConstructProfile(int id)
        {
            return ConstructProfileDetail(id);
        }

        private object ReadProfileDetail(int id)
        {
            return ConstructProfileDetail(id);
        }

        private ProfileDetail ConstructProfileDetail(int id)
        {
            return _repo.ProfileRepo.Read(x => x.ID == id);
        }

        /// <summary>
        /// Returns null in two cases, and each cleans up. A missing record deletes the registry
        /// subkey. A record whose task cannot be built deletes both the subkey and the record.
        /// Either way the product disappears on the next scan.
        /// </summary>
        private object ReadUpdateTask(string productCodeKey, int id)
        {
            var genratedDetail = ConstructProfileDetail(id);
            UpdateTask retTask = null;

            if (genratedDetail != null)
            {
                retTask = ConstrcutUpdateTask(genratedDetail);
                if (retTask != null)
                {
                    _logger.Info($"Found a registered request: {productCodeKey} with ID {id}");
                }
                else
                {
                    IxmeNixRegistry.DeleteSubKey(_registry, productCodeKey);
                    _repo.ProfileRepo.Delete(genratedDetail);
                }
            }
            else
            {
                IxmeNixRegistry.DeleteSubKey(_registry, productCodeKey);
            }

            return retTask;
        }
 
        private UpdateTask ConstrcutUpdateTask(ProfileDetail genratedDetail)
        {
            UpdateTask task = null;

            try
            {
                // Any exception from the UpdateTask constructor is swallowed and turned into null,
                // which triggers the cleanup in ReadUpdateTask.
                task = new UpdateTask(genratedDetail, _repo, _registry, this.Database);
            }
            catch (Exception)
            {
            }

            return task;
        }

        private List<UpdateTask> ToUpdateList(UpdateStatus status)
        {
            var lst = new List<UpdateTask>();
            if (_tasks.ContainsKey(status))
            {
                lst = (_tasks[status] as List<object>).CastObjectCollectionToSpecifiedTypeList<UpdateTask>();
            }

            return lst;
        }
    }
}
