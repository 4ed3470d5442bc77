/*
 * Runs one update task in three steps: it takes an executor from the factory, optionally generates
 * a close command, then lets the executor update from the download path. Network and disk failures
 * are rewrapped as UpdateException carrying an UpdateResult category, so callers can report why an
 * update failed. The executor and close-command generator are instance fields reset on each call,
 * so concurrent calls on one instance would overwrite each other's state.
 */
using System;
using System.IO;
using System.Net;
using DalneLia.CCSystem.Validator;
using DalneLia.ExceptionHelper;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using NLog;
using TaskConsumerParameter = IxmeNix.Parameter.TaskConsumerParameter;

namespace IxmeNix.Kernel
{
    public class UpdateTaskContext : IUpdateTaskContext
    {
        private readonly ILogger _logger;
        private readonly IUpdateExecutorFactory _executorFactory;

        private IUpdateTaskExecutor? _updateTaskExecutor;
        private ICloseCommandGenerator? _closeCommandGenerator;

        // Ease of testing. Should not be use in product
        internal ICloseCommandGenerator? PreprocessCloserForTest;

        public UpdateTaskContext(ILogger logger, IUpdateExecutorFactory executorFactory)
        {
            _logger = logger;
            _executorFactory = executorFactory;
        }

        /// <summary>
        /// The order matters: the executor must exist before Updating, and the close command is
        /// generated before the package is applied.
        /// </summary>
        public void ExecuteUpdating(UpdateTask task, string downloadPath)
        {
            ArgumentValidator.NotNull(task, nameof(task), "");
            ArgumentValidator.NotNullOrEmpty(downloadPath, nameof(downloadPath), "");
        
            InitializeTaskExecutor(task);
            Preprocessing(task);
            Updating(task, downloadPath);
        }

        private void InitializeTaskExecutor(UpdateTask task)
        {
            _updateTaskExecutor = _executorFactory.GeneateUpateExecutor(task);
            _closeCommandGenerator = null;
            
            // A close command is generated only when the task is neither a self-update nor marked
            // as a hotfix; otherwise Preprocessing does nothing.
            if (!task.IsSelfUpdate
                 && task.Profile.IsHotfix == false)
            {
                // The executor and generator are fields. The generator is cleared above, so a
                // later self-update or hotfix on the same instance does not reuse the previous
                // generator.
                _closeCommandGenerator = PreprocessCloserForTest ?? 
                                                    TaskConsumerParameter.CloseCommandGenerator;
            }

            // Checking the factory's result here is what lets Updating dereference the executor
            // with the null-forgiving operator.
            ArgumentValidator.NotNull(_updateTaskExecutor, nameof(_updateTaskExecutor), "");
        }

        private void Preprocessing(UpdateTask task)
        {
            try
            {
                // Any exception from the generator becomes an UpdateException with UpdateFailed,
                // and the update step is skipped.
                _closeCommandGenerator?.Generate(task);
            }
            catch(Exception ex)
            {
                throw new UpdateException("Close command can not generated correctly.", ex, UpdateResult.UpdateFailed);
            }
        }

        /// <summary>
        /// Maps WebException statuses: NameResolutionFailure or ConnectFailure becomes NoNetwork,
        /// ProtocolError becomes HttpError, Timeout becomes WebOperationTimeout, and any other
        /// status becomes WebOtherProblem; the message carries the status name, for example "Web
        /// exception: Timeout". An IOException becomes NoSpace when the disk is full, otherwise
        /// UpdateFailed. Other exception types propagate unwrapped.
        /// </summary>
        private void Updating(UpdateTask task, string downloadPath)
        {
            try
            {
                _updateTaskExecutor!.Update(task, downloadPath);

                _logger.Trace($"Update {task} done");
            }
            catch (WebException wex)
            {
                _logger.Error(wex, "Web related error happend while updating.");

                var errorMessage = "Web exception: " + wex.Status.ToString();
                var wexStatus = wex.Status;
                if (wexStatus == WebExceptionStatus.NameResolutionFailure || wexStatus == WebExceptionStatus.ConnectFailure)
                {
                    throw new UpdateException(errorMessage, wex, UpdateResult.NoNetwork);
                }
                if (wexStatus == WebExceptionStatus.ProtocolError)
                {
                    throw new UpdateException(errorMessage, wex, UpdateResult.HttpError);
                }
                if(wexStatus == WebExceptionStatus.Timeout)
                {
                    throw new UpdateException(errorMessage, wex, UpdateResult.WebOperationTimeout);
                }

                throw new UpdateException(errorMessage, wex, UpdateResult.WebOtherProblem);
            }
            catch(IOException ioex)
            {
                _logger.Error(ioex, "IO related error happend while updating.");
                if (IOExceptionHelper.IsHardDiskFull(ioex))
                {
                    throw new UpdateException("Can not download file because of insufficient space of hard dsik.", ioex, UpdateResult.NoSpace);
                }

                throw new UpdateException("Update failed because of IOException.", ioex, UpdateResult.UpdateFailed);
            }
        }
    }
}
