/*
 * Declares a generator that is given an UpdateTask and raises Invoked with an UpdateTask.
 */
using IxmeNix.Kernel;
using IxmeNix.Kernel.Notification;
using System;

namespace IxmeNix.Interface
{
    public interface ICloseCommandGenerator
    {
        event Action<UpdateTask> Invoked;

        void Generate(UpdateTask updateTask);
    }
}
