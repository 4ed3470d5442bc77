/*
 * Builds the update history shown to the user from the history repository. Records are read in
 * descending order of their UpdatedTime text, and stored entries older than one year are deleted.
 * The records are then grouped by the first ten characters of that time, keeping one record per ID
 * in each group and sorting each group. LatestUpdatedDate receives the full normalized time of the
 * first record. InitializeHistoryList wraps the whole build and turns any exception into
 * IsValidDatabase being false instead of propagating it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System;
using DriverCommand.Core.Models;
using NLog;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.History;
using DalneLia.UI.Interface;
using DalneLia.FileSystem;
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.ViewModels
{
    public class UpdatableHistoryViewModel: ObservableRecipient
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Null until InitializeHistoryList succeeds, and it keeps its previous value if the build
        /// throws. Neither this nor IsValidDatabase raises change notifications.
        /// </summary>
        public UpdateHistoryList HistoryList { get; set; }

        public bool IsValidDatabase { get; set; }

        private string _latestUpdatedDate;
        private readonly IDispatcherService _dispatcher;
        private readonly IRepositoryParameter _repository;

        public string LatestUpdatedDate
        {
            get => _latestUpdatedDate;
            set
            {
                _dispatcher.Dispatch(() => { SetProperty(ref _latestUpdatedDate, value); });
            }
        }

        /// <summary>
        /// A dateLength of 0 keeps the whole trimmed text, and any other length keeps that many
        /// leading characters. Dashes become slashes, so yyyy-MM-dd HH:mm:ss with length 10 gives
        /// yyyy/MM/dd. Text shorter than dateLength makes Substring throw, which
        /// InitializeHistoryList reports as an invalid database.
        /// </summary>
        private string OrganizedDate(string date, int dateLength = 0)
        {
            string organizedDate = "";
            if (dateLength == 0)
            {
                organizedDate = date.Trim().Replace('-', '/');
            }
            else
            {
                organizedDate = date.Trim().Substring(0, dateLength).Replace('-', '/');
            }
            return organizedDate;
        }



        public UpdatableHistoryViewModel(ILogger logger, IDispatcherService dispatcher, IRepositoryParameter repository) 
        {
            _logger = logger;
            _dispatcher = dispatcher;
            _repository = repository;
        }

        public void InitializeHistoryList()
        {
            _logger.Info("InitializeHistoryList");
            try
            {
                HistoryList = GetUpdateHistoryList();
                HistoryList.UpdateHistories.ToList();
                IsValidDatabase = true;
            }
            catch (Exception ex)
            {
                _logger.Warn($"Database is invalid, reason: {ex.ToString()}");
                IsValidDatabase = false;
            }
        }

        private UpdateHistoryList GetUpdateHistoryList()
        {
            var updatedTargetsByOrderOfUpdatedTime = new List<UpdatableTarget>();
            AddTargetFromRepository(updatedTargetsByOrderOfUpdatedTime);
            UpdateHistoryList updateHistoryList = new UpdateHistoryList();
            var updatedTargetsOnSpecifiedTimes = new List<UpdatedTargetsOnSpecifiedTime>();
            // An empty repository skips pruning and grouping, so UpdateHistories is an empty list
            // and LatestUpdatedDate keeps its old value.
            if (updatedTargetsByOrderOfUpdatedTime.Any())
            {
                // Only stored rows are deleted. This list is not modified, and the grouping below
                // runs over it as read.
                DeleteDataBeforeOneYearAgo(updatedTargetsByOrderOfUpdatedTime);
                var distinctUpdateDates = updatedTargetsByOrderOfUpdatedTime.Select(x => OrganizedDate(x.UpdatedTime, 10)).Distinct().ToList();
                // The list is in descending order, so First gives the first record's full time
                // with dashes turned into slashes.
                LatestUpdatedDate = updatedTargetsByOrderOfUpdatedTime
                    .Select(x => OrganizedDate(x.UpdatedTime, 0)).Distinct().First();
                if (distinctUpdateDates.Any())
                {
                    foreach (var date in distinctUpdateDates)
                    {
                        // Each group rescans the full list, so the work grows with the number of
                        // groups times the number of records.
                        var unmergedUpdatedTargets = updatedTargetsByOrderOfUpdatedTime.Where(x => OrganizedDate(x.UpdatedTime, 10) == date ).ToList();
                        var updatedTargets = new List<UpdatableTarget>();
                        foreach (var target in unmergedUpdatedTargets)
                        {
                            // Within a group the first record per ID is kept, which in this order
                            // is the one with the greatest UpdatedTime text.
                            var isExits = updatedTargets.Exists(x => x.ID == target.ID);
                            if (!isExits) updatedTargets.Add(target);
                        }
                        if (updatedTargets.Any())
                        {
                            // The order inside a group comes from the comparison that
                            // UpdatableTarget defines.
                            updatedTargets.Sort();
                            updatedTargetsOnSpecifiedTimes.Add(
                                new UpdatedTargetsOnSpecifiedTime()
                                {
                                    UpdatedTargets = updatedTargets,
                                    UpdateTime = date
                                }
                                );
                        }
                    }
                }
                
            }
            else
            {
                _logger.Warn("Updated history is Empty.");
            }
            updateHistoryList.UpdateHistories = updatedTargetsOnSpecifiedTimes;
            return updateHistoryList;
        }

        private void AddTargetFromRepository(List<UpdatableTarget> finishedTargetsByOderOfUpdateTime)
        {
            var queryable = _repository.GetRepositoryForUpdatableHistory().Read();
            if (queryable.Any())
            {
                // Ordering is on the UpdatedTime string, so it matches time order only when the
                // stored format sorts chronologically as text.
                var updatableHistories = queryable.OrderByDescending(x => x.UpdatedTime);
                finishedTargetsByOderOfUpdateTime.AddRange(updatableHistories);
            }
        }

        private void DeleteDataBeforeOneYearAgo(List<UpdatableTarget> targets)
        {
            // The cutoff is one year before the local current time. UpdatedTime is parsed by
            // Convert.ToDateTime with the current culture, and text it cannot parse throws.
            var limitedTime = DateTime.Now.AddYears(-1);
            // The Exists pre-check avoids touching the repositories when no record is old enough.
            bool isNeedRemoveData = targets.Exists(x => Convert.ToDateTime(x.UpdatedTime) < limitedTime);
            if (isNeedRemoveData)
            {
                foreach (var target in targets)
                {
                    if (Convert.ToDateTime(target.UpdatedTime) < limitedTime)
                    {
                        // Each history record is removed from its type-specific table (the row with
                        // the same keys), when present, and then from the history table itself.
                        if (target.Type == Models.UpdateComponents.UpdateComponentType.WindowsKB)
                        { 
                            // WindowsKB records are matched in the UpdatableWindowsKB table on
                            // AcceptedTime and ID, and a missing row is simply skipped.
                            var kb = _repository.GetUpdateRepository<UpdatableWindowsKB>().Read(x => x.AcceptedTime == target.AcceptedTime && x.ID == target.ID);
                            if (kb != null)
                            {
                                _repository.GetUpdateRepository<UpdatableWindowsKB>().Delete(kb);
                            }
                        }
                        else
                        {
                            // Every type other than WindowsKB is looked up as a driver record.
                            var driver = _repository.GetUpdateRepository<UpdatableDriver>().Read(x => x.AcceptedTime == target.AcceptedTime && x.ID == target.ID);
                            if (driver != null)
                            {
                                _repository.GetUpdateRepository<UpdatableDriver>().Delete(driver);
                            }
                        }
                        // The history row is deleted whether or not a type-specific row was found.
                        _repository.GetRepositoryForUpdatableHistory().Delete(target as UpdatableHistory);
                    }
                }
            }
        }

    }
}
