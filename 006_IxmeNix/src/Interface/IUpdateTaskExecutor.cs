/*
 * Contract met by UpdateTaskExecutor: Update runs one UpdateTask against a download path and
 * UpdateDone reports success; it is disposable.
 */
using DalneLia.Network;
using IxmeNix.Kernel;
using System;

namespace IxmeNix.Interface
{
    public interface IUpdateTaskExecutor: IDisposable
    {
        /// <summary>
        /// 执行<see cref="UpdateTask"/>的句柄
        /// </summary>
        event Action<UpdateTask> UpdateDone;

        void Update(UpdateTask updateTask, string downloadPath);
    }
}
