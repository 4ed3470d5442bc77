/*
 * Holds remaining download size, estimated time, average speed and progress values.
 */
using System;

namespace DriverCommand.Core.Models.UpdateComponents
{
    public class DownloadRemainingInfos
    {
        public double DownloadSizeRemaining { get; set; }
        public double EstimatedDownloadTimeRemaining { get; set; }
        public double DownloadAverageSpeed { get; set; }
        public int Progress { get; set; }
    }
}
