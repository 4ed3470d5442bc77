using System;
using System.Collections.Generic;
using DriverCommand.Models;

namespace DriverCommand.Core.Models.Update
{
    /// <summary>
    /// 更新的消費者
    /// </summary>
    public interface ITaskConsumer : IDisposable
    {
        /// <summary>更新成功的通知 </summary>
        event Action<IUpdatable> UpdateDone;

        /// <summary>加入一個下載任務後被呼叫的事件</summary>
        event Action<IUpdatable> DownloadAdded;

        /// <summary> 一個下載任務結束後被呼叫的事件</summary>
        event Action<IUpdatable> DownloadDone;

        /// <summary> 一個下載任務被取消後被呼叫的事件 </summary>
        event Action<IUpdatable> UpdateCanceled;

        /// <summary> 一個更新錯誤後被呼叫的事件 </summary>
        event Action<IUpdatable> UpdateError;

        /// <summary> 任務是否進行中? </summary>
        bool IsAlive { get; }

        /// <summary> 任務是否已完成? </summary>
        bool IsFinished { get; }

        /// <summary> 任務是否有下載中的工作? </summary>
        bool IsDownloading { get; }

        /// <summary>
        /// 加入需要更新的任務
        /// </summary>
        /// <param name="task">需更新的物件</param>
        void Enqueue(IUpdatable task);

        /// <summary>
        /// 加入需要更新的任務
        /// </summary>
        /// <param name="tasks">需要更新的物件的隊列</param>
        void Enqueue(Queue<IUpdatable> tasks);
    }
}
