/*
 * Builds UpdateTask objects from profiles and records each step in an IUpdateDatabase so a
 * profile's work is not redone. Generate(Profile) looks for a stored task first and otherwise
 * fetches, stores and marks the profile detail before building a task from it. Both Generate
 * overloads end in GetUpdatTaskWithDependence, which resolves dependencies through the update
 * query and marks the task generated when that succeeds.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.WebAPI.V2;
using Newtonsoft.Json;
using NLog;

namespace IxmeNix.Implementation
{
    public class TaskGenerator : ITaskGenerator
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        private readonly IUpdateQuery _updateQuery;
        private readonly IUpdateDatabase _taskLogger;

        public TaskGenerator(IUpdateQuery updateQuery, IUpdateDatabase taskDetailLogger)
        {
            _updateQuery = updateQuery;
            _taskLogger = taskDetailLogger;
        }

        /// <summary>
        /// A task already generated for this profile is reused and re-marked; otherwise detail is
        /// fetched only while the stored status is below TaskGenerated, else null is returned.
        /// </summary>
        public UpdateTask Generate(Profile profile)
        {
            _logger.Trace("Generate update task from profile.");

            // A stored task is returned without fetching detail again, and MarkTaskGenerated is
            // called on it once more.
            var updateTask = _taskLogger.ReadGeneratedTask(profile);
            if (updateTask == null)
            {
                UpdateStatus status = _taskLogger.ReadTaskStatus(profile);
                // Relies on UpdateStatus values being ordered, with every earlier stage
                // numerically lower than TaskGenerated.
                if (status < UpdateStatus.TaskGenerated)
                {
                    ProfileDetail parentDetail = _updateQuery.GetProfileDetail(profile);
                    // A null detail is checked before anything is written to the database.
                    ArgumentValidator.NotNull(parentDetail, "parentDetail");
                    _logger.Trace("Profile Detail: {0}", JsonConvert.SerializeObject(parentDetail));
                    // Detail is stored and marked before the task is built, so it is already
                    // recorded even if building the task fails later.
                    _taskLogger.WriteTaskDetail(parentDetail);
                    _taskLogger.MarkGotDetailed(parentDetail);
                    updateTask = GetUpdatTaskWithDependence(parentDetail);
                }
            }
            else
            {
                _taskLogger.MarkTaskGenerated(updateTask);
            }

            return updateTask;
        }

        public UpdateTask Generate(ProfileDetail profileDetail)
        {
            _logger.Trace("Generate update task from profile with detail.");
            return GetUpdatTaskWithDependence(profileDetail);
        }

        /// <summary>
        /// Marks the task generated only when SetDependence returns true; an exception is logged
        /// and the task is still returned, unmarked and possibly without its dependencies.
        /// </summary>
        private UpdateTask GetUpdatTaskWithDependence(ProfileDetail parentDetail)
        {
            UpdateTask updateTask = new UpdateTask(parentDetail);
            try
            {
                if (updateTask.SetDependence(parentDetail.DependancesId, _updateQuery))
                {
                    _taskLogger.MarkTaskGenerated(updateTask);
                }
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex);
            }

            return updateTask;
        }
    }
}
