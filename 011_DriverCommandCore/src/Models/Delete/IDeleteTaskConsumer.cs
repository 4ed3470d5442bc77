using System;
using System.Collections.Generic;
using DriverCommand.Core.Models.DeleteComponents;

namespace DriverCommand.Core.Models.Delete
{
    /// <summary>
    /// 刪除驅動的消費者
    /// </summary>
    public interface IDeleteTaskConsumer : IDisposable
    {
        /// <summary>刪除完成後的觸發事件 </summary>
        event Action<IDeleteDriver> DeleteDone;

        /// <summary>
        /// 加入刪除驅動的任務
        /// </summary>
        /// <param name="task">刪除驅動的物件</param>
        /// <remarks>
        /// 會依 DeleteQueue enqueue 該 task 物件
        /// </remarks>
        void Enqueue(IDeleteDriver task);

        /// <summary>
        /// 加入需要刪除的驅動任務
        /// </summary>
        /// <remarks>
        /// 會依 DeleteQueue enqueue 該 queue 內的所有元素
        /// </remarks>
        void Enqueue(Queue<IDeleteDriver> tasks);
    }
}
