/*
 * Runs a shell command through DotNetProcess and checks that it returns the exit code and puts
 * both standard output and standard error into the one output string.
 */
using DalneLia.Diagnostics;
using Xunit;

namespace DriverCommand.Tests
{
    public class DotNetProcessTests
    {
        [Fact]
        public void StartProcess_ReturnsExitCodeAndRedirectedOutput()
        {
            var startInfo = CommonProcessStartInfo.GetRedirectAdminProcessWithSilentMode("/bin/sh", "-c \"echo listed; echo failed >&2; exit 3\"", "");

            var exitCode = new DotNetProcess().StartProcess(startInfo, out var output);

            Assert.Equal(3, exitCode);
            Assert.Contains("listed", output);
            Assert.Contains("failed", output);
        }
    }
}
