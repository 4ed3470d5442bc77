/*
 * Answers status questions about update targets (drivers and Windows KB updates). It reads every
 * stored target of a type from the repository and filters it in memory by state and error code.
 * UpdateErrorCodeHelper sorts error codes into two groups: those that call for redoing an update
 * and those that cannot be solved. The cleanup methods act on Failed targets. Unsolvable ones are
 * deleted, along with a driver's downloaded file and detail response, while the others are reset
 * to Idle. Every query re-reads the repository, so results reflect the store at the moment of the
 * call.
 */
using DalneLia.Collections;
using DalneLia.Repository;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.ViewModels;
using NLog;
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;

namespace DriverCommand.Core.Models
{
    public class StatusRepositoryService : IStatusRepositoryService
    {
        /// <summary>
        /// Source of the per-type repositories; every read, update and delete in this class goes
        /// through it.
        /// </summary>
        private readonly IRepositoryParameter _repository;
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public StatusRepositoryService(IRepositoryParameter repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// True only when some driver or KB target carries a cannot-solve error code, since
        /// GetLocalUpdateErrorCodes is built from those targets; a Failed target with any other
        /// code does not count here.
        /// </summary>
        public bool HasFailedTask =>
            GetLocalUpdateErrorCodes<UpdatableDriver>().Any() ||
            GetLocalUpdateErrorCodes<UpdatableWindowsKB>().Any();

        public bool HasUnfinishedTask =>
            GetLocalUnfinishedUpdateTask<UpdatableDriver>().Any() ||
            GetLocalUnfinishedUpdateTask<UpdatableWindowsKB>().Any();

        public bool HasFatalErrorTask =>
            GetLocalErrorTargetWhichCannotSolve<UpdatableDriver>().Any() ||
            GetLocalErrorTargetWhichCannotSolve<UpdatableWindowsKB>().Any();

        /// <summary>
        /// Merges the cannot-solve codes of drivers and KB updates and removes duplicates, e.g.
        /// Exception on one driver and on one KB yields a single entry.
        /// </summary>
        public List<UpdateErrorCode> AllErrorCodes
        {
            get
            {
                var errs = new List<UpdateErrorCode>();
                errs.AddRange(GetLocalUpdateErrorCodes<UpdatableDriver>());
                errs.AddRange(GetLocalUpdateErrorCodes<UpdatableWindowsKB>());

                return errs.Distinct().ToList();
            }
        }

        public List<T> GetLocalUnfinishedUpdateTask<T>() where T : UpdatableTarget
        {
            // Idle means not yet accepted, so it is excluded together with Finished.
            return GetTargetFromRepository<T>().Where(x => x.State != UpdateState.Finished
                            && x.State != UpdateState.Idle).ToList();
        }

        /// <summary>
        /// Like GetLocalUnfinishedUpdateTask but also drops Failed, leaving only targets still in
        /// progress.
        /// </summary>
        public List<T> GetLocalUnfinishedAndNotFailedUpdateTask<T>() where T : UpdatableTarget
        {
            return GetTargetFromRepository<T>().Where(x => x.State != UpdateState.Finished && x.State != UpdateState.Failed
                                                            && x.State != UpdateState.Idle)
                                               .ToList();
        }

        /// <summary>
        /// Selects by error code alone, whatever the State of the target.
        /// </summary>
        public List<T> GetLocalErrorTargetNeedReDoUpdateTask<T>() where T : UpdatableTarget
        {
            return GetTargetsWithSpecifiedErrorCode<T>(UpdateErrorCodeHelper.GetErrorCodesWhichNeedReDoUpdate());
        }

        public List<T> GetLocalErrorTargetWhichCannotSolve<T>() where T : UpdatableTarget
        {
            return GetTargetsWithSpecifiedErrorCode<T>(UpdateErrorCodeHelper.GetErrorCodesWhichCannotSolve());
        }

        public List<T> GetLocalFailedUpdateTask<T>() where T : UpdatableTarget
        {
            return GetTargetFromRepository<T>().Where(x => x.State == UpdateState.Failed).ToList();
        }

        /// <summary>
        /// Covers only targets with cannot-solve errors, one entry per code; the list is empty when
        /// there are none.
        /// </summary>
        public List<UpdateErrorCode> GetLocalUpdateErrorCodes<T>() where T : UpdatableTarget
        {
            return GetLocalErrorTargetWhichCannotSolve<T>()
                    .Select(x => x.ErrorCode)
                    .Distinct()
                    .ToList();
        }

        public List<T> GetLocalUnacceptedUpdateTask<T>() where T : UpdatableTarget
        {
            return GetTargetFromRepository<T>().Where(x => x.State == UpdateState.Idle).ToList();
        }

        /// <summary>
        /// Touches Failed targets only: a cannot-solve code leads to deletion, any other code
        /// resets the target to Idle, the not-yet-accepted state.
        /// </summary>
        public void CleanErrorsTask<T>() where T : UpdatableTarget
        {
            var failedTask = GetTargetFromRepository<T>().Where(x => x.State == UpdateState.Failed).ToList();
            // Fetched once before the loop, not once per target.
            var errorCodesCannotSolve = UpdateErrorCodeHelper.GetErrorCodesWhichCannotSolve();
            foreach (var target in failedTask)
            {
                if (errorCodesCannotSolve.Contains(target.ErrorCode))
                {
                    DeleteFromDatabaseWhenFatalErrorHappened(target);
                }
                else
                {
                    ResetNormalErrorToIdle(target);
                }
            }
        }

        private void ResetNormalErrorToIdle<T>(T target) where T : UpdatableTarget
        {
            target.State = UpdateState.Idle;
            // An idle target carries no error code.
            target.ErrorCode = UpdateErrorCode.NoError;
            _repository.GetUpdateRepository<T>().Update(target);
        }

        /// <summary>
        /// Applies the same reset as CleanErrorsTask, but leaves Failed targets with cannot-solve
        /// codes in place instead of deleting them.
        /// </summary>
        public void CleanNormalErrorsTask<T>() where T : UpdatableTarget
        {
            var failedTask = GetTargetFromRepository<T>().Where(x => x.State == UpdateState.Failed).ToList();
            var errorCodesCannotSolve = UpdateErrorCodeHelper.GetErrorCodesWhichCannotSolve();
            foreach (var target in failedTask)
            {
                if (!errorCodesCannotSolve.Contains(target.ErrorCode))
                {
                    target.State = UpdateState.Idle;
                    target.ErrorCode = UpdateErrorCode.NoError;
                    _repository.GetUpdateRepository<T>().Update(target);
                }
            }
        }

        /// <summary>
        /// Clears IsPause on every stored target of the type, updating each one through the same
        /// repository instance with the IsPause selector.
        /// </summary>
        public void ResetPauseStatus<T>() where T : UpdatableTarget
        {
            _logger.Info("Reset pause state for T repository");
            var iRepository = _repository.GetUpdateRepository<T>();
            foreach (var target in GetTargetFromRepository<T>())
            {
                target.IsPause = false;
                iRepository.Update(target, x => x.IsPause);
            }
        }

        /// <summary>
        /// Materialises every stored target of the type into a new list; each public query calls
        /// this again, so nothing is cached between calls.
        /// </summary>
        private List<T> GetTargetFromRepository<T>() where T : UpdatableTarget
        {
            return _repository.GetUpdateRepository<T>().Read().ToList();
        }

        private List<T> GetTargetsWithSpecifiedErrorCode<T>(List<UpdateErrorCode> specifiedErrorCodes) where T : UpdatableTarget
        {
            return GetTargetFromRepository<T>().Where(x => specifiedErrorCodes.Contains(x.ErrorCode)).ToList();
        }

        /// <summary>
        /// For a driver, the downloaded file and the detail response are removed first, then the
        /// target row; other target types only lose their row.
        /// </summary>
        private void DeleteFromDatabaseWhenFatalErrorHappened<T>(T errorTask) where T : UpdatableTarget
        {
            if (errorTask is UpdatableDriver errorDriver)
            {
                DeleteDownloadedFile(errorDriver);

                DeleteDetailResponse(errorTask);
            }

            DeleteUpdatableDriver(errorTask);
        }

        private void DeleteUpdatableDriver<T>(T errorTask) where T : UpdatableTarget
        {
            // Re-reads the row by ID; if it is already gone, only a warning is logged and nothing
            // is thrown.
            var updatableItem = _repository.GetUpdateRepository<T>().Read(x => x.ID == errorTask.ID);
            if (updatableItem != null)
            {
                _repository.GetUpdateRepository<T>().Delete(updatableItem);
                _logger.Trace($"Clean fatal error task : {errorTask.Name} and errorCode is : {errorTask.ErrorCode} in Db.");
            }
            else
            {
                _logger.Warn($"UpdatableDriver ID {errorTask.ID} is already deleted.");
            }
        }

        private void DeleteDetailResponse<T>(T errorTask) where T : UpdatableTarget
        {
            // The detail response is looked up by an Id equal to the target's ID.
            var detailResponseDeleteItem = _repository.GetRepositoryForDetailResponse().Read(x => x.Id == errorTask.ID);
            if (detailResponseDeleteItem != null)
            {
                _repository.GetRepositoryForDetailResponse().Delete(detailResponseDeleteItem);
            }
            else
            {
                _logger.Warn($"DriverDetailResponse ID {errorTask.ID} is already deleted.");
            }
        }

        private void DeleteDownloadedFile(UpdatableDriver errorDriver)
        {
            // The download path comes from a view model built over the driver and repository; the
            // file is deleted only if it exists, otherwise nothing happens.
            var vm = new UpdatableDriverViewModel(errorDriver, _repository);
            var filePath = vm.DownloadFullFilePath;
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
                _logger.Trace($"File is Deleted seccessful and DownloadPath is : " + filePath);
            }
        }
    }
}
