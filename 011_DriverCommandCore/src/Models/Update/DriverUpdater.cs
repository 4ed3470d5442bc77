/*
 * Installs a downloaded driver or firmware package by handing an executable path to an
 * out-of-process launcher service through IConnection. Regular drivers are first unzipped and
 * their batch file located. Firmware runs the downloaded file directly with silent, no-restart
 * arguments. CanInstall is a pause gate toggled by Pause and Resume.
 */
using DalneLia.IO;
using IxmeNix.Kernel;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.CustomException;
using DriverCommand.Core.Models.Utilities;
using NLog;
using System;
using System.IO;
using System.Threading;
using static System.Environment;

namespace DriverCommand.Core.Models.Update
{
    public class DriverUpdater
    {
        /// <summary>
        /// Static, so one zip helper is shared by every DriverUpdater.
        /// </summary>
        private static DotNetZipFile _zipFile = new DotNetZipFile();
        private readonly DriverCommand.Core.Models.Utilities.IConnection _connection;
        private static readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts signalled. Install does not wait on it, so callers that wait on it block between
        /// Pause and Resume.
        /// </summary>
        public ManualResetEvent CanInstall { get; private set; } = new ManualResetEvent(true);

        public DriverUpdater(DriverCommand.Core.Models.Utilities.IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Derives the expected batch path from the zip location. With InstallBatchFilePath
        /// "C:\a\drv1\install.bat" and zip "D:\dl\drv1.zip", the path is "D:\dl\drv1\install.bat".
        /// Missing files and unzip or launch failures all surface as UpdateFailException.
        /// </summary>
        public void Install(UpdatableDriver driver, string zipFilePath)
        {
            string batchFilePath;
            var driverName = Path.GetFileName(driver.InstallBatchFilePath);
            var driverZipFile = Path.GetFileName(Path.GetDirectoryName(driver.InstallBatchFilePath));
            var targetUnzipDirecotry = Path.GetDirectoryName(zipFilePath);
            targetUnzipDirecotry = Path.Combine(targetUnzipDirecotry, driverZipFile);

            if (!File.Exists(zipFilePath))
            {
                _logger.Error("Cannot find the zip file: " + zipFilePath);
                throw new UpdateFailException(UpdateErrorCode.CannotFindFileSpecified);
            }

            if (driver.Category == DriverCategory.Firmware)
            {
                batchFilePath = zipFilePath;
                // Firmware uses the zip path itself as the executable. The BIOS launcher
                // connection is started without waiting for it.
                _connection.ConnectServiceAsync(ServiceType.BIOSLauncher);
            }
            else
            {
                var directoryToHoldZip = Path.GetDirectoryName(driver.InstallBatchFilePath);
                try
                {
                    _zipFile.UnzipInnerFileWithComparePathLastLevel(zipFilePath, directoryToHoldZip);
                    batchFilePath = Path.Combine(targetUnzipDirecotry, driverName);
                }
                catch (Exception e)
                {
                    _logger.Error(e, "Cannot unzup file correctly");
                    throw new UpdateFailException(UpdateErrorCode.CannotFindFileSpecified);
                }
            }
            if (!File.Exists(batchFilePath))
            {
                _logger.Error("Cannot find the batch file to install driver: {}");
                throw new UpdateFailException(UpdateErrorCode.CannotFindFileSpecified);
            }

            try
            {
                if (driver.Category == DriverCategory.Firmware)
                {
                    // Wait() blocks until the launcher call completes, so its exception lands in
                    // the catch below.
                    _connection.ConnectServiceAsyncWithArgs(
                        ServiceType.OTAProcessLauncher, batchFilePath, "/verysilent /norestart").Wait();
                }
                else
                {
                    _connection.ConnectServiceAsyncWithArgs(
                        ServiceType.OTAProcessLauncher, batchFilePath, "").Wait();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot update driver correctly.");
                throw new UpdateFailException(UpdateErrorCode.UnableToUpdateDriver);
            }
        }

        /// <summary>
        /// Unsignals CanInstall; Resume signals it again.
        /// </summary>
        public void Pause()
        {
            CanInstall.Reset();
        }

        public void Resume()
        {
            CanInstall.Set();
        }
    }
}
