/*
 * Declares a producer that creates update tasks, by default in ExecuteMode.AutoUpdate. It reports
 * each UpdateTask through TaskCreated and ends with ProductionFinished carrying profiles or
 * ProductionFailed carrying the exception. It also takes lists of unfinished accepted profiles and
 * unfinished profile details.
 */
using System;
using System.Collections.Generic;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;

namespace IxmeNix.Interface
{
    public interface ITaskProducer
    {
        event Action<List<Profile>> ProductionFinished;

        event Action<Exception> ProductionFailed;

        event Action<UpdateTask> TaskCreated;

        /// <summary>
        /// 根据 profile 产生升级任务队列
        /// </summary>
        /// <param name="executeMode"></param>
        void CreateTask(ExecuteMode executeMode = ExecuteMode.AutoUpdate);

        void DealWithUnfinishedAcceptedProfile(List<Profile> unfinishedAcceptedProfiles);

        void DealWithUnfinishProfileDetail(List<ProfileDetail> unfinishedProfileDetails);

        /// <summary>
        /// 禁用当前 producer.
        /// </summary>
        void Disable();
    }
}
