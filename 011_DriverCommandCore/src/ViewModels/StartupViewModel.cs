/*
 * Runs the checks made at startup. It confirms that the background service is installed, running
 * and answering a connection check, and records the result in CanServiceWorkCorrectly. It compares
 * the tutorial version stored on disk with the version built into the code. On a mismatch it
 * rewrites the stored version and sends a messenger action that asks for the tutorial dialog. It
 * also reports a product check through a fresh Infrastructure instance.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.Threading.Tasks;
using DalneLia.Infrastructure;
using DalneLia.IO;
using DalneLia.Service;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using NLog;
using ILogger = NLog.ILogger;

namespace DriverCommand.Core.ViewModels
{
    public class StartupViewModel : ObservableRecipient
    {

        #region Initialize

        /// <summary>
        /// Static field, so each new instance replaces the logger for all instances.
        /// </summary>
        private static ILogger _logger;

        private readonly IFileStream<TutorialInfo> _fileStream;

        private readonly IFileSystem _fileSystem;

        private readonly IMessenger _messenger;

        private readonly IService _service;

        private readonly IConnection _serviceConnector;

        private readonly string serviceName = "BRIVERIADriverCommandService";

        /// <summary>
        /// Tutorial version expected by this code. Any stored value different from it triggers the
        /// tutorial again.
        /// </summary>
        private static readonly int _tutorialVersion = 1;
        #endregion Initialize

        public StartupViewModel(ILogger logger, IFileSystem fileSystem, IMessenger messenger, IService service, IConnection serviceConnector, IFileStream<TutorialInfo> fileStream)
        {
            _logger = logger;

            _fileSystem = fileSystem;

            _messenger = messenger;

            _service = service;

            _serviceConnector = serviceConnector;

            _fileStream = fileStream;

            TutorialInfoFile = new TutorialInfo();
        }

        /// <summary>
        /// Set only when the service is installed and running. Otherwise it keeps its previous
        /// value, which starts as false.
        /// </summary>
        public bool CanServiceWorkCorrectly { get; private set; }

        public TutorialInfo TutorialInfoFile { get; internal set; }


        public void InitializeServiceStatus()
        {
            _logger.Debug("SetServiceChecking");

            //Service does not exist.
            if (!_service.IsServiceInstalled(serviceName))
            {
                _logger.Error("Service does not exist.");
            }
            //Service is stoped.
            else if (!_service.IsServiceRunning(serviceName))
            {
                _logger.Error("Service is not running.");
            }
            else
            {
                CanServiceWorkCorrectly = CheckServiceInteraction();
            }

            _logger.Debug("SetServiceChecking End");
        }

        private bool CheckServiceInteraction()
        {
            var isSuccess = false;

            // Blocks the caller until the connection check finishes. Running the await on the
            // thread pool keeps its continuation off the blocked calling thread. A failure in the
            // check surfaces from Wait as an AggregateException.
            Task.Run(async () =>
            {
                isSuccess = await GetDummyDataFromService();
                return isSuccess;
            }).Wait();

            return isSuccess;
        }

        async Task<bool> GetDummyDataFromService()
        {
            return await _serviceConnector.CheckConnectess();
        }

        /// <summary>
        /// Check Is app opened
        /// </summary>
        public void CheckIsAppOpened()
        {
            // A missing file counts as version 0.
            var tutorialVersion = 0;

            if (_fileSystem.File.Exists(PathParameter.PathTutorialInfoFile))
            {
                tutorialVersion = _fileStream.ReadFile(PathParameter.PathTutorialInfoFile).TutorialVersion;
            }

            // Example: with no file, 0 differs from 1, so the file is written and the dialog
            // requested. A stored 1 does nothing, and a stored 2 is rewritten to 1.
            if (_tutorialVersion != tutorialVersion)
            {
                TutorialInfoFile.TutorialVersion = _tutorialVersion;

                // Writes the version before the popup message is sent, so the next start finds a
                // matching version.
                _fileStream.WriteFile(TutorialInfoFile, PathParameter.PathTutorialInfoFile, false);

                _messenger.Send(new MessageAction(MessageActionType.PopUpTutorialDialog));
            }
        }

        /// <summary>
        /// Check is BRIVERIA Product
        /// </summary>
        /// <returns></returns>
        public bool CheckIsBRIVERIAProduct()
        {
            var infrastructure = new Infrastructure();

            return infrastructure.IsBriveriaProduct();
        }
    }
}
