using System.Collections.Concurrent;
using System.Collections.Generic;
using WUApiLib;

namespace DriverCommand.Comm
{
    /// <summary>
    /// The Windows KB state the service's KB commands share between calls: one update session, the
    /// last search result, what the last download run finished, and the running download jobs by
    /// title (read by the remaining-time command while the download command waits).
    /// </summary>
    public static class WindowsKBGlobalParameter
    {
        public static UpdateSession Session { get; } = new UpdateSession();

        public static UpdateCollection SearchUpdateCollection { get; } = new UpdateCollection();

        public static UpdateCollection DownloadedCollection { get; } = new UpdateCollection();

        public static IDictionary<string, DownloadJobInfo> DownloadJobs { get; } = new ConcurrentDictionary<string, DownloadJobInfo>();

        /// <summary>
        /// A later job of the same title replaces the earlier one.
        /// </summary>
        public static void AddWindowsKBKeyValue(string windowsKBTitle, DownloadJobInfo downloadJobInfo)
        {
            DownloadJobs[windowsKBTitle] = downloadJobInfo;
        }

        /// <summary>
        /// Null when no download of that title is running.
        /// </summary>
        public static DownloadJobInfo GetDownloadJobWithTitle(string windowsKBTitle)
        {
            return DownloadJobs.TryGetValue(windowsKBTitle, out var downloadJobInfo) ? downloadJobInfo : null;
        }
    }
}
