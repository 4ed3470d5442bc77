/*
 * Runs the updater end to end. The first test calls IxmeNix.Program.Start in ManualUpdate mode,
 * with silent mode encoded in an in-memory registry and one registered product at 1.0.0. It then
 * waits for the injected environment to record an exit and checks that the 1.4.0 package was
 * unpacked and its install script ran. The second test launches the built IxmeNix.dll as its own
 * process with Help and checks that the output names every ExecuteMode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DalneLia.Environment;
using DalneLia.Timers;
using DriverCommand.Core.Kernel.Update;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Registry;
using IxmeNix.Parameter;
using Stubs.Windows.Notification;
using Stubs.Windows.Registry;
using Xunit;

namespace DriverCommand.Tests
{
    public class IxmeNixStartTests : IClassFixture<StandInServer>
    {
        // StubHelper: profile 600 (version 1.4.0) of stubs/WebServices/data.json.
        private const string StubHelper = "{3C1D2E4F-0A1B-4C2D-9E3F-5A6B7C8D9E0F}";
        private const int StubHelperProfile = 600;

        [Fact]
        public void ManualUpdate_InSilentMode_InstallsTheUpdateOfARegisteredProduct_ThenEnds()
        {
            var registry = new InMemoryRegistry();
            // silent counts only in its encoded form
            IxmeNixRegistry.SetValue(registry, IxmeNixRegistry.UpdateModeSymbol, UpdateModeHelper.EncryptedModeToRealModeMapping.Single(x => x.Value == UpdateMode.silent).Key);
            // Registered at 1.0.0, below profile 600's 1.4.0, so the run has an update to install.
            foreach (var (name, value) in new[] { ("DisplayName", "StubHelper"), ("DisplayVersion", "1.0.0"), ("InstallDate", "20240101"), ("Publisher", "P") })
            {
                IxmeNixRegistry.SetValue(registry, name, value, StubHelper);
            }
            // Start ends through this environment's Exit, so the test can wait for the exit
            // in-process.
            var environment = new ExitRecorder();
            // Saved because the finally block writes it back, leaving SystemToolParameter.Registy
            // as it was for later tests.
            var machineRegistry = SystemToolParameter.Registy;
            // Also cleared beforehand, so a row left by an earlier run cannot change the outcome.
            IxmeNixTestData.DeleteFromDatabase(StubHelperProfile);
            try
            {
                // the release server of the silent mode, on the stand-in the class fixture runs
                Assert.True(IxmeNix.Program.Start(new[] { "ManualUpdate" }, registry, new InMemoryToastNotifier(), environment, new TimerScheduler(TimeSpan.FromMilliseconds(200))));

                // Start returns before the work is done; the exit is awaited for up to 60 seconds
                // and must carry code 0.
                Assert.True(environment.Exited.Wait(TimeSpan.FromSeconds(60)));
                Assert.Equal(0, environment.ExitCode);
                // downloaded, unpacked, and its install.bat run in the unpacked folder
                Assert.True(File.Exists(Path.Combine(SystemToolParameter.DataPath, StubHelper, "1.4.0", StubHelper + "_1.4.0", "installed.txt")));
                Assert.Equal(nameof(UpdateStatus.Finished), IxmeNixRegistry.GetValue(registry, UpdateStatusParameter.UpdateStatusKey, StubHelper));
            }
            finally
            {
                SystemToolParameter.Registy = machineRegistry;
                IxmeNixTestData.DeleteFromDatabase(StubHelperProfile);
                if (Directory.Exists(Path.Combine(SystemToolParameter.DataPath, StubHelper)))
                {
                    Directory.Delete(Path.Combine(SystemToolParameter.DataPath, StubHelper), true);
                }
            }
        }

        [Fact]
        public void Help_PrintsTheModes_AndExitsAtOnce()
        {
            using var process = Process.Start(new ProcessStartInfo("dotnet", $"exec \"{Path.Combine(AppContext.BaseDirectory, "IxmeNix.dll")}\" Help") { RedirectStandardOutput = true });
            var output = process.StandardOutput.ReadToEnd();

            Assert.True(process.WaitForExit(10000));
            Assert.Equal(0, process.ExitCode);
            Assert.All(Enum.GetNames<ExecuteMode>(), mode => Assert.Contains(mode, output));
        }

        private sealed class ExitRecorder : IEnvironment
        {
            public ManualResetEventSlim Exited { get; } = new ManualResetEventSlim();

            /// <summary>
            /// Starts at -1, so a 0 can only come from an Exit call.
            /// </summary>
            public int ExitCode { get; private set; } = -1;

            public void Exit(int exitCode)
            {
                ExitCode = exitCode;
                // Set after ExitCode is stored, so a waiter released by Exited reads the final
                // code.
                Exited.Set();
            }
        }
    }
}
