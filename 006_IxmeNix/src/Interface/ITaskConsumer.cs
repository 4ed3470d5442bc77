using IxmeNix.Implementation;
using IxmeNix.Kernel;
using System;
using System.Collections.Generic;

namespace IxmeNix.Interface
{
    /// <summary>
    /// 消费<see cref="UpdateTask"/>
    /// </summary>
    public interface ITaskConsumer : IDisposable
    {
        /// <summary>
        /// 执行单元是否有效
        /// </summary>
        bool IsAlive { get; }

        /// <summary>
        /// 是否所有任务已经全部执行完毕
        /// </summary>
        bool IsFinished { get; }

        /// <summary>
        /// 待执行任务数目
        /// </summary>
        int TaskCount { get; }

        /// <summary>
        /// 任务是否正在执行
        /// </summary>
        bool IsExecutingTask { get; }

        /// <summary>
        /// 某个升级任务完成时调用
        /// </summary>
        event Action<UpdateTask, UpdateResult> UpdateDone;

        /// <summary>
        /// 某个更新任务出错时调用
        /// </summary>
        event Action<UpdateTask, UpdateResult> UpdateError;

        /// <summary>
        /// 一次性加入多个升级任务
        /// </summary>
        /// <param name="tasks"></param>
        void Enqueue(Queue<UpdateTask> tasks);

        /// <summary>
        /// 消费一个任务
        /// </summary>
        void ConsumeTask();
    }
}
