using System;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;

namespace IxmeNix.Implementation
{
    /// <summary>
    /// Asks for the software of a task to be closed before it is updated: whoever runs the engine
    /// listens to Invoked and closes it.
    /// </summary>
    public class CloseCommandGenerator : ICloseCommandGenerator
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public event Action<UpdateTask> Invoked;

        public void Generate(UpdateTask updateTask)
        {
            _logger.Info("Generate close command for {0}", updateTask);
            Invoked?.Invoke(updateTask);
        }
    }
}
