using System.Diagnostics;
using System.Threading.Tasks;

namespace DalneLia.Diagnostics
{
    public class DotNetProcess : IProcess
    {
        public int StartProcess(ProcessStartInfo startInfo, out string output)
        {
            using (var process = Process.Start(startInfo))
            {
                // Both streams are read at the same time, so a child that fills one pipe cannot
                // block while the other is being read.
                var standardOutput = startInfo.RedirectStandardOutput ? process.StandardOutput.ReadToEndAsync() : Task.FromResult(string.Empty);
                var standardError = startInfo.RedirectStandardError ? process.StandardError.ReadToEndAsync() : Task.FromResult(string.Empty);
                process.WaitForExit();

                output = standardOutput.Result + standardError.Result;
                return process.ExitCode;
            }
        }
    }
}
