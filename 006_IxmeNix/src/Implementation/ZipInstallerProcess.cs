/*
 * Installs a packaged update by running two batch scripts through the IUpdater. The required
 * second argument, passed as unzipper, turns the package into a folder. From that folder
 * uninstall.bat runs first with the uninstall arguments, then install.bat with the install
 * arguments. Progress is reported as 50 after uninstalling and 100 after installing, and a failure
 * in either step is wrapped in an UpdateException carrying UpdateResult.Error.
 */
using DalneLia.CCSystem.Validator;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;
using System;
using System.IO;

namespace IxmeNix.Implementation
{
    public class ZipInstallerProcess : IFileProcess
    {
        #region Private Fields

        /// <summary>
        /// Script names looked up inside the folder returned by the unzipper.
        /// </summary>
        private static readonly string _installerFileName = "install.bat";
        private static readonly string _uninstallerFileName = "uninstall.bat";
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly IUpdater _updater;
        private readonly string _installArgs;
        private readonly string _uninstallArgs;

        #endregion Private Fields

        #region public constructor

        public ZipInstallerProcess(IUpdater updater, string installArgs = "", string uninstallArgs = "")
        {
            _updater = updater;
            _installArgs = installArgs;
            _uninstallArgs = uninstallArgs;
        }

        /// <summary>
        /// Uses an ExecutableUpdater with empty install and uninstall arguments.
        /// </summary>
        public ZipInstallerProcess() : this(new ExecutableUpdater())
        {
        }

        #endregion public constructor

        #region Public Events

        public event Action<int> ProgressChanged;

        #endregion Public Events

        #region Public Methods

        public string ProcessFile(string zipFilePath, IFileProcess unzipper = null)
        {
            ArgumentValidator.NotNullOrEmpty(zipFilePath, nameof(zipFilePath));
            // Although the signature allows null, a null unzipper is rejected here, so this class
            // always needs a preprocess step.
            ArgumentValidator.NotNull(unzipper, nameof(unzipper), "Must pass a unzipper.");

            var updateBatFileRootPath = unzipper.ProcessFile(zipFilePath);
            // Uninstall.bat runs to completion before install.bat; a failed uninstall throws
            // before install is tried.
            Uninstall(updateBatFileRootPath);
            Install(updateBatFileRootPath);

            return updateBatFileRootPath;
        }

        #endregion Public Methods

        private void Uninstall(string updateBatFileRootPath)
        {
            try
            {
                var uninstallerFilePath = Path.Combine(updateBatFileRootPath, _uninstallerFileName);
                _logger.Trace("Uninstall by {0} with argument [{1}]", uninstallerFilePath, _uninstallArgs);
                _updater.Uninstall(uninstallerFilePath, _uninstallArgs);
                UpdateCurrentProgress(50);
                _logger.Trace("Uninstall is finished");
            }
            catch (Exception ex)
            {
                // The catch also wraps exceptions thrown by ProgressChanged handlers, reporting
                // them as an uninstall failure.
                throw new UpdateException("Fail to uninstall", ex, UpdateResult.Error);
            }
        }

        private void Install(string updateBatFileRootPath)
        {
            try
            {
                var installerFilePath = Path.Combine(updateBatFileRootPath, _installerFileName);
                _logger.Trace("Install by {0} with argument [{1}]", installerFilePath, _installArgs);
                _updater.Install(installerFilePath, _installArgs);
                _logger.Trace("Install is finished");

                UpdateCurrentProgress(100);
            }
            catch (Exception ex)
            {
                throw new UpdateException("Fail to install", ex, UpdateResult.Error);
            }
        }

        private void UpdateCurrentProgress(int progress)
        {
            ProgressChanged?.Invoke(progress);
        }
    }
}
