/*
 * Contract for querying and clearing recorded update status: aggregate flags and error codes, plus
 * generic queries that return local targets grouped by failure, acceptance or completion state.
 * Each generic member is constrained to UpdatableTarget subclasses, so one implementation serves
 * every target kind, and the type argument selects which records are read or changed.
 */
using Microsoft.VisualBasic;
using System.Collections.Generic;
using DriverCommand.Core.Kernel.Enumeration;

namespace DriverCommand.Core.Models
{
    public interface IStatusRepositoryService
    {
        List<UpdateErrorCode> AllErrorCodes { get; }
        bool HasFailedTask { get; }

        bool HasUnfinishedTask { get; }

        bool HasFatalErrorTask { get; }

        void CleanErrorsTask<T>() where T : UpdatableTarget;
        void CleanNormalErrorsTask<T>() where T : UpdatableTarget;

        List<T> GetLocalErrorTargetWhichCannotSolve<T>() where T : UpdatableTarget;

        List<T> GetLocalErrorTargetNeedReDoUpdateTask<T>() where T : UpdatableTarget;

        List<T> GetLocalFailedUpdateTask<T>() where T : UpdatableTarget;

        List<T> GetLocalUnacceptedUpdateTask<T>() where T : UpdatableTarget;

        List<T> GetLocalUnfinishedAndNotFailedUpdateTask<T>() where T : UpdatableTarget;

        List<T> GetLocalUnfinishedUpdateTask<T>() where T : UpdatableTarget;

        List<UpdateErrorCode> GetLocalUpdateErrorCodes<T>() where T : UpdatableTarget;

        void ResetPauseStatus<T>() where T : UpdatableTarget;
    } 
}
