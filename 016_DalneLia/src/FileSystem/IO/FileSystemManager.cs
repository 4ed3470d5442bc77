/*
 * Reports free space for a drive and decides whether a file of a given byte count fits on the
 * drive that holds a target path. HasEnoughDriveSpace takes the path's root, asks GetDriveSize for
 * free bytes and keeps a 1 MB reserve. GetDriveSize also writes drive statistics to the injected
 * logger at Debug level.
 */
using System;
using System.IO;
using DalneLia.CCSystem.Extensions;
using NLog;

namespace DalneLia.FileSystem.IO
{
    public class FileSystemManager : IFileSystemManager
    {
        private readonly ILogger _logger;

        public FileSystemManager(ILogger log)
        {
            // The logger is stored as given and is used only by GetDriveSize.
            _logger = log;
        }

        /// <summary>
        /// Despite its name, this returns the available free bytes rather than the total size, or 0
        /// when the drive is not ready.
        /// </summary>
        public double GetDriveSize(string targetDrive)
        {
            double availableFreeBytes = 0;
            var targetDriveInfo = new DriveInfo(targetDrive);
            if (targetDriveInfo.IsReady)
            {
                // Get percentage free:
                var percentageFreeSpaceOnDrive = ((float)targetDriveInfo.AvailableFreeSpace / targetDriveInfo.TotalSize) * 100;

                // Get free space in Gigabytes:
                var availableGbFreeSpace = targetDriveInfo.AvailableFreeSpace.BytesToGigabytes();
                var totalGbSize = targetDriveInfo.TotalSize.BytesToGigabytes();

                _logger.Debug("Drive: {0} ({1}, {2})", targetDriveInfo.Name, targetDriveInfo.DriveFormat, targetDriveInfo.DriveType);
                _logger.Debug("\tFree space:  {0:0.00} GB", availableGbFreeSpace);
                _logger.Debug("\tTotal space: {0:0.00} GB", totalGbSize);
                _logger.Debug("\n\tPercentage free space: {0:0.00}%.", (double)percentageFreeSpaceOnDrive);

                availableFreeBytes = targetDriveInfo.AvailableFreeSpace;
            }

            return availableFreeBytes;
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file does not exist.
        /// </summary>
        public long GetFileSize(string filePath)
        {
            return new FileInfo(filePath).Length;
        }

        public bool HasEnoughDriveSpace(double fileSizeInBytes, string targetPath)
        {
            const double safetyFreeSpace = 1048576.0; // Buffer of 1 MB in bytes
            var targetPathDrive = Path.GetPathRoot(targetPath);
            // The comparison is strict: with 10,485,760 bytes free, 9,437,184 remain after the
            // buffer, so a file of exactly 9,437,184 bytes returns false. An unready drive yields
            // -1,048,576, so any non-negative size returns false.
            return GetDriveSize(targetPathDrive) - safetyFreeSpace > fileSizeInBytes;
        }
    }
}
