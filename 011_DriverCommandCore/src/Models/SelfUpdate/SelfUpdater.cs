/*
 * Unpacks an installer zip into a folder beside it, named after the zip without its extension,
 * then asks the connection to start the self-update service. That request passes the batch file
 * path, its argument, the update lock path and the checker path. The object-taking UpdateItself
 * derives every path from SelfUpdateFileInfo. It logs and swallows any failure from building
 * paths, preparing the folder, unzipping or the service call. The string overload blocks its
 * caller until the service request completes.
 */
using DalneLia.Diagnostics;
using DalneLia.IO;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models.Utilities;
using NLog;
using System;
using System.Threading.Tasks;
using System.IO;

namespace DriverCommand.Core.Models.SelfUpdate
{
    public class SelfUpdater : ISelfUpdater
    {
        private readonly IProcess _process;
        private readonly IZipFile _zipFileMgr;
        private readonly IConnection _connection;
        private static readonly ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        public SelfUpdater(IProcess process, IZipFile zipFileMgr, IConnection connection)
        {
            _process = process;
            _zipFileMgr = zipFileMgr;
            _connection = connection;
        }
        public SelfUpdater(IConnection connection) : this(new DotNetProcess(), new DotNetZipFile(), connection)
        {
        }

        /// <summary>
        /// Steps run in order: derive paths, prepare the folder, unzip, then request the service,
        /// so the batch file never starts before extraction finishes.
        /// </summary>
        public void UpdateItself(SelfUpdateFileInfo selfUpdateFileInfo)
        { 
            try
            {
                var installerPackageTarget = selfUpdateFileInfo.GetInstallerZipFileFullPath();

                var batFile = selfUpdateFileInfo.GetSelfUpdateBatFilePath();

                var argument = selfUpdateFileInfo.GetBatFileArgument();


                // Example: a package at dir\pkg.zip gives directoryName dir, unzipFileName pkg and
                // completeUnzipPath dir\pkg.
                var directoryName = Path.GetDirectoryName(installerPackageTarget);

                var unzipFileName = Path.GetFileNameWithoutExtension(installerPackageTarget);

                var completeUnzipPath = Path.Combine(directoryName, unzipFileName);


                // An existing folder is removed with all its contents, so files from an earlier
                // extraction do not remain; a missing one is created.
                if (Directory.Exists(completeUnzipPath))
                    Directory.Delete(completeUnzipPath, true);
                else
                    Directory.CreateDirectory(completeUnzipPath);


                _zipFileMgr.UnzipToDirectory(installerPackageTarget, completeUnzipPath);

                UpdateItself(batFile, argument);
            }
            catch (Exception unknownException)
            {
                _logger.Error("[UpdateItself] Error occurred while self-updating. Exception: " + unknownException.Message);
            }

        }
        /// <summary>
        /// The call runs inside Task.Run, so its continuations do not need the blocked calling
        /// thread. Wait rethrows a failure as AggregateException, which the other overload catches
        /// and logs.
        /// </summary>
        public void UpdateItself(string batFileName, string argument)
        {
            Task.Run(async () =>
            {
                await Update(batFileName, argument);
            }).Wait();
        }

        private async Task Update(string batFilePath, string argument)
        {
            await _connection.ConnectServiceAsyncWithArgs(IxmeNix.Kernel.ServiceType.SelfUpdate, new string[]
            {
                batFilePath,
                argument,
                PathParameter.SelfUpdateLockFullPath,
                PathParameter.SelfUpdateCheckerFullPath
            });
        }
    }

}
