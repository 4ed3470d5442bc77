/*
 * Represents one driver queued for removal and reports when its removal is done. StartDelete hands
 * the instance to the shared delete task consumer, and DeleteDriver asks the connection to remove
 * the driver by publish name. Every instance listens to the consumer's DeleteDone event and reacts
 * only when the finished task has its own publish name. It then sets State to Finished and raises
 * its own DeleteDone.
 */
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Delete;
using DriverCommand.Core.Models.DeleteComponents;
using DriverCommand.Core.Models.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using NLog;
using System;
using System.Threading;

namespace DriverCommand.Core.ViewModels
{
    public class DeleteDriverViewModel : ObservableRecipient, IDeleteDriver
    {
        private readonly IDeleteTaskConsumer _deleteTaskConsumer;
        private readonly ILogger _logger;
        private readonly IConnection _connection;

        public event Action DeleteDone;

        public DeleteDriverViewModel(
            DeleteDriverInfo deleteDriverInfo, 
            IDeleteTaskConsumer deleteTaskConsumer,
            ILogger logger,
            IConnection connection)
        {
            _deleteTaskConsumer = deleteTaskConsumer;
            _logger = logger;
            _connection = connection;

            DeleteDriverInformation = deleteDriverInfo;
            RegisterDeleteTaskConsumerEvent();
        }

        /// <summary>
        /// Set only to Finished, and only by a matching completion event.
        /// </summary>
        public FixState State { get; private set; }

        public DeleteDriverInfo DeleteDriverInformation { get; set; }

        public string PublishName
        {
            get
            {
                return DeleteDriverInformation.PublishName;
            }
        }

        public string DriverName
        {
            get
            {
                return DeleteDriverInformation.DriverName;
            }
        }

        public DriverCategory Category
        {
            get
            {
                return DeleteDriverInformation.CategoryName;
            }
        }

        public MechanismCategory MechanismCategoryType
        {
            get
            {
                return DeleteDriverInformation.MechanismCategory;
            }
        }

        private void RegisterDeleteTaskConsumerEvent()
        {
            // The handler is added once here and not removed in this class, so every completion
            // event from the consumer reaches every instance.
            _deleteTaskConsumer.DeleteDone += (IDeleteDriver doneTask) =>
            {
                OnTargetUpdateDone(doneTask);
            };
        }

        private void OnTargetUpdateDone(IDeleteDriver doneTask)
        {
            // Matching is by PublishName alone, so two instances with the same publish name both
            // finish on one event.
            if (doneTask.PublishName == PublishName)
            {
                State = FixState.Finished;
                DeleteDone?.Invoke();
            }
        }

        public void StartDelete()
        {
            _deleteTaskConsumer.Enqueue(this);
        }

        public void DeleteDriver()
        {
            // Blocks the calling thread for 500 ms before the connection call and 1000 ms after
            // it, about 1.5 s per driver.
            Thread.Sleep(500);

            _connection.DeleteDriver(PublishName);

            Thread.Sleep(1000);
            _logger.Trace("Uninstall Driver, PublishName: {0}, DriverName: {1}.", PublishName, DriverName);
        }
    }
}
