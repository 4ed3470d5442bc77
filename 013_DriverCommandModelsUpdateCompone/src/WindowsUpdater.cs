/*
 * Passes every Windows KB operation (listing details, downloading, installing, querying remaining
 * download time) straight to the injected connection, with no logic of its own. The three download
 * figures are only stored here.
 */
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.UpdateComponents;
using DriverCommand.Core.Models.UpdateComponents.WindowsKB.Update;
using DriverCommand.Core.Models.Utilities;
using System.Collections.Generic;

namespace DriverCommand.Models.UpdateComponents
{
    public class WindowsUpdater : IWindowsUpdate
    {
        /// <summary>
        /// Set once in the constructor and used by all four methods, so a null connection makes
        /// each of them throw.
        /// </summary>
        private readonly IConnection _connection;
        public WindowsUpdater(IConnection connection)
        {
            _connection = connection;
        }
        /// <summary>
        /// Plain settable values; GetRemainingTime returns its own result and does not update them.
        /// </summary>
        public double DownloadAverageSpeed { get; set; }
        public double EstimatedDownloadTimeRemaining { get; set; }
        public double DownloadSizeRemaining { get; set; }

        public List<KBDetailResponse> GetWindowsKBDetail()
        {
            return _connection.GetWindowsKBDetail();
        }

        public void DownloadWindowsKB(string windowsKBTitle)
        {
            _connection.DownloadWindowsKB(windowsKBTitle);
        }

        public void InstallWindowsKB(string windowsKBTitle)
        {
            _connection.InstallWindowsKB(windowsKBTitle);
        }

        public DownloadRemainingInfos GetRemainingTime(string windowsKBTitle)
        {
            return _connection.GetRemainingTime(windowsKBTitle);
        }
    }
}
