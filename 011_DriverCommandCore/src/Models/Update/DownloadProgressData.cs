/*
 * Holds one snapshot of download progress. The + operator merges snapshots by summing sizes and
 * file counts and taking a file-weighted average speed.
 */
namespace DriverCommand.Core.Models.Update
{
    public class DownloadProgressData
    {
        private double _totalFileSize;
        private double _fileSizeRemaining;
        private double _downloadingSpeed;
        private int _numOfTotalFiles;
        private int _numOfDownloadingFiles;

        public DownloadProgressData(
            double totalFileSize,
            double fileSizeRemaining,
            double downloadingSpeed,
            int numOfTotalFiles,
            int numOfDownloadingFiles
            )
        {
            this._totalFileSize = totalFileSize;
            this._fileSizeRemaining = fileSizeRemaining;
            this._downloadingSpeed = downloadingSpeed;
            this._numOfTotalFiles = numOfTotalFiles;
            this._numOfDownloadingFiles = numOfDownloadingFiles;
        }

        public double TotalFileSize => _totalFileSize;
        public double FileSizeRemaining => _fileSizeRemaining;
        public double DownloadingSpeed => _downloadingSpeed;
        public int NumOfTotalFiles => _numOfTotalFiles;
        public int NumOfDownloadingFiles => _numOfDownloadingFiles;

        /// <summary>
        /// Remaining size divided by speed; a speed of 0 gives infinity and a NaN speed gives NaN.
        /// </summary>
        public double RemainingDownloadingTime => FileSizeRemaining / DownloadingSpeed;

        public bool IsInstalling { get; set; } = false;

        /// <summary>
        /// Treats a NaN speed as 0 so it does not poison the weighted average.
        /// </summary>
        private static double GetValidSpeed(DownloadProgressData a)
        {
            if (!double.IsNaN(a.DownloadingSpeed))
            {
                return a.DownloadingSpeed;
            }
            return 0;
        }

        public static DownloadProgressData GetStartingDownloadProgressData()
        {
            return new DownloadProgressData(1.0, 1.0, 0, 1, 1);
        }

        /// <summary>
        /// Marks the finished state with -1 total size and speed, zero counts, and IsInstalling
        /// set.
        /// </summary>
        public static DownloadProgressData GetFinishedDownloadProgressData()
        {
            return new DownloadProgressData(-1, 0, -1, 0, 0)
            {
                IsInstalling = true
            };
        }
        /// <summary>
        /// The result always has IsInstalling false, because the operator does not carry that flag
        /// over.
        /// </summary>
        public static DownloadProgressData operator +(DownloadProgressData a, DownloadProgressData b)
        {
            return new DownloadProgressData(
                a.TotalFileSize + b.TotalFileSize,
                a.FileSizeRemaining + b.FileSizeRemaining,
                GetAverageDownloadSpeed(a, b),
                a.NumOfTotalFiles + b.NumOfTotalFiles,
                a.NumOfDownloadingFiles + b.NumOfDownloadingFiles
                );
        }

        /// <summary>
        /// Weights each speed by its downloading-file count. Speed 2 with 1 file plus NaN with 3
        /// files gives (2·1 + 0·3)/4 = 0.5. A zero average, or 0/0 when both counts are 0, yields
        /// NaN.
        /// </summary>
        private static double GetAverageDownloadSpeed(DownloadProgressData a, DownloadProgressData b)
        {
            var validDownloadingSpeedA = GetValidSpeed(a);
            var validDownloadingSpeedB = GetValidSpeed(b);

            var downloadingSpeedAverage =
                (
                (validDownloadingSpeedA * a.NumOfDownloadingFiles) +
                (validDownloadingSpeedB * b.NumOfDownloadingFiles)
                )
                /
                (a.NumOfDownloadingFiles + b.NumOfDownloadingFiles);

            return downloadingSpeedAverage == 0 ? double.NaN : downloadingSpeedAverage;
        }
    }
}
