/*
 * Runs pnputil.exe from the system folder with /enum-drivers and turns its text output into
 * DriverInformation records. GetDriverInfs checks the exit code before it parses anything.
 * ParseDriverInfs only parses text, so it can also be given output captured elsewhere.
 */
using DalneLia.Diagnostics;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalneLia.Infrastructure
{
    /// <summary>
    /// Lists the third-party driver packages in the driver store through pnputil.
    /// </summary>
    public static class PnputilHelper
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Throws when pnputil fails, so a failed listing is never taken for an empty store.
        /// </summary>
        public static List<DriverInformation> GetDriverInfs()
        {
            var startInfo = CommonProcessStartInfo.GetRedirectAdminProcessWithSilentMode(
                Path.Combine(System.Environment.SystemDirectory, "pnputil.exe"), "/enum-drivers", "");
            var exitCode = new DotNetProcess().StartProcess(startInfo, out var output);
            // The captured output goes into the message, so the exception shows why pnputil
            // failed.
            if (exitCode != 0)
            {
                throw new InvalidOperationException($"pnputil /enum-drivers exited with {exitCode}: {output}");
            }

            var drivers = ParseDriverInfs(output);
            _logger.Trace($"pnputil listed {drivers.Count} driver package(s).");
            return drivers;
        }

        /// <summary>
        /// Reads the blocks of "Published Name", "Original Name" and "Driver Version" (date, then
        /// version) lines; each Published Name line starts a new package.
        /// </summary>
        public static List<DriverInformation> ParseDriverInfs(string output)
        {
            var drivers = new List<DriverInformation>();
            string publishedName = null, originalName = null, version = null;

            // Splitting on '\n' alone leaves a trailing '\r' on Windows line endings, and the Trim
            // calls below remove it. Headings and blank lines have no colon and are skipped.
            foreach (var line in output.Split('\n'))
            {
                var separator = line.IndexOf(':');
                if (separator < 0)
                    continue;

                // Only the first colon separates key from value, so a value that itself contains
                // colons stays whole.
                var key = line.Substring(0, separator).Trim();
                var value = line.Substring(separator + 1).Trim();
                if (key.Equals("Published Name", StringComparison.OrdinalIgnoreCase))
                {
                    // Flushes the package collected so far. The reset that follows makes a block
                    // without Original Name or Driver Version get null instead of the previous
                    // package's value.
                    AddDriver(drivers, publishedName, originalName, version);
                    publishedName = value;
                    originalName = null;
                    version = null;
                }
                else if (key.Equals("Original Name", StringComparison.OrdinalIgnoreCase))
                {
                    originalName = value;
                }
                else if (key.Equals("Driver Version", StringComparison.OrdinalIgnoreCase))
                {
                    version = value.Split(' ', StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                }
            }
            // No later Published Name flushes the last block, so it is added here.
            AddDriver(drivers, publishedName, originalName, version);

            return drivers;
        }

        private static void AddDriver(List<DriverInformation> drivers, string publishedName, string originalName, string version)
        {
            // Fields read before the first Published Name belong to no package and are dropped.
            if (publishedName != null)
                drivers.Add(new DriverInformation(originalName, version, publishedName));
        }
    }
}
