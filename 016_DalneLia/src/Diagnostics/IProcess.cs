using System.Diagnostics;

namespace DalneLia.Diagnostics
{
    public interface IProcess
    {
        /// <summary>
        /// Runs the process to its end and returns its exit code; output holds what it wrote to
        /// the redirected streams.
        /// </summary>
        int StartProcess(ProcessStartInfo startInfo, out string output);
    }
}
