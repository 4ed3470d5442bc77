using System.Diagnostics;

namespace DalneLia.Diagnostics
{
    public static class CommonProcessStartInfo
    {
        /// <summary>
        /// A hidden process whose output is redirected. Redirecting needs UseShellExecute false,
        /// and then the "runas" verb is not honoured, so the process runs with the caller's
        /// rights: it is elevated when the caller (the service) is.
        /// </summary>
        public static ProcessStartInfo GetRedirectAdminProcessWithSilentMode(string fileName, string arguments, string workingDirectory)
        {
            return new ProcessStartInfo(fileName, arguments)
            {
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
        }
    }
}
